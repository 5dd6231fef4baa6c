using M3DCLI;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class LinkModelListener : Selector.Listener
    {
        private LinkModelsControl _linkModelControl;

        public LinkModelListener()
        {
        }

        public LinkModelListener(LinkModelsControl linkModelsControl)
        {
            _linkModelControl = linkModelsControl;
        }
        public override void OnAddShape(Selector selector, SShape shape)
        {
 	        if ( _linkModelControl != null )
            {
                SShape[] shapes = new SShape[1];
                shapes[0] = shape;
                _linkModelControl.updateSelectItem(shapes);
            }
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            if (_linkModelControl != null)
            {
                _linkModelControl.updateSelectItem(shapes);
            }
        }

        public override void OnClear(Selector selector)
        {
            if (_linkModelControl != null)
            {
                _linkModelControl.removeSelectItem(null);
            }
        }
        public override void OnRemoveShape(Selector selector, SShape shape)
        {
            if (_linkModelControl != null)
            {
                _linkModelControl.removeSelectItem(shape);
            }
        }
    }
}
