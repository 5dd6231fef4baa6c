using System;
using System.IO;
using System.Linq;
using MIROVIA.SView.Base.Extern;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SView.Tests.MaterialEditorCommand
{
    /// <summary>
    /// The material files 013 ships beside the program, read the way its commands read them: the
    /// presets take the first and last material of glass.material and the first, second and last of
    /// metal.smat; the library tree lists, per category, the template materials named in it.
    /// </summary>
    public class ShippedMaterialDataTests
    {
        private static string DataDir()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "MIROVIA.SView.Plugin.MaterialEditorCommand")))
            {
                dir = dir.Parent;
            }
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "MIROVIA.SView.Plugin.MaterialEditorCommand", "data", "materialTemplate");
        }

        private static JObject[] Materials(string file)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(DataDir(), file)))["materials"].Cast<JObject>().ToArray();
        }

        [Fact]
        public void Presets_HoldThePbrMaterialsTheCommandPicks()
        {
            Assert.True(Materials("glass.material").Count(m => (int)m["type"] == 2) >= 2);
            Assert.True(Materials("metal.smat").Count(m => (int)m["type"] == 2) >= 3);
        }

        [Fact]
        public void Categories_NameOnlyShippedTemplates()
        {
            string[] templates = Materials("materialTemplate.material").Select(m => (string)m["name"]).ToArray();
            Assert.All(templates, name => Assert.Contains("materialTemplate_", name));
            foreach (string file in new[] { "materialCategroy.material", "materialCategroyBack.material" })
            {
                SMaterialCategroyManager manager = new SMaterialCategroyManager(null) { Path = Path.Combine(DataDir(), file) };
                Assert.True(manager.Load());
                Assert.NotEmpty(manager.TemplateMaterials);
                foreach (SMaterialCategroyData category in manager.TemplateMaterials.Values)
                {
                    Assert.NotEmpty(category.CategroyList);
                    Assert.All(category.CategroyList, name => Assert.Contains(name, templates));
                    Assert.All(category.DetailList.SelectMany(d => d.DetailCategroyList), name => Assert.Contains(name, templates));
                }
            }
        }
    }
}
