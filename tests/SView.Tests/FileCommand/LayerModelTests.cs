extern alias M3DNative;

using System.Collections.Generic;
using M3DCLI;
using MIROVIA.SView.Plugin.FileCommand;
using SView.Tests.SViewExtension;
using Xunit;

namespace SView.Tests.FileCommand
{
    /// <summary>
    /// The layer page: one filter row holding one row per layer. A click on a row's check box runs
    /// what ModelLayerPage.CheckBox_Click runs (the page itself is WPF and does not load under Mono);
    /// the models on the layers are wrappers over native models, as the engine loads them.
    /// </summary>
    public class LayerModelTests
    {
        [Fact]
        public unsafe void CheckBoxes_ShowAndHideTheModelsOfTheirLayers()
        {
            M3DNative::M3D.Model n1 = default(M3DNative::M3D.Model);
            M3DNative::M3D.Model n2 = default(M3DNative::M3D.Model);
            M3DNative::M3D.Model n3 = default(M3DNative::M3D.Model);
            SModel wall1 = SvlxFixture.Model(&n1, 1, 1, "wall1");
            SModel wall2 = SvlxFixture.Model(&n2, 2, 2, "wall2");
            SModel door = SvlxFixture.Model(&n3, 3, 3, "door");
            foreach (SModel model in new[] { wall1, wall2, door })
                model.SetVisible(true);

            LayerTreeModel filter = new LayerTreeModel { Name = "Layer" };
            LayerModel walls = new LayerModel { Name = "Walls", Parent = filter, RelativeShapes = new List<SShape> { wall1, wall2 } };
            LayerModel doors = new LayerModel { Name = "Doors", Parent = filter, RelativeShapes = new List<SShape> { door } };
            filter.Childern.Add(walls);
            filter.Childern.Add(doors);

            // filter row unchecked: every layer row follows, every model is hidden
            filter.IsChecked = false;
            filter.SetChildrenChecked(filter.IsChecked);
            filter.SetVisible(filter.IsChecked);
            Assert.False(walls.IsChecked);
            Assert.False(doors.IsChecked);
            Assert.False(wall1.Visible() || wall2.Visible() || door.Visible());

            // one layer row checked: only its models show, the filter stays unchecked
            walls.IsChecked = true;
            walls.Parent.SetParentChecked(walls.IsChecked);
            walls.SetVisible(walls.IsChecked);
            Assert.True(wall1.Visible() && wall2.Visible());
            Assert.False(door.Visible());
            Assert.False(filter.IsChecked);

            // the last unchecked layer checked: the filter is checked again
            doors.IsChecked = true;
            doors.Parent.SetParentChecked(doors.IsChecked);
            doors.SetVisible(doors.IsChecked);
            Assert.True(filter.IsChecked);
            Assert.True(door.Visible());

            // any layer unchecked unchecks the filter
            walls.IsChecked = false;
            walls.Parent.SetParentChecked(walls.IsChecked);
            walls.SetVisible(walls.IsChecked);
            Assert.False(filter.IsChecked);
            Assert.True(doors.IsChecked);
            Assert.False(wall1.Visible());
        }

        [Fact]
        public unsafe void SelectingALayerRow_SelectsItsModelsOnly()
        {
            M3DNative::M3D.Model n1 = default(M3DNative::M3D.Model);
            M3DNative::M3D.Model n2 = default(M3DNative::M3D.Model);
            SModel wall = SvlxFixture.Model(&n1, 1, 1, "wall");
            SModel door = SvlxFixture.Model(&n2, 2, 2, "door");
            LayerModel walls = new LayerModel { RelativeShapes = new List<SShape> { wall } };

            walls.Selected = true;

            Assert.True(wall.IsSelected());
            Assert.False(door.IsSelected());
        }
    }
}
