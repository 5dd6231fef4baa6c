/*
 * Keeps an assembly tree view model in step with the 3D selection by turning each selector event
 * into a tree search command. Every handler reads the shared ModelData set through
 * assemblyViewModel, and each does nothing while it is null. Before executing SearchCommand, a
 * handler writes ExecuteType and SearchID into that model, and the command reads them. When a
 * single model is added, it may first be lifted to a shallower model in the hierarchy. A selected
 * image that is not a hotspot marker also gets a box dragger bound to it.
 */
using System.Linq;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using MessageBox = System.Windows.MessageBox;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class ModelListener : MIROVIA.SView.Base.Selector.Listener
    {
        /// <summary>
        /// The tree's view model. Each handler reads it for state and writes its ExecuteType,
        /// SearchID and UpdateNodePosition fields before running its SearchCommand.
        /// </summary>
        ModelData _AssemblyViewModel;
        public ModelListener()
        {
        }


        public override void OnAddShape(Selector selector, SShape shape)
        {

            if (_AssemblyViewModel == null)
                return;
            MIROVIA.SView.Base.SViewControl sview = _AssemblyViewModel.Root.GetSViewControl();
            if (sview == null)
                return;
            // Only images that the hotspot manager does not claim get a box dragger. Hotspot
            // marker images are created when a file is opened and are left without one.
            if (shape is SImage && _AssemblyViewModel != null)
            {
                SImage image = shape as SImage;
                if (image != null && sview != null && (sview.SHotSpotManager.GetHotspot(image) ==null) )
                {
                    sview.ScreenUILayerManager.BindBoxDragger(image, 0);
                }
            }
            if (shape is SModel)
            {
                SModel shapeModel= (SModel)shape;
                // While animation recording is on and no evaluation is running, the selection is
                // lifted to the ancestor that is either the top model or a direct child of it. For
                // example, if S has parent P and P's parent is the top model, the loop moves from
                // S to P and stops there.
                if (sview.AnimationAPI.IsEnableRec() && (!sview.AnimationAPI.GetEvaluateFlag()) )
                {
                    while (shapeModel != null && shapeModel != sview.GetTopModel() && shapeModel.GetParent() != sview.GetTopModel())
                    {
                        shapeModel= shapeModel.GetParent();
                    }
                }
                //Sview切换模式导致M3d层没转过来导致selector列表不正确
                if (shapeModel != shape)
                {
                    // When the shape was lifted, the original is swapped for its ancestor in the
                    // selector. The method then returns without running a tree search for the
                    // original shape.
                    sview.Selector.RemoveShape(shape);
                    sview.Selector.AddShape(shapeModel);
                    return;
                }
                if (_AssemblyViewModel != null)
                {
                    // Each add runs one search. ExecuteType and SearchID are set first because the
                    // command reads them from the view model.
                    _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_ADD_TREE;
                    _AssemblyViewModel.SearchID = shape.GetID();
                    _AssemblyViewModel.SearchCommand.Execute(shape);
                }
            }


        }



        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            // Batches of more than 1000 shapes are ignored completely, so no tree search runs for
            // any of them.
            if (shapes.Length > 1000)
                return;


            foreach (SShape shape in shapes)
            {
                if (shape is SModel && _AssemblyViewModel != null)
                {
                    _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_ADD_TREE;
                    _AssemblyViewModel.SearchID = shape.GetID();
                    // UpdateNodePosition is true only for the last shape in the array, so only the
                    // final search moves the tree's position. If the last shape is not an SModel,
                    // no search in the batch gets the flag.
                    if(shape== shapes.Last())
                    {
                        _AssemblyViewModel.UpdateNodePosition = true;
                    }
                    else
                    {
                        _AssemblyViewModel.UpdateNodePosition = false;
                    }
                    _AssemblyViewModel.SearchCommand.Execute(null);
                }
            }

        }

        public override void OnClear(Selector selector)
        {
            if (_AssemblyViewModel != null)
            {
                // The box dragger is unbound only when something was selected at the moment of
                // clearing.
                if (selector.GetShapes().Count > 0)
                {
                    Base.SViewControl sview = _AssemblyViewModel.Root.GetSViewControl();
                    if (sview != null)
                    {
                        sview.ScreenUILayerManager.UnBindBoxDragger();
                    }
                }
                _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_CLEAR_TREE;
                // A clear search uses SearchID 0 with EVT_CLEAR_TREE rather than pointing at a
                // shape.
                _AssemblyViewModel.SearchID = 0;
                _AssemblyViewModel.SearchCommand.Execute(null);
            }
        }

        public override void OnHandle(object sender, int msg)
        {

        }

        public override void OnRemoveShape(Selector selector, SShape shape)
        {
            if (_AssemblyViewModel != null)
            {
                // ExecuteType and SearchID are written for every removed shape, but the search
                // runs only for models. After a non-model is removed, the fields keep the values
                // written here.
                _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_REMOVE_TREE;
                _AssemblyViewModel.SearchID = shape.GetID();
                if (shape is SModel)
                    _AssemblyViewModel.SearchCommand.Execute(shape);

            }
        }


        /// <summary>
        /// Until this is set, every selection handler returns without doing anything.
        /// </summary>
        public ModelData assemblyViewModel
        {
            get { return _AssemblyViewModel; }
            set { _AssemblyViewModel = value; }
        }
    }


}
