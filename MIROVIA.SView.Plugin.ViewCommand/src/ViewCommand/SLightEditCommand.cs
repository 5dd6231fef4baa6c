/*
 * Opens an editing panel in the WorkshopsPage pane for the directional light that is first in the
 * current selection. It closes at once when there is no control or the first selected shape is not
 * a directional light. The panel receives the control, this command and the light before
 * InitEditControl, and can push updates to the TeamworkPage pane through EditObjectToTeamworkPane.
 * While the panel is open, a single left-button touch-down refreshes the view and, when
 * CurrentSLight is set, runs a pick at the pointer. Close empties the WorkshopsPage pane before
 * the base close runs.
 */
using System.Collections.Generic;
using System.Windows.Input;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using SyriNex;
using System.Windows;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MIROVIA.SView.Base.Ribbons;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class SLightEditCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;

        /// <summary>
        /// Set only from outside through CurrentSLight. EditLight reads the selection instead, so
        /// OnSelected does nothing until a caller sets this.
        /// </summary>
        private SLight _currentSLight;

        /// <summary>
        /// Created on the first EditLight and reused afterwards.
        /// </summary>
        private DirectionalLightControl _directionalLightControl = null;               //方向灯编辑界面
        #endregion

        #region interface parameter
        public SLight CurrentSLight
        {
            set { _currentSLight = value; }
            get { return _currentSLight; }
        }
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            EditLight();
        }

        /// <summary>
        /// 编辑灯光
        /// </summary>
        private void EditLight()
        {
            if(sviewControl == null)
            {
                Close();
                return;
            }
            List<SShape> selectList = sviewControl.Selector.GetShapes();
            // Only the first selected shape is checked, and any other selected shapes are ignored.
            if(selectList.Count == 0 || selectList[0] as SDirectionalLight == null)
            {
                Close();
                return;
            }
            SDirectionalLight light = selectList[0] as SDirectionalLight;

            if (_directionalLightControl == null)//方向灯面板
            {
                _directionalLightControl = new DirectionalLightControl();
            }
            // The setters run on every execution, so a reused panel is rebound to the current
            // control and light before InitEditControl.
            _directionalLightControl?.SetSViewControl(sviewControl);
            _directionalLightControl?.SetCommand(this);
            _directionalLightControl?.SetLight(light);
            _directionalLightControl?.InitEditControl();
            AddPageToPane(_directionalLightControl, "WorkshopsPage");
        }

        /// <summary>
        /// 触屏相应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Never changed below, so the handler returns false even after it handles a
            // touch-down.
            bool retVal = false;

            if (sviewControl == null)
            {
                return retVal;
            }

            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:		//开始运动
                    // Only a single-point touch-down with the left mouse button pressed leads to
                    // selection handling. Move and up events do nothing.
                    if (e.TouchCount == 1)
                    {
                        if (e.MouseEvent.LeftButton == MouseButtonState.Pressed)
                        {
                            sviewControl.Refresh();
                            OnSelected(sender, e);
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:		//正在运动

                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:		//即将停止

                    break;
                default:
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// 选中处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        protected int OnSelected(object sender, SMotionEvent e)
        {
            if(_currentSLight == null)
            {
                return -1;
            }
            // The pick's own result is not used. The method returns 0 after picking and -1 when no
            // current light is set.
            sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y), false);

            return 0;
        }

        /// <summary>
        /// 将当前灯光信息发送到“协同”面板
        /// </summary>
        public void EditObjectToTeamworkPane(SLight light)
        {
            EditObjectToPane("TeamworkPage", MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_Light"), "", light, (int)SPaneEditType.UPDATE, true);
        }
        
        public override void Close()
        {
            // Passing null empties the WorkshopsPage pane, so the panel is removed before the
            // command itself closes.
            AddPageToPane(null, "WorkshopsPage");
            base.Close();
        }
    }
}
