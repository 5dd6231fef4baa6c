using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SViewDesigner;
using Xunit;

namespace SView.Tests.SViewDesigner
{
    /// <summary>
    /// The config files the designer ships beside its executable, loaded the way the frame loads them at
    /// start (SViewDesignerConfig, then PluginManager's loaders). PluginManager's constructor also makes the
    /// LayoutManager, which holds a WPF control and cannot load under Mono; the manager in these tests gets every
    /// field initialiser except that one and the recent-document store.
    /// </summary>
    public class DesignerConfigTests
    {
        // Commands the code runs by name (ExecuteCmd("...") in 018, 009, 001, 003, 024, MainWindow, the frame).
        private static readonly string[] CommandsRunByName =
        {
            "menu_FileOpen", "menu_Save", "menu_Close", "closeFile", "InitLicense", "RefreshMenuItem", "Undo", "Redo",
            "ModelCopy", "ModelCut", "ModelPaste", "ModelDelete", "ModelDrag", "ModelInsert", "ModelIsolate", "ModelReplace",
            "ModelSaveAs", "GroupNew", "GroupEdit", "GroupAddMember", "ClipPlaneDelete", "HotspotDelete", "LightEdit",
            "LightDelete", "PMIDelete", "CreateView", "DeleteView", "WalkThrough", "Play", "Stop", "SetPlayRange", "CreateStep", "UpdateStep",
            "KeyFrameEdit", "EditAnimationProperty", "CreateChildAnimation", "ImportChildAnimation", "ExportChildAnimation",
            "GeoDataEdit", "GeoDataDrag", "UpdateGeoPoint", "UpdateGeoLine", "UpdateGeoPolyLine", "UpdateGeoCurve", "UpdateGeoScanBody",
            "API_Close", "API_Import", "API_Export", "SaveSingleAssemble", "SaveMultipleAssembles", "ModelRename",
            "ModelChangeHierarchy", "ModelCreateEmptyAssembly", "InsertChildModel", "API_ModelCopy", "API_ModelCut", "API_PasteModel",
            "SetModelMaterial", "FreeColor", "API_CreateView", "API_DeleteView", "API_ViewFromJson", "API_NoteFromJson",
            "API_CreateNote", "API_EditNote", "API_DeleteNote", "MeasureDelete", "API_HotspotFromJson", "API_CreateHotSpot",
            "API_DeleteHotspot", "API_LightCreate", "API_LightDelete", "API_CreateClipPlane", "API_DeleteClipPlane",
            "API_CreatePoint", "API_CreateLine", "API_CreatePolyline", "API_CreateCurve", "API_MergePart", "API_DecomposePart",
            "API_SetCurStep", "RemoveStep", "API_CreateStep", "PlayScene", "PlayPosition", "PlayVisible", "PlayColor",
            "PlayPicture", "PlaySectioning"
        };

        // Pane ids the code adds pages to or edits (AddPageToPane, EditObjectToPane, SetPaneVisibly, AddListener).
        private static readonly string[] PaneIds =
        {
            "ModelPage", "GroupPage", "ModelLayerPage", "ViewPage", "PropertyPage", "TeamworkPage", "WorkshopsPage",
            "AnimationPage", "KeyFrameEditPage"
        };

        // Menu commands the frame's own command manager handles instead of a plugin.
        private static readonly string[] FrameCommands = { "FullScreen", "ShowOrHidePane", "menu_Quit" };

        // The items whose small image the toolbars copy onto their menu button (new BitmapImage(data.SmallImage)).
        private static readonly string[] ItemsWhoseImageIsCopied =
        {
            "SolidDrawMode", "TransparentDrawMode", "WireDrawMode", "BoundaryLineDrawMode", "TrilineDrawMode", "FreeObservation",
            "DynamicObservation", "ConstraintObservation", "DesignerMode", "ViewMode", "AnimationMode", "StoryMode",
            "SelectSameColorModel", "SelectSameNameModel", "ModelHide", "ShowAllModels", "IsolateModel"
        };

        // The ribbon controls the plugins' toolbars find by name (MainRibbonMenu.FindName("...") as Ribbon<Type>), by Menu.xml's Type.
        private static readonly Dictionary<string, string[]> ControlsFoundByName = new Dictionary<string, string[]>
        {
            { "ToggleButton", new[] { "ApplyOption", "BasicTexture", "BasicTransparent", "CameraState", "CameraType", "CappingPlane",
                "ChangeCameraToFace", "ClipLine", "CurveModle", "CustomSkyBox", "Decal", "Lookaround", "MaterialEditor", "MaterialLibrary",
                "MaterialModelColor", "MultiSelect", "MultistageAnimation", "OwnRotate", "PMIShow", "PlayColor", "PlayInterference",
                "PlayPathLine", "PlayPicture", "PlayPosition", "PlayScene", "PlaySectioning", "PlayVisible", "PlayVoice", "PreSelect",
                "RecordOperation", "ReverseCut", "Roam", "SaveScene", "Search", "Statistics", "Transcribe", "Viewport", "ViewportBackground" } },
            { "MenuItem", ItemsWhoseImageIsCopied },
            { "MenuButton", new[] { "EditMode", "ObserveType", "Pattern", "PlaySpeed", "SelectSameObject", "Visibility2" } },
            { "Tab", new[] { "RecordTab" } },
            { "SplitButton", new[] { "Signet" } },
            { "Slider", new[] { "TransparentSlider" } },
            { "", new[] { "Undo", "Redo", "DerectionalLight", "PositionalLight", "SpotLight", "ReverseVisible" } }
        };

        private static PluginManager NewPluginManager()
        {
            PluginManager manager = (PluginManager)FormatterServices.GetUninitializedObject(typeof(PluginManager));
            foreach (FieldInfo field in typeof(PluginManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // The lists, the command map and the pane data; not the layout manager, recent documents or command manager.
                if (field.FieldType.Namespace == "System.Collections.Generic" || field.FieldType == typeof(PaneData))
                    field.SetValue(manager, Activator.CreateInstance(field.FieldType));
            }
            return manager;
        }

        private static IEnumerable<LocalControl> AllControls(IEnumerable<LocalControl> controls)
        {
            return controls.SelectMany(c => new[] { c }.Concat(AllControls(c.subControlList)));
        }

        private static IEnumerable<LocalApplication> AllApplicationItems(IEnumerable<LocalApplication> items)
        {
            return items.SelectMany(a => new[] { a }.Concat(AllApplicationItems(a.ChildMenuItem)));
        }

        [Fact]
        public void ShippedConfigs_LoadThroughPluginManager_NamingEveryCommandAndPaneOnce()
        {
            PluginManager manager = NewPluginManager();

            // loadCommandConfig throws on a repeated command name or a missing UnDo/DoOther.
            Assert.True(SViewDesignerConfig.LoadCommandAndMenuConfig(manager, VersionType.ADVANCED));
            Assert.True(SViewDesignerConfig.LoadPaneConfig(manager));

            foreach (Plugin plugin in manager.Plugins)
            {
                Match dll = Regex.Match(plugin.AssebmlyName, @"^Plugins/(\w+)\.dll$");
                Assert.True(dll.Success, plugin.AssebmlyName);
                foreach (CommandConfig command in GetCommandConfigs(plugin))
                {
                    // The class lives in the namespace named after its assembly (MIROVIA.SView.Plugin.FileCommand.OpenCommand).
                    Assert.Contains("." + dll.Groups[1].Value + ".", command.FullClassName);
                    Assert.Equal(plugin.AssebmlyName, command.AssemblyName);
                }
            }
            Assert.Empty(manager.Plugins.GroupBy(p => p.Name).Where(g => g.Count() > 1));

            List<string> names = manager.Plugins.SelectMany(GetCommandConfigs).Select(c => c.Name).ToList();
            Assert.Empty(CommandsRunByName.Except(names));

            IEnumerable<string> menuCommands = AllControls(manager.controlList.Concat(manager.qucikAccessControlList)).Select(c => c.Command)
                .Concat(AllApplicationItems(manager.applicationList).Select(a => a.Command))
                .Where(c => !string.IsNullOrEmpty(c));
            Assert.Empty(menuCommands.Except(names).Except(FrameCommands));

            List<string> anchors = new[] { manager.paneData.LeftPane, manager.paneData.RightPane, manager.paneData.BottomPane }
                .Where(g => g != null).SelectMany(g => g.Panes).SelectMany(p => p.Anchors).Select(a => a.Id).ToList();
            Assert.Equal(anchors.Distinct().Count(), anchors.Count);
            Assert.Empty(PaneIds.Except(anchors));
            Assert.Empty(AllControls(manager.controlList).Where(c => c.Command == "ShowOrHidePane").Select(c => c.CommandParameter).Except(anchors));

            Assert.NotEmpty(manager.initPaneList);
            Assert.Equal(manager.initPaneList.Select(i => i.Name).Distinct().Count(), manager.initPaneList.Count);
            foreach (InitPane pane in manager.initPaneList)
            {
                Assert.Contains(pane.Name, anchors);
                Match dll = Regex.Match(pane.AssebmlyName, @"^Plugins/(\w+)\.dll$");
                Assert.True(dll.Success, pane.AssebmlyName);
                Assert.Contains("." + dll.Groups[1].Value + ".", pane.FullName);
            }
        }

        private static List<CommandConfig> GetCommandConfigs(Plugin plugin)
        {
            return (List<CommandConfig>)typeof(Plugin).GetField("_commandConfigs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugin);
        }

        [Fact]
        public void TheMenu_HoldsTheControlsThePluginsFindByName_WithTheirImagesAndLanguageKeys()
        {
            PluginManager manager = NewPluginManager();
            SViewDesignerConfig.LoadCommandAndMenuConfig(manager, VersionType.ADVANCED);
            // FindName finds one control a name, so each name stands once.
            Dictionary<string, LocalControl> controls = AllControls(manager.controlList.Concat(manager.qucikAccessControlList))
                .Where(c => !string.IsNullOrEmpty(c.name)).ToDictionary(c => c.name);

            foreach (KeyValuePair<string, string[]> type in ControlsFoundByName)
            {
                foreach (string name in type.Value)
                {
                    Assert.True(controls.ContainsKey(name), name);
                    Assert.True(type.Key == "" || type.Key == controls[name].type, name);
                }
            }

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "SView.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            foreach (string name in ItemsWhoseImageIsCopied)
            {
                // "/ViewCommand;component/Images/x.png": a resource of the part whose project builds ViewCommand.
                Match image = Regex.Match(controls[name].SmallImage ?? "", @"^/(\w+);component/(.+)$");
                Assert.True(image.Success, name);
                string part = Path.GetDirectoryName(Directory.GetFiles(root, image.Groups[1].Value + ".csproj", SearchOption.AllDirectories).Single());
                Assert.True(File.Exists(Path.Combine(part, image.Groups[2].Value)), name);
            }

            IEnumerable<string> labels = AllControls(manager.controlList).Select(c => c.label).Concat(AllApplicationItems(manager.applicationList).Select(a => a.label));
            foreach (string language in new[] { "zh_CN", "en_US" })
            {
                HashSet<string> keys = new HashSet<string>(Directory.GetFiles(root, language + ".xaml", SearchOption.AllDirectories)
                    .SelectMany(f => Regex.Matches(File.ReadAllText(f), "x:Key=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value)));
                Assert.Empty(labels.Where(l => !keys.Contains(l)));
            }
        }

        [Fact]
        public void TheMenu_KeepsForAnUnlicensedEditionOnlyTheItemsEveryEditionHas()
        {
            PluginManager unlicensed = NewPluginManager();
            SViewDesignerConfig.LoadCommandAndMenuConfig(unlicensed, VersionType.Phaneroptics);
            PluginManager basic = NewPluginManager();
            SViewDesignerConfig.LoadCommandAndMenuConfig(basic, VersionType.SVIEWLITE);

            List<string> unlicensedItems = AllControls(unlicensed.controlList).Select(c => c.name).ToList();
            List<string> basicItems = AllControls(basic.controlList).Select(c => c.name).ToList();
            Assert.Contains("FullScreen", unlicensedItems);
            Assert.DoesNotContain("ModelDelete", unlicensedItems);
            Assert.DoesNotContain("Undo", unlicensedItems);
            Assert.Contains("ModelDelete", basicItems);
            Assert.Empty(unlicensedItems.Except(basicItems));
        }

        [Fact]
        public void TheShippedOptionFile_ReadsAsTheAppSettingsTheDesignerParametersParse()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SViewDesignerOption.cfg");
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            KeyValueConfigurationCollection settings = configuration.AppSettings.Settings;

            Assert.Equal("0", settings["strLanguage"].Value);
            Assert.False(bool.Parse(settings["Defaultlayout"].Value));
            foreach (string key in settings.AllKeys.Where(k => (k.EndsWith("Color") && !k.StartsWith("Is")) || k.StartsWith("Magneticline")))
            {
                Assert.Equal(4, settings[key].Value.Split(' ').Length);
            }
        }
    }
}
