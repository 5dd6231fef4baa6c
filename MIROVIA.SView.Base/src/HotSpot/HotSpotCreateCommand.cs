/*
 * Places a hotspot image in the scene from touch input. Each touch event first goes through the
 * base class's edit-and-drag handling, and any event that handling does not consume places the
 * command's current image at the picked 3D position. The placed image gets a fixed picture, a 1×1
 * size and a name built from its ID, and it is added to the model manager's temporary set.
 */
using M3DCLI;
using SyriNex;
using System.Windows;
using System;

namespace MIROVIA.SView.Base.HotSpot
{
    public class HotSpotCreateCommand : SHotSpotCommand
    {
        public HotSpotCreateCommand(SViewControl sviewControl) : base(sviewControl)
        {
            SetCommandType(HotSpotCommandType.NOTE_ADD);
        }

        public enum OperateTipType
        {
            /**
             * 第一步提示
             */
            FIRST_STEP = 1,
            /**
             * 第二步提示
             */
            SECOND_STEP = 2,
            /**
             * 第三步提示
             */
            COMPLETER_STEP = 3
        }
        /// <summary>
        /// 重写触摸事件处理方法.
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">触摸事件</param>
        /// <returns>事件处理结果</returns>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool result = false;
            if (CurHotSpot == null)
            {
                return result;
            }
            //检测是否编辑和拖动
            int dragResult = this.ProcessEditAndDrag(sender, e);
            // A ValueChanged result reports the event as handled. A Dragging result leaves it
            // unhandled and places nothing.
            if (dragResult == (int)SViewControl.DragMask.ValueChanged)
            {
                return true;
            }
            else if (dragResult == (int)SViewControl.DragMask.Dragging)
            {
                return false;
            }

            // Any other result places the hotspot, and the method still returns false.
            this.HotSpotStep(e);


            return result;
        }
        /// <summary>
        /// Pros   贴花
        /// </summary>
        private void HotSpotStep(SMotionEvent e)
        {
            Vector3 worldPos = this.sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);
            string hotSpotPath= AppDomain.CurrentDomain.BaseDirectory + "data\\pic\\hotspot.png";
            CurHotSpot.SetImagePath(hotSpotPath);
            CurHotSpot.SetImageSize(worldPos, new Vector2(1, 1));
            // The name is the image ID appended to the prefix; for example, ID 12 gives hotspot12.
            string name = "hotspot" + CurHotSpot.GetID().ToString();
            CurHotSpot.SetName(name);
            this.sviewControl.ModelManager.AddToTemp(CurHotSpot);
            CurHotSpot.SetAllowScall(false);
            CurHotSpot.SetAllowRotate(false);
            CurHotSpot.SetInTopShow(true);

        }
        
    }
}
