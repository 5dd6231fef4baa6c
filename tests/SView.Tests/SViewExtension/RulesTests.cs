extern alias M3DNative;

using System.Collections.Generic;
using System.Linq;
using M3DCLI;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Pivot;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension.Story;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using Xunit;

namespace SView.Tests.SViewExtension
{
    [Collection("SUserDefinedAttributeManager")]
    public class RulesTests
    {
        /// <summary>A link's "pos=x y z" condition, on creation and on edit, and the lookups that use it.</summary>
        [Fact]
        public void LinkCondition_ParsesThePositionAndSelectsLinks()
        {
            SLink link = new SLink(SLink.SrcType_Model, "A", SLink.TargetType_View, "3", "pos=1.5 -2 3;;note=4");
            Assert.True(link.HasPosCondition);
            Assert.Equal(new[] { 1.5f, -2f, 3f }, new[] { link.PosX, link.PosY, link.PosZ });
            Assert.False(new SLink(SLink.SrcType_Model, "A", SLink.TargetType_View, "3", "pos=1 2").HasPosCondition);
            Assert.True(link.Equals(new SLink(SLink.SrcType_Note, "B", SLink.TargetType_View, "3", "pos=0 0 0")));
            Assert.False(link.Equals(new SLink(SLink.SrcType_Model, "A", SLink.TargetType_View, "3", "")));

            SLinkManager manager = new SLinkManager();
            SLink plain = new SLink(SLink.SrcType_Model, "A", SLink.TargetType_View, "4", "");
            manager.AddLink(link);
            manager.AddLink(plain);
            manager.AddLink(new SLink(SLink.SrcType_Model, "B", SLink.TargetType_Story, "1", ""));
            manager.EditLink(plain, SLink.SrcType_Model, "A", SLink.TargetType_Animation, "2|1", "pos=4 5 6");
            Assert.True(plain.HasPosCondition);
            Assert.Equal(6f, plain.PosZ);
            Assert.Same(plain, manager.GetLink("A", "pos=4 5 6", SLink.TargetType_Animation));
            Assert.Equal(2, manager.GetLinkByPart("A").Count);

            manager.DeleteLink("A", "pos=4 5 6");
            Assert.Equal(new[] { link }, manager.GetLinkByPart("A"));
            manager.DeleteLinkByTarget("1", SLink.TargetType_Story);
            manager.DeleteLink("A", "");
            Assert.Empty(manager.GetAllLinkList());
        }

        /// <summary>A story's view order: lookups by id and index, moving a view, reversing, copying.</summary>
        [Fact]
        public unsafe void Story_KeepsViewOrderThroughMoveAndReverse()
        {
            SStoryManager manager = new SStoryManager();
            SStory story = new SStory(manager, manager.RegisterID(), "Tour");
            manager.AddStory(story);
            M3DNative::M3D.ModelView* natives = stackalloc M3DNative::M3D.ModelView[4];
            SModelView[] views = new SModelView[4];
            for (int i = 0; i < 4; i++)
            {
                natives[i].m_iID = i + 1;
                views[i] = new SModelView(&natives[i]);
                story.AddView(i + 1, 1f);
            }
            System.Func<IEnumerable<int>> order = () => story.GetAllViewInfoList().Select(v => v.ViewID);

            Assert.Equal(2, story.GetIndexByID(3));
            Assert.Equal(-1, story.GetIndexByID(9));
            Assert.Null(story.GetViewByIndex(4));
            Assert.Equal(1, story.Move(views[3], views[1]));
            Assert.Equal(new[] { 1, 4, 2, 3 }, order());
            Assert.Equal(3, story.Move(views[0], null));
            Assert.Equal(new[] { 4, 2, 3, 1 }, order());
            story.ReverseViewInfoList();
            Assert.Equal(new[] { 1, 3, 2, 4 }, order());
            story.DeleteView(3);
            Assert.Equal(new[] { 1, 2, 4 }, order());

            SStory copy = new SStory(story);
            Assert.Equal(2, copy.ID);
            Assert.Equal("Tour2", copy.Name);
            Assert.Equal(new[] { 1, 2, 4 }, copy.GetAllViewInfoList().Select(v => v.ViewID));

            manager.AddStory(copy);
            SStory oldCurrent = null, newCurrent = null;
            manager.ChangeCurrentStoryEvent += (o, n) => { oldCurrent = o; newCurrent = n; };
            manager.CurrentStoryID = 1;
            manager.SetCurrentStory(2);
            Assert.Same(story, oldCurrent);
            Assert.Same(copy, manager.GetCurrentStory());
            Assert.Same(copy, newCurrent);
        }

        /// <summary>Adding, updating and deleting a user-defined attribute tell the listeners the instance.</summary>
        [Fact]
        public void Attributes_AddUpdateDelete_RaiseEvents()
        {
            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            manager.Clear();
            List<string> events = new List<string>();
            AddUserDefinedAttributeHandler added = id => events.Add("add " + id);
            DeleteUserDefinedAttributeHandler deleted = id => events.Add("delete " + id);
            manager.addUserDefinedAttributeEvent += added;
            manager.deleteUserDefinedAttributeEvent += deleted;
            try
            {
                manager.AddInstanceAttribute(5, "Material", "Steel");
                manager.AddInstanceAttribute(5, "Material", "Brass");
                Assert.Equal("Brass", manager.GetInstanceAttribute(5, "Material"));
                Assert.Single(manager.GetInstanceAttributes(5));
                manager.DeleteInstanceAttribute(5, "Material");
                manager.DeleteInstanceAttribute(6, "Material");
                Assert.Equal("", manager.GetInstanceAttribute(5, "Material"));
                Assert.Equal(new[] { "add 5", "add 5", "delete 5" }, events);
            }
            finally
            {
                manager.addUserDefinedAttributeEvent -= added;
                manager.deleteUserDefinedAttributeEvent -= deleted;
                manager.Clear();
            }
        }

        /// <summary>A .svlx without the extension entries: every reader leaves its manager empty.</summary>
        [Fact]
        public void Readers_SvlxWithoutTheEntry_LeaveTheManagersEmpty()
        {
            using (SvlxFixture f = new SvlxFixture())
            {
                SGroupManager groups = new SGroupManager();
                new SGroupReader(groups, f.Svlx).ReadGroupFile();
                SPivotManager pivots = new SPivotManager();
                new SPivotReader(pivots, f.Svlx).ReadPivotFile();
                SSelectionManager selections = new SSelectionManager();
                new SSelectionReader(selections, f.Svlx).ReadSelectionFile();
                SLinkManager links = new SLinkManager();
                links.ReadFile(f.Svlx);
                SStoryManager stories = new SStoryManager();
                stories.ReadFile(f.Svlx);
                SHotSpotManager hotspots = new SHotSpotManager(f.Svlx);
                new SHotSpotReader(hotspots, f.Svlx).ReadHotspotFile();
                SUserDefinedAttributeManager attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                attributes.Clear();
                attributes.AddInstanceAttribute(1, "Kept", "yes");
                new SUserDefinedAttributeReader(f.Svlx, true).ReadFile();
                Assert.Equal("yes", attributes.GetInstanceAttribute(1, "Kept"));
                new SUserDefinedAttributeReader(f.Svlx, false).ReadFile();

                Assert.Empty(groups.GroupArray);
                Assert.Empty(pivots.PivotArray);
                Assert.Empty(selections.SelectionArray);
                Assert.Empty(links.GetAllLinkList());
                Assert.Empty(stories.GetAllStoryList());
                Assert.Equal(0, stories.CurrentStoryID);
                Assert.Empty(hotspots.GetAllHotSpotList());
                Assert.Empty(attributes.GetInstancesAttributes());
                Assert.Equal(new[] { "model.svl" }, f.Entries());
            }
        }
    }
}
