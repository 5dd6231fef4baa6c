using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Pivot;
using MIROVIA.SView.SViewExtension.Story;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using Xunit;

namespace SView.Tests.SViewExtension
{
    [Collection("SUserDefinedAttributeManager")]
    public class ImportLegacyClipboardTests
    {
        /// <summary>
        /// The Import command reads a standalone .pivot/.link/.story/.attribute/.shotspot file, as
        /// the writers put it into the .svlx, with each reader's standalone variant.
        /// </summary>
        [Fact]
        public void Import_ReadsTheStandaloneFilesTheWritersProduce()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                SPivotManager pivots = new SPivotManager();
                SPivot pivot = new SPivot { Name = "Pivot1", Matrix = "1;0 0 0;1 1 1" };
                pivots.AddPivot(pivot);
                new SPivotWriter(f.Svlx, pivots).WriteFile();
                SLinkManager links = new SLinkManager();
                links.AddLink(new SLink(SLink.SrcType_Model, "M3D|MAIN|PATH|0", SLink.TargetType_View, "2", ""));
                links.WriteFile(f.Svlx);
                SStoryManager stories = new SStoryManager();
                stories.AddStory(new SStory(stories, 4, "Tour"));
                stories.GetStory(4).AddView(2, 3f);
                stories.WriteFile(f.Svlx);
                SUserDefinedAttributeManager attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                attributes.Clear();
                attributes.AddInstanceAttribute(6, "Colour", "Red");
                new SUserDefinedAttributeWriter(f.Svlx).WriteFile();
                SHotSpotManager hotspots = new SHotSpotManager(f.Svlx);
                hotspots.AddHotspot(new SHotSpot { ID = 1, name = "Valve" });
                new SHotspotWriter(hotspots, f.Svlx, f.Svlx).WriteHotspotFile();
                string export = Path.Combine(f.Folder, "export");
                using (ZipFile zip = new ZipFile(f.Svlx, Encoding.UTF8))
                {
                    zip.ExtractAll(export);
                }
                string file = Path.Combine(export, "model.");

                SPivotManager readPivots = new SPivotManager();
                new SPivotReader(readPivots, file + "pivot").ReadPivotFile2();
                SLinkManager readLinks = new SLinkManager();
                readLinks.ReadFile2(file + "link");
                SStoryManager readStories = new SStoryManager();
                readStories.ReadFile2(file + "story");
                attributes.Clear();
                new SUserDefinedAttributeReader(file + "attribute", false).ReadFile2();
                SHotSpotManager readHotspots = new SHotSpotManager(f.Svlx);
                new SHotSpotReader(readHotspots, f.Svlx).ReadHotspotFile(file + "shotspot");

                Assert.Equal("1;0 0 0;1 1 1", readPivots.PivotArray[pivot.ID].Matrix);
                Assert.Equal("2", readLinks.GetLink("M3D|MAIN|PATH|0", "").TargetPath);
                Assert.Equal(4, readStories.CurrentStoryID);
                Assert.Equal(3f, readStories.GetStory(4).GetView(2).Times);
                Assert.Equal("Red", attributes.GetInstanceAttribute(6, "Colour"));
                Assert.Equal("Valve", readHotspots.GetHotspot(1).name);
                attributes.Clear();
            }
        }

        private const string LegacyXml =
            "<Root><HotSpots>" +
            "<HotSpot ID=\"3\" Name=\"Pump\" Ref=\"r1\" Enable=\"true\" Text=\"Check seal\" Visible=\"false\" StartPos=\"1 2 3\">" +
            "<Links><Link>INS:M3D|MAIN|PATH|2</Link></Links>" +
            "<Actions>" +
            "<Action ID=\"1\" Type=\"OpenView\" ViewID=\"7\"/>" +
            "<Action ID=\"2\" Type=\"PlayAnimation\" PlayMode=\"once\" StepID=\"5\"/>" +
            "<Action ID=\"3\" Type=\"HighlightParts\"><Part>p1</Part><Part>p2</Part></Action>" +
            "<Action ID=\"4\" Type=\"ShowNote\" Part=\"p3\" NoteID=\"8\"/>" +
            "<Action ID=\"5\" Type=\"OpenWeb\" Url=\"local.html\"/>" +
            "</Actions></HotSpot>" +
            "<HotSpot ID=\"4\" Name=\"Idle\" Ref=\"\" Enable=\"true\" Text=\"\" Visible=\"true\"><Actions/></HotSpot>" +
            "</HotSpots></Root><UnDo>edit data</UnDo>";

        /// <summary>The older hotspot XML: hotspots with actions reach the manager, linked to their part.</summary>
        [Fact]
        public void LegacyHotspotXml_FillsTheManager()
        {
            SHotSpotManager manager = new SHotSpotManager("model.svlx");

            manager.readFile(LegacyXml);

            SHotSpot hotspot = manager.GetAllHotSpotList().Single();
            Assert.Equal(3ul, hotspot.GetID());
            Assert.Equal("Check seal", hotspot.GetDescribe());
            Assert.False(hotspot.IsVisible());
            Assert.Equal(new[] { "1 2 3", "0 0 0" }, new[] { hotspot.startPos, hotspot.endPos });
            List<SHotSpotAction> actions = hotspot.GetActionList();
            Assert.Equal(new[] { "OpenView", "PlayAnimation", "HighlightParts", "ShowNote", "OpenWeb" }, actions.Select(a => a.GetActionType()));
            Assert.Equal(7, ((SHotSpotOpenViewAction)actions[0]).getViewID());
            SHotSpotOpenAniAction animation = (SHotSpotOpenAniAction)actions[1];
            Assert.Equal(new[] { "once", "0", "5" }, new[] { animation.GetPlayMode(), animation.GetProcessID(), animation.GetStepID() });
            Assert.Equal(new[] { "p1", "p2" }, ((SHotSpotHighLightPartAction)actions[2]).getParts());
            Assert.Equal(8, ((SHotSpotShowNoteAction)actions[3]).GetNoteID());
            Assert.Equal("local.html", ((SHotSpotOpenUrlAction)actions[4]).GetUrl());
            Assert.Same(hotspot, manager.GetHotSpotByPart("M3D|MAIN|PATH|2").Single());
            Assert.Empty(manager.GetHotSpotByPart("M3D|MAIN|PATH|9"));
        }
    }
}
