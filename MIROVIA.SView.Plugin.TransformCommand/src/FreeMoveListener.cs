using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.TransformCommand
{
    /// <summary>
    /// 自由移动选择侦听：选择变化时按新选择重建拖拽器；拾取三维点时设置旋转中心
    /// </summary>
    class FreeMoveListener : Selector.Listener
    {
        private FreeMoveDlg _freeMoveDlg;

        public FreeMoveListener(FreeMoveDlg freeMoveDlg)
        {
            this._freeMoveDlg = freeMoveDlg;
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            SPoint point = shape as SPoint;
            if (null != point)
            {
                _freeMoveDlg.SetPivot(point.GetPoint());
                return;
            }
            _freeMoveDlg.CreateDragger(new SShape[] { shape });
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            _freeMoveDlg.CreateDragger(shapes);
        }

        public override void OnClear(Selector selector)
        {
            _freeMoveDlg.UnBindDragger();
        }
    }
}
