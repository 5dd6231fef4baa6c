/*
 * Keeps the part name shown on a PartsMergePage in step with the selector: each add, remove or
 * clear event recounts the selected models and sets the page to an empty name, the single model's
 * name, or the multi-part text.
 */
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class MergeListener : Selector.Listener
    {
        private PartsMergePage _mergePage;

        public PartsMergePage MergePage
        {
            get { return _mergePage; }
            set { _mergePage = value; }
        }

        public MergeListener(PartsMergePage page)
        {
            _mergePage = page;
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            SetName(selector);
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            // A bulk add of more than 1000 shapes skips the recount, leaving the page text as it
            // was.
            if (shapes.Length > 1000)
            {
                return;
            }
            SetName(selector);
        }

        public override void OnClear(Selector selector)
        {
            if (_mergePage != null)
            {
                _mergePage.SetPartName("");
            }
        }

        public override void OnRemoveShape(Selector selector, SShape shape)
        {
            SetName(selector);
        }

        private void SetName(Selector selector)
        {
            if (selector != null)
            {
                var shapes = selector.GetShapes();
                int count = 0;
                SShape selectShape = null;
                foreach (var shape in shapes)
                {
                    // Only shapes whose runtime type is exactly SModel are counted; subclasses
                    // fail this equality test.
                    if (shape.GetType() == typeof(SModel))
                    {
                        count++;
                        selectShape = shape;
                    }
                }
                // For example, one model and two non-model shapes give count 1, so the page shows
                // that model's name; two models give count 2 and SetPartsName.
                if (count == 0)
                {
                    if (_mergePage != null)
                    {
                        _mergePage.SetPartName("");
                    }
                }
                else if (count == 1)
                {
                    if (_mergePage != null)
                    {
                        _mergePage.SetPartName(selectShape.GetName());
                    }
                }
                else
                {
                    if (_mergePage != null)
                    {
                        _mergePage.SetPartsName();
                    }
                }
            }
        }
    }
}
