/*
 * Starts a surround (bird-eye) or fixed-point walkthrough from a touch-move gesture. OnExecute, or
 * the second constructor, fetches the view control and its walkthrough manager, and OnTouchHandle
 * then routes TOUCH_MOVE by WalkthroughType to BirdEye or FixedPoint. The first step of either
 * mode picks a temporary shape under the touch point. On a hit, the id is stored on a lazily
 * created SWalkThrough, and the second step hands it to the manager, closes this instance and
 * re-registers it. On a miss, the bird-eye window is closed, the type is reset to WALKING_NONE and
 * the Roam button is closed. walkthroughStep and walkThroughShapeId carry state between these
 * steps.
 */
using System;
using MIROVIA.SView.Base;
using M3DCLI;
using System.Windows.Forms;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 全局漫游命令
    /// </summary>
    public class WalkThroughCommand : SAsyncCommand
    {
        /// <summary>
        /// 巡视状态
        /// </summary>
        public static int WALKING_SURROUND = 170;
        /// <summary>
        /// 巡定点状态
        /// </summary>
        public static int WALKING_FIXEDPOINT = 171;
        /// <summary>
        /// 非巡视状态
        /// </summary>
        public static int WALKING_NONE = 172;


       public static int WALKTHROUGH = 0;
       public static int COMMON = 1;
       public static int ORBIT = 2;
       public static int DRAGGER = 3;
        /// <summary>
        /// Defaults to WALKING_NONE, for which OnTouchHandle does nothing and returns false until
        /// WALKING_SURROUND or WALKING_FIXEDPOINT is set.
        /// </summary>
        private int walkthroughType = WALKING_NONE;
         

        /// <summary>
        /// Step index shared by both modes: step 0 advances it on a hit, and step 1 sets it back to
        /// 0 in the same call, so each touch move starts again from 0.
        /// </summary>
        private int walkthroughStep = 0;
        private uint walkThroughShapeId = 0;
        private SWalkThrough walkThrough = null;
        private WalkThroughManager walkThroughManager = null;

        protected SViewControl sviewControl = null;

        public int WalkthroughType
        {
            get { return walkthroughType; }
            set { walkthroughType = value; }
        }

        public WalkThroughCommand()
        {
        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            if (sviewControl == null)
            {
                return;
            }
            walkThroughManager = sviewControl.GetWalkThroughManager();
        }

        /// <summary>
        /// Wires the view control and walkthrough manager directly instead of waiting for OnExecute
        /// to look them up through the command manager.
        /// </summary>
        public WalkThroughCommand(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            walkThroughManager = sviewControl.GetWalkThroughManager();
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }


        /// <summary>
        /// Asks the viewer to remove the shape whose id is stored on the walkthrough object; an id
        /// of 0 means nothing was picked and is skipped.
        /// </summary>
        private void ClearTmpSource()
        {
            SWalkThrough walkThrough = GetWalkThrough();
            if (walkThrough == null) return;

            uint shapeId = walkThrough.GetWalkThroughShape();
            if (shapeId > 0)
            {
                sviewControl.GetNViewer().RemoveShape(shapeId);
            }
        }
        public override void Close()
        {
            // The base close runs first and the picked shape is removed after it, so both step-1
            // methods, which call Close, remove the shape they have just handed to the manager.
            base.Close();
            ClearTmpSource();
        } 
        private SWalkThrough GetWalkThrough()
        {
            // Created on first use, so ClearTmpSource and the step-0 methods work on the same
            // instance.
            if (walkThrough == null)
                walkThrough = new SWalkThrough();
            return walkThrough;
        }
        /// <summary>
        /// 触摸事件处理
        /// </summary>
        /// <returns>true  成功 返回true。 false 未处理返回false</returns>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool handled = false;
            // Only TOUCH_MOVE can report handled; down and up events leave handled as false for
            // the caller.
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        if (e.TouchCount == 1)
                        {
                        }
                        break;
                    }
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (GetWalkThrough() == null)
                    {
                        handled = false;
                    }
                    int walkthroughType = GetWalkthroughType();

                    if (walkthroughType == WALKING_SURROUND)
                    {
                        this.BirdEye(e);
                        handled = true;
                    }
                    else if (walkthroughType == WALKING_FIXEDPOINT)
                    {
                        FixedPoint(e);
                        handled = true;
                    }
                    break;
            }
            return handled;
        }

        /// <summary>
        /// 固定点控制 事件处理
        /// </summary>
        /// <param name="e"></param>
        ///  从相机中抛出射线 与游览视点 图元相交
        ///  选择漫游的固定点(时间线)
        /// 进入固定点进行分析  
        ///指点进入第二步 指向要控制选择的视点
        /// 
        private void FixedPoint(SMotionEvent e)
        {
            // Example: a first move with step 0 and a hit runs step 0, which advances the step to
            // 1 and then calls step 1 directly.
            if (walkthroughStep == 0)//指向
            {
                FixedPointStep0(e);
            }
            else if (walkthroughStep == 1)
            {
                FixedPointStep1();
            }
        }
        /// <summary>
        ///第一种 从相机中抛出射线 与游览视点 图元相交
        /// 1.使用射线检测游览视点图元
        /// </summary>
        /// <param name="e"></param>
        private void FixedPointStep0(SMotionEvent e)
        {

            SWalkThrough walkThrough = GetWalkThrough();

            walkThroughShapeId = 0;//未拾取到 图元 将id 置零
            float x = e.X;
            float y = e.Y;

            // Passing true makes SelectedPnt try its first pick pass before it falls back to the
            // second.
            walkThroughShapeId = SelectedPnt(x, y, true);
            if (walkThroughShapeId > 0)
            {
                walkThrough.SetWalkThroughShape(walkThroughShapeId);
                walkthroughStep++;
                FixedPointStep1();
            }
            else
            {
                // A miss cancels the whole walkthrough: the window is closed, the mode is reset to
                // WALKING_NONE so later moves are ignored, and the Roam button is closed before
                // this command closes.
                walkThroughManager.CloseBirdeye();//关闭巡视窗口

                SetWalkthroughType(WALKING_NONE);//设置巡视为无状态

                ChangeWalkThroughButtonState();//将选择漫游 设置为false
                Close();
            }
            // Runs on both the hit and the miss path; on a miss it comes after Close.
            sviewControl.MeasureTipType(600);
        }

        /// <summary>
        /// 从视点列表中选择的巡视点进行操作（定点巡视）
        /// </summary>
        private void FixedPointStep1()
        {
            // The uint id is cast to int for the manager, and the rotation uses the manager's
            // current bird-eye speed.
            walkThroughManager.SetFixedPointRotate(true, (int)walkThroughShapeId, walkThroughManager.GetBrideyeSpeed());
            walkthroughStep = 0;
            this.Close();
            // Re-adds and re-executes this instance after Close, keeping the same WalkthroughType
            // so later touch moves continue in fixed-point mode.
            ExecuteNew();

        }

        public int GetWalkthroughType()
        {
            return this.WalkthroughType;
        }

        public void SetWalkthroughType(int walkthroughType)
        {
            WalkthroughType = walkthroughType;
        }
        /// <summary>
        /// 环绕控制事件
        /// </summary>
        /// <param name="e"></param>
        /// 
        private void BirdEye(SMotionEvent e)
        {
            //进入环绕
            if (walkthroughStep == 0)
            {
                BirdEyeStep0(e);
            }
            else if (walkthroughStep == 1)
            {
                BirdEyeStep1();
            }
        }


        /// <summary>
        /// 环绕布置
        /// 1.选择环绕中心投影点
        /// 2.环绕运动
        /// </summary>
        /// <param name="e"></param>
        private void BirdEyeStep0(SMotionEvent e)
        {
            SWalkThrough walkThrough = GetWalkThrough();
            walkThroughShapeId = 0;
            float x = e.X;
            float y = e.Y;
            walkThroughShapeId = SelectedPnt(x, y, true);
            if (walkThroughShapeId > 0)
            {
                walkThrough.SetWalkThroughShape(walkThroughShapeId);
                walkthroughStep++;
                BirdEyeStep1();
            }
            else
            {
                walkThroughManager.CloseBirdeye();
                SetWalkthroughType(WALKING_NONE);
                ChangeWalkThroughButtonState();
                Close();

            }
            sviewControl.MeasureTipType(600);
        }
        /// <summary>
        /// 开始环绕
        /// </summary>
        private void BirdEyeStep1()
        {
            float speed = walkThroughManager.GetBrideyeSpeed();
            // Same hand-off as in the fixed-point case, but it starts surround mode; the speed is
            // again read from the manager.
            walkThroughManager.SetBridEye(true, (int)walkThroughShapeId, walkThroughManager.GetBrideyeSpeed());
            walkthroughStep = 0;
            this.Close();
            ExecuteNew();
        }

        /// <summary>
        /// Returns the id of a temporary shape under screen point (x, y), or 0 if there is none.
        /// When isFerture is true, it tries SelectTempShape with -2 first. The id is unsigned, so
        /// the check below passes only on 0, and a miss falls back to a second pass with -1.
        /// </summary>
        public uint SelectedPnt(Single x, Single y, bool isFerture)
        {


            uint shapeId = 0;
            if (isFerture)
            {
                //先检查视点
                shapeId = sviewControl.GetNViewer().SelectTempShape(x, y, -2, 0);
            }

            if (shapeId <= 0)
            {
                shapeId = sviewControl.GetNViewer().SelectTempShape(x, y, -1, 0);
            }
            return shapeId;
        }


        public void ExecuteNew()
        {
            ExcuateCmmand(GetWalkthroughType());
        }

        private void ExcuateCmmand(int walkthroughType)
        {
            // Puts the closed instance back into the command manager, then sets the type again
            // before running it.
            sviewControl.GetCommandManager().AddCommand(this);
            SetWalkthroughType(walkthroughType);
            this.Execute();
        }
        private void ChangeWalkThroughButtonState()
        {
            // The command is looked up by the name Roam; if no such command is registered, the
            // button is left as it is.
            SCommand roamButton = sviewControl.GetCommandManager().FindCommandByName("Roam");
            if (roamButton != null)
            {
                (roamButton as SRoamCommand).GetWalkThroughControl()?.CloseButton();
            }
        }
    }
}
