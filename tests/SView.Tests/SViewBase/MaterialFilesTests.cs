using System;
using System.IO;
using System.Linq;
using MIROVIA.SView.Base.Extern;
using Xunit;

namespace SView.Tests.SViewBase
{
    /// <summary>
    /// The material library's category file, as the library dialog saves it and reads it on opening.
    /// (The template file's entries hold engine colors, which need the native engine: not under Mono.)
    /// </summary>
    public class MaterialFilesTests
    {
        private static SMaterialCategroyData Category(string name, string displayName, params string[] details)
        {
            SMaterialCategroyData category = new SMaterialCategroyData { Name = name, DisplayName = displayName };
            category.CategroyList.Add(name + "_template");
            foreach (string detail in details)
            {
                SMaterialCategroyDeatilData data = new SMaterialCategroyDeatilData { DetailName = detail, DisplayDetailName = "细分" + detail };
                data.DetailCategroyList.AddRange(new[] { detail + "_1", detail + "_2" });
                category.DetailList.Add(data);
            }
            return category;
        }

        [Fact]
        public void CategoryFile_WrittenAndReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "materialCategroy-" + Guid.NewGuid().ToString("N") + ".material");
            try
            {
                SMaterialCategroyManager manager = new SMaterialCategroyManager(null) { Path = file };
                manager.AddMaterialCategroyData(Category("metal", "旧", "x"));
                manager.AddMaterialCategroyData(Category("metal", "金属", "steel", "copper"));
                manager.AddMaterialCategroyData(Category("glass", "玻璃"));
                Assert.True(manager.Write());

                SMaterialCategroyManager read = new SMaterialCategroyManager(null) { Path = file };
                read.AddMaterialCategroyData(Category("stale", "stale"));
                Assert.True(read.Load());

                Assert.Equal(new[] { "glass", "metal" }, read.TemplateMaterials.Keys.OrderBy(k => k));
                SMaterialCategroyData metal = read.TemplateMaterials["metal"];
                Assert.Equal("金属", metal.DisplayName);
                Assert.Equal(new[] { "metal_template" }, metal.CategroyList);
                Assert.Equal(new[] { "steel", "copper" }, metal.DetailList.Select(d => d.DetailName));
                Assert.Equal("细分copper", metal.DetailList[1].DisplayDetailName);
                Assert.Equal(new[] { "copper_1", "copper_2" }, metal.DetailList[1].DetailCategroyList);
                Assert.Empty(read.TemplateMaterials["glass"].DetailList);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
