using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using Xunit;

namespace SView.Tests.PluginBase
{
    /// <summary>
    /// PluginManager's command config read, ExecuteCmd's early return codes and the parameter setting, with small
    /// configs written to a temp folder. The manager is made without its constructor (its LayoutManager holds a WPF
    /// control that cannot load under Mono), as in DesignerConfigTests. No SCommandManager loads under Mono either
    /// (its SViewControl field), so no command runs.
    /// </summary>
    public class PluginManagerTests : IDisposable
    {
        private const string CommandXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Root>
  <Plugins>
    <!-- 测量 -->
    <Plugin Id=""1"" Name=""Measure"" DLL=""Plugins/AbsentMeasure.dll"">
      <Commands>
        <Command Name=""MeasureDistance"" ClassName=""MIROVIA.SView.Plugin.AbsentMeasure.DistanceCommand"" UnDo=""false"" DoOther=""true"">
          <Parameters>
            <Parameter Name=""Mode"" Type=""int"" Value=""2""/>
            <Parameter Name=""Scale"" Type=""double"" Value=""0.5""/>
            <Parameter Name=""Flag"" Type=""bool"" Value=""true""/>
            <Parameter Name=""Label"" Type=""string"" Value=""x""/>
            <Parameter Name=""Missing"" Type=""int"" Value=""9""/>
          </Parameters>
          <WhiteList>
            <Command Name=""ModelDrag""/>
            <Command Name=""Undo""/>
          </WhiteList>
        </Command>
        <Command Name=""MeasureAngle"" ClassName=""MIROVIA.SView.Plugin.AbsentMeasure.AngleCommand"" UnDo=""true"" DoOther=""false""/>
      </Commands>
    </Plugin>
  </Plugins>
</Root>";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "PluginManagerTests-" + Guid.NewGuid().ToString("N"));

        // Once anything has touched SCommandManager (its SViewControl field fails to load under Mono), Mono refuses
        // to lay out SCommand for the whole process, so the test command type is laid out before any test of this class runs.
        static PluginManagerTests()
        {
            new DistanceCommand();
        }

        public PluginManagerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Write(string name, string xml)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, xml);
            return path;
        }

        private static PluginManager NewPluginManager()
        {
            PluginManager manager = (PluginManager)FormatterServices.GetUninitializedObject(typeof(PluginManager));
            foreach (FieldInfo field in typeof(PluginManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType.Namespace == "System.Collections.Generic" || field.FieldType == typeof(PaneData))
                    field.SetValue(manager, Activator.CreateInstance(field.FieldType));
            }
            return manager;
        }

        private PluginManager LoadedManager()
        {
            PluginManager manager = NewPluginManager();
            Assert.True(manager.loadCommandConfig(Write("CommandConfig.xml", CommandXml)));
            return manager;
        }

        [Fact]
        public void TheCommandConfig_GivesEachCommandItsPluginDll_ParametersInOrder_AndWhiteList()
        {
            PluginManager manager = LoadedManager();

            Plugin plugin = Assert.Single(manager.Plugins);
            Assert.Same(plugin, manager.GetPlugin("Measure"));
            CommandConfig distance = plugin.GetCommandConfig("MeasureDistance");
            Assert.Equal("Plugins/AbsentMeasure.dll", distance.AssemblyName);
            Assert.Equal("MIROVIA.SView.Plugin.AbsentMeasure.DistanceCommand", distance.FullClassName);
            Assert.Equal("false", distance.Undo);
            Assert.True(distance.DoOther);
            Assert.Equal(new[] { "Mode:int:2", "Scale:double:0.5", "Flag:bool:true", "Label:string:x", "Missing:int:9" },
                distance.ParaList.Select(p => p.Name + ":" + p.Type + ":" + p.Value));
            Assert.Equal(new[] { "ModelDrag", "Undo" }, distance.WhiteList);

            CommandConfig angle = plugin.GetCommandConfig("MeasureAngle");
            Assert.False(angle.DoOther);
            Assert.Empty(angle.ParaList);
            Assert.Empty(angle.WhiteList);
        }

        [Fact]
        public void ACommandWithoutDoOther_StopsTheLoad_LeavingOutItsPlugin_AndAMissingFileLoadsNothing()
        {
            PluginManager manager = NewPluginManager();
            string path = Write("Broken.xml", @"<Root><Plugins>
  <Plugin Id=""1"" Name=""File"" DLL=""Plugins/FileCommand.dll""><Commands>
    <Command Name=""menu_Save"" ClassName=""MIROVIA.SView.Plugin.FileCommand.SaveCommand"" UnDo=""false"" DoOther=""false""/>
  </Commands></Plugin>
  <Plugin Id=""2"" Name=""Measure"" DLL=""Plugins/AbsentMeasure.dll""><Commands>
    <Command Name=""MeasureAngle"" ClassName=""MIROVIA.SView.Plugin.AbsentMeasure.AngleCommand"" UnDo=""true""/>
  </Commands></Plugin>
  <Plugin Id=""3"" Name=""Light"" DLL=""Plugins/LightCommand.dll""><Commands>
    <Command Name=""LightEdit"" ClassName=""MIROVIA.SView.Plugin.LightCommand.EditCommand"" UnDo=""false"" DoOther=""false""/>
  </Commands></Plugin>
</Plugins></Root>");

            Assert.Throws<FormatException>(() => manager.loadCommandConfig(path));
            Assert.Equal(new[] { "File" }, manager.Plugins.Select(p => p.Name));
            Assert.Equal(-1, manager.ExecuteCmd("MeasureAngle"));
            Assert.Equal(-1, manager.ExecuteCmd("LightEdit"));

            Assert.False(NewPluginManager().loadCommandConfig(Path.Combine(_dir, "Absent.xml")));
        }

        [Fact]
        public void ExecuteCmd_RunsNothingWithoutACommandManager()
        {
            PluginManager manager = LoadedManager();

            // The plugin DLL is absent, but the missing command manager returns 0 before the assembly is looked up.
            Assert.Equal(0, manager.ExecuteCmd("MeasureDistance"));
            Assert.Null(manager.GetPlugin("Measure").GetAssembly());
        }

        private class DistanceCommand : SCommand
        {
            public int Mode { get; set; }
            public double Scale { get; set; }
            public bool Flag { get; set; }
            public string Label { get; set; }
            public override void OnExecute() { }
            public override void OnOtherExecute(SCommand sCommand, SCommandEvent cmdEvent) { }
        }

        [Fact]
        public void Parameters_AreSetOntoTheCommandByType_ThenTheCallersValuesOverThem_AndOutputsAreReadBack()
        {
            PluginManager manager = LoadedManager();
            DistanceCommand command = new DistanceCommand();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;

            // Configured int/double/bool values are parsed onto the properties; the string-typed and the unmatched ones are skipped.
            typeof(PluginManager).GetMethod("SetCmdParameters", flags, null, new[] { typeof(SCommand), typeof(CommandConfig) }, null)
                .Invoke(manager, new object[] { command, manager.GetPlugin("Measure").GetCommandConfig("MeasureDistance") });
            Assert.Equal(2, command.Mode);
            Assert.Equal(0.5, command.Scale);
            Assert.True(command.Flag);
            Assert.Null(command.Label);

            // The caller's values (ExecuteCmd's dictionary overloads) replace them.
            typeof(PluginManager).GetMethod("SetCmdParameters", flags, null, new[] { typeof(SCommand), typeof(Dictionary<string, object>) }, null)
                .Invoke(manager, new object[] { command, new Dictionary<string, object> { { "Mode", 7 }, { "Missing", 1 } } });
            Assert.Equal(7, command.Mode);
            Assert.Equal(0.5, command.Scale);

            // Only the asked outputs are read back; a key without a property keeps its value.
            object[] args = { command, new Dictionary<string, object> { { "Scale", null }, { "Other", "kept" } } };
            typeof(PluginManager).GetMethod("GetCmdOutParameters", flags).Invoke(manager, args);
            Dictionary<string, object> outParameters = (Dictionary<string, object>)args[1];
            Assert.Equal(0.5, outParameters["Scale"]);
            Assert.Equal("kept", outParameters["Other"]);
            Assert.Equal(2, outParameters.Count);
        }
    }
}
