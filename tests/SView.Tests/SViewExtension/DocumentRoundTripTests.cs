extern alias M3DNative;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using M3DCLI;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Pivot;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension.Story;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using UnDoCLI;
using Xunit;

namespace SView.Tests.SViewExtension
{
    /// <summary>
    /// Each document extension as the file writer and the open command use it: a manager filled,
    /// its writer run into a fresh .svlx, its reader run back from it into a new manager.
    /// </summary>
    [Collection("SUserDefinedAttributeManager")]
    public class DocumentRoundTripTests
    {
        [Fact]
        public unsafe void Groups()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                M3DNative::M3D.Model native = default(M3DNative::M3D.Model);
                SModel model = SvlxFixture.Model(&native, 7, 123456, "Bolt");
                SGroupManager manager = new SGroupManager();
                Assert.True(manager.AddGroup(new List<SModel> { model }, "Group"));
                SGroup group = manager.GroupArray.Values.Single();
                manager.AddNodeToGroup(group.ID, new MIROVIA.SView.SViewExtension.Group.SAssemblyNode { NodeID = 9, NodeName = "Nut", IsBaseModel = true });

                new SGroupWriter(f.Svlx, manager).WriteFile();
                SGroupManager read = new SGroupManager();
                new SGroupReader(read, f.Svlx).ReadGroupFile();

                Assert.Contains("model.svl", f.Entries());
                Assert.False(File.Exists(Path.Combine(f.Folder, "model.group")));
                Assert.Equal("1.0.0", read.SVersion);
                SGroup back = read.GetGroup(group.ID);
                Assert.Equal("Group1", back.Name);
                // Group nodes are keyed by the model's SVL id, as the group commands look them up.
                Assert.Equal(new ulong[] { 7, 9 }, back.AssemblyNodeArray.Keys.OrderBy(k => k));
                Assert.Equal("Bolt", back.GetNodeById(7).NodeName);
                Assert.True(back.GetNodeById(9).IsBaseModel);
                Assert.Equal(group.ID, back.GetNodeById(9).ParentID);
            }
        }

        [Fact]
        public unsafe void Pivots()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                M3DNative::M3D.Model native = default(M3DNative::M3D.Model);
                SModel model = SvlxFixture.Model(&native, 12, 5, "Shaft");
                SPivotManager manager = new SPivotManager();
                SPivot pivot = null;
                Assert.True(manager.AddPivot(ref pivot, new List<SModel> { model }, "19602;77.0000 -2584.6667 0.0000;1.0 1.0 1.0", "Pivot"));

                new SPivotWriter(f.Svlx, manager).WriteFile();
                SPivotManager read = new SPivotManager();
                new SPivotReader(read, f.Svlx).ReadPivotFile();

                Assert.Equal("2.0", read.SVersion);
                SPivot back = read.PivotArray[pivot.ID];
                Assert.Equal("Pivot1", back.Name);
                Assert.Equal(pivot.Matrix, back.Matrix);
                Assert.Equal("Shaft", back.GetNodeById(12).NodeName);
                Assert.Same(back, read.GetPivotByNodeID("12"));
            }
        }

        [Fact]
        public unsafe void Selections()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                M3DNative::M3D.Model native = default(M3DNative::M3D.Model);
                SModel model = SvlxFixture.Model(&native, 3, 77, "Cover");
                SSelectionManager manager = new SSelectionManager();
                Assert.True(manager.AddSelection(new List<SModel> { model }, "Selection"));
                SSelection selection = manager.SelectionArray.Values.Single();

                new SSelectionWriter(f.Svlx, manager).WriteFile();
                SSelectionManager read = new SSelectionManager();
                new SSelectionReader(read, f.Svlx).ReadSelectionFile();

                SSelection back = read.GetSelection(selection.ID);
                Assert.Equal("Selection1", back.Name);
                Assert.Equal("Cover", back.GetNodeById(3).NodeName);
                Assert.Equal(selection.ID, back.GetNodeById(3).ParentID);
            }
        }

        [Fact]
        public unsafe void ManySets_AreAllKeptWithLargeModelIds()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                M3DNative::M3D.Model native = default(M3DNative::M3D.Model);
                List<SModel> models = new List<SModel> { SvlxFixture.Model(&native, 70000, 1, "Frame") };
                SGroupManager groups = new SGroupManager();
                SPivotManager pivots = new SPivotManager();
                SSelectionManager selections = new SSelectionManager();
                SPivot pivot = null;
                // More sets than a clock's millisecond has values.
                for (int i = 0; i < 1001; i++)
                {
                    Assert.True(groups.AddGroup(models, "Group"));
                    Assert.True(pivots.AddPivot(ref pivot, models, "1;0 0 0;1 1 1", "Pivot"));
                    Assert.True(selections.AddSelection(models, "Selection"));
                }

                new SGroupWriter(f.Svlx, groups).WriteFile();
                new SPivotWriter(f.Svlx, pivots).WriteFile();
                new SSelectionWriter(f.Svlx, selections).WriteFile();
                SGroupManager readGroups = new SGroupManager();
                SPivotManager readPivots = new SPivotManager();
                SSelectionManager readSelections = new SSelectionManager();
                new SGroupReader(readGroups, f.Svlx).ReadGroupFile();
                new SPivotReader(readPivots, f.Svlx).ReadPivotFile();
                new SSelectionReader(readSelections, f.Svlx).ReadSelectionFile();

                Assert.Equal(1001, readGroups.GroupArray.Values.Count(g => g.GetNodeById(70000).NodeName == "Frame"));
                Assert.Equal(1001, readPivots.PivotArray.Values.Count(p => p.GetNodeById(70000).NodeName == "Frame"));
                Assert.Equal(1001, readSelections.SelectionArray.Values.Count(s => s.GetNodeById(70000).NodeName == "Frame"));
            }
        }

        [Fact]
        public void Links()
        {
            using (SvlxFixture f = new SvlxFixture())
            using (CLIUnDoManager undo = new CLIUnDoManager())
            {
                SLinkManager manager = new SLinkManager(undo);
                manager.AddLink(new SLink(SLink.SrcType_Model, "M3D|MAIN|PATH|0", SLink.TargetType_View, "3", "pos=1.00 2.00 3.00"));
                manager.AddLink(new SLink(SLink.SrcType_Note, "12", SLink.TargetType_Animation, "4|2", ""));

                manager.WriteFile(f.Svlx);
                SLinkManager read = new SLinkManager(undo);
                read.ReadFile(f.Svlx);

                Assert.Equal("2.0", read.Version);
                List<SLink> links = read.GetAllLinkList();
                Assert.Equal(2, links.Count);
                SLink first = read.GetLink("M3D|MAIN|PATH|0", "pos=1.00 2.00 3.00", SLink.TargetType_View);
                Assert.True(first.HasPosCondition);
                Assert.Equal("3", first.TargetPath);
                Assert.Equal(SLink.SrcType_Note, links[1].SrcType);
                Assert.Equal("4|2", links[1].TargetPath);
            }
        }

        [Fact]
        public void Stories()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                SStoryManager manager = new SStoryManager();
                foreach (string name in new[] { "Assembly", "Service" })
                {
                    SStory story = new SStory(manager, manager.RegisterID(), name);
                    story.AddView(5, 2.5f);
                    story.AddView(3, 0f);
                    manager.AddStory(story);
                }

                manager.WriteFile(f.Svlx);
                SStoryManager read = new SStoryManager();
                read.ReadFile(f.Svlx);

                Assert.Equal(new[] { "Assembly", "Service" }, read.GetAllStoryList().Select(s => s.Name));
                Assert.Equal(1, read.CurrentStoryID);
                SStory back = read.GetStory(2);
                Assert.Equal(new[] { 5, 3 }, back.GetAllViewInfoList().Select(v => v.ViewID));
                Assert.Equal(new[] { 2.5f, 1.0f }, back.GetAllViewInfoList().Select(v => v.Times));
                Assert.Equal(3, read.RegisterID());
            }
        }

        [Fact]
        public void Hotspots()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                SHotSpotManager manager = new SHotSpotManager(f.Svlx);
                SHotSpot hotspot = new SHotSpot { ID = manager.RegisterHotspotID(), name = "Valve", describe = "Open here", isVisible = false,
                    modelViewID = 4, AnimationProcessID = 2, AnimationStepID = 6, posX = 1.5f, posY = -2f, posZ = 3f,
                    cameraPositionX = 10f, cameraRotationW = 1f, cameraZoomZ = 0.5f, cameraProjectionType = 1 };
                manager.AddHotspot(hotspot);
                manager.AddHotspot(new SHotSpot { ID = manager.RegisterHotspotID(), name = "Pump", describe = null, isVisible = true });

                new SHotspotWriter(manager, f.Svlx, f.Svlx).WriteHotspotFile();
                SHotSpotManager read = new SHotSpotManager(f.Svlx);
                new SHotSpotReader(read, f.Svlx).ReadHotspotFile();

                Assert.Equal(new ulong[] { 1, 2 }, read.GetAllHotSpotList().Select(h => h.ID));
                SHotSpot back = read.GetHotspot("Valve");
                Assert.Equal("Open here", back.describe);
                Assert.False(back.isVisible);
                Assert.Equal(new[] { 4, 2, 6, 1 }, new[] { back.modelViewID, back.AnimationProcessID, back.AnimationStepID, back.cameraProjectionType });
                Assert.Equal(new[] { 1.5f, -2f, 3f, 10f, 1f, 0.5f }, new[] { back.posX, back.posY, back.posZ, back.cameraPositionX, back.cameraRotationW, back.cameraZoomZ });
                Assert.Equal("", read.GetHotspot(2).describe);
                Assert.Equal(3ul, read.RegisterHotspotID());
            }
        }

        [Fact]
        public void Attributes()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                manager.Clear();
                manager.AddInstanceAttribute(5, "Material", "Steel");
                manager.AddInstanceAttribute(5, "Mass", "2 kg");
                manager.AddInstanceAttribute(8, "Supplier", "ACME");

                new SUserDefinedAttributeWriter(f.Svlx).WriteFile();
                manager.Clear();
                manager.AddInstanceAttribute(99, "Left", "over");
                new SUserDefinedAttributeReader(f.Svlx, false).ReadFile();

                Assert.Equal(new[] { 5, 8 }, manager.GetInstancesAttributes().Keys.OrderBy(k => k));
                Assert.Equal("Steel", manager.GetInstanceAttribute(5, "Material"));
                Assert.Equal("2 kg", manager.GetInstanceAttribute(5, "Mass"));
                Assert.Equal("ACME", manager.GetInstanceAttribute(8, "Supplier"));
                manager.Clear();
            }
        }
    }
}
