/*
 * Drives a timeline editor for one behavior action. It rebuilds a stack of animation rows from the
 * action's top-level animations and turns left-button presses and moves either into scrubbing the
 * current tick or into dragging the selected animations, time-line ranges and key frames. A press
 * is only recorded when some child has already set UnderMouseControl. Moves beyond half a frame
 * become a whole-tick offset from the press point, and release either ends the drag or updates the
 * selection. The selector and clipboard are created lazily around this control. Selected
 * animations can be mirrored as highlighted models in the 3D view.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MIROVIA.SView.Base;
using AnimationDesignerCLI;
using MIROVIA.SView.ControlData;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// BehaviorActionControl.xaml 的交互逻辑
    /// </summary>
    public partial class BehaviorActionControl : UserControl
    {
        /// <summary>
        /// Drag phases carried by AnimationDragEvent; within this class only START, on the first
        /// move past the threshold, and END, on release after a drag, are raised.
        /// </summary>
        public enum AnimationDragEventType
        {
            START,
            DRAGGING,
            END
        }

        /// <summary>
        /// Event payload that only tells handlers which drag phase occurred.
        /// </summary>
        public class AnimationDragEventArgs : EventArgs
        {
            public AnimationDragEventArgs(AnimationDragEventType dragEvent)
            {
                this.DragEvent = dragEvent;
            }

            public AnimationDragEventType DragEvent { get; set; }
        }

        public delegate void AnimationDragEventDelegate(object sender, AnimationDragEventArgs args);
        /// <summary>
        /// Invoked from OnMouseMove when a drag begins and from the left-button-up handler when a
        /// drag ends.
        /// </summary>
        public event AnimationDragEventDelegate AnimationDragEvent;

        /// <summary>
        /// Horizontal pixels per tick at Scale 1, so a tick sits at tick * FrameWidth * Scale; tick
        /// 10 at Scale 2 is at 160 px.
        /// </summary>
        public const int FrameWidth = 8;
        public const int TimeRulerHeight = 20;
        public const int AnimationHeight = 15;

        /// <summary>
        /// Horizontal zoom factor applied on top of FrameWidth.
        /// </summary>
        private double _Scale = 1;
        public double Scale
        {
            get
            {
                return _Scale;
            }
            set
            {
                // Every assignment redraws, even with an unchanged value, and passes true so the
                // clipboard contents survive the rebuild.
                _Scale = value;

                Draw(true);
            }
        }

        /// <summary>
        /// Created on first read of Selector and bound to this control.
        /// </summary>
        private AnimationSelector _Selector;

        public AnimationSelector Selector
        {
            get
            {
                if (_Selector == null)
                {
                    _Selector = new AnimationSelector(this);
                }
                return _Selector;
            }
            set
            {
                _Selector = value;
            }
        }

        private AnimationClipBoard _clipBoard;

        /// <summary>
        /// Created on first read, so reading ClipBoard never yields null unless null was assigned
        /// and then read through the field.
        /// </summary>
        public AnimationClipBoard ClipBoard
        {
            get
            {
                if (_clipBoard == null)
                {
                    _clipBoard = new AnimationClipBoard(this);
                }
                return _clipBoard;
            }
            set
            {
                _clipBoard = value;
            }
        }

        /// <summary>
        /// This class only reads it and resets it to null on button up; a press is ignored while it
        /// is null.
        /// </summary>
        private UserControl _UnderMouseControl;

        public UserControl UnderMouseControl
        {
            get { return _UnderMouseControl; }
            set { _UnderMouseControl = value; }
        }

        /// <summary>
        /// Press position in this control's coordinates; OnMouseMove never updates it, so each
        /// computed delta is the total offset since the press, not since the last move.
        /// </summary>
        private Point _MousePrePoint;

        public Point MousePrePoint
        {
            get { return _MousePrePoint; }
            set { _MousePrePoint = value; }
        }

        private bool _IsLButtonDown;

        public bool IsLButtonDown
        {
            get { return _IsLButtonDown; }
            set { _IsLButtonDown = value; }
        }

        private bool _IsDragging;

        public bool IsDragging
        {
            get { return _IsDragging; }
            set { _IsDragging = value; }
        }

        /// <summary>
        /// Source of the rows; while it is null Draw shows only the time ruler.
        /// </summary>
        private CLISBehaviorAction _SBehaviorAction;

        public CLISBehaviorAction SBehaviorAction
        {
            get { return _SBehaviorAction; }
            set { _SBehaviorAction = value; }
        }

        /// <summary>
        /// 3D view whose selector receives highlighted models; highlighting does nothing while it
        /// or its AnimationAPI is null.
        /// </summary>
        private SViewControl _ViewControl;

        public SViewControl ViewControl
        {
            get { return _ViewControl; }
            set { _ViewControl = value; }
        }

        public BehaviorActionControl()
        {
            InitializeComponent();

            // handledEventsToo is true so presses and releases already handled by child rows still
            // reach the drag and selection logic.
            this.AddHandler(UserControl.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.UserControl_MouseLeftButtonDown), true);
            this.AddHandler(UserControl.MouseLeftButtonUpEvent, new MouseButtonEventHandler(this.UserControl_MouseLeftButtonUp), true);

            // The ruler and cursor get a back-reference so they can read Scale and the other
            // shared state of this control.
            this.timeRulerControl.BehaviorActionControl = this;
            this.cursorControl.BehaviorActionControl = this;
        }

        /// <summary>
        /// Goes through the Selector and ClipBoard properties, so either object is created here if
        /// it does not exist yet.
        /// </summary>
        public void Clear()
        {
            Selector.SelectedControls.Clear();
            Selector.AnimationInfo.Clear();
            ClipBoard.Clear();
            this.animationControlsStackPanel.Children.Clear();
        }

        /// <summary>
        /// Rebuilds every row from scratch, so per-row state lives only in the selector and
        /// clipboard, which Clear empties unless the clipboard is preserved as below.
        /// </summary>
        public void Draw(bool bKeepClipBoard = false)
        {
            AnimationClipBoard clipBoard = _clipBoard;
            // With the field nulled, Clear() reads ClipBoard and empties a fresh throwaway
            // instance, leaving the saved one untouched.
            if (bKeepClipBoard)
                _clipBoard = null;
            Clear();
            // Restores the saved clipboard; when bKeepClipBoard is false this is the same object
            // Clear just emptied.
            _clipBoard = clipBoard;

            // The ruler is drawn before the null checks so it still appears when there is no
            // action or no animations.
            this.timeRulerControl.Draw();

            if (SBehaviorAction == null)
            {
                return;
            }

            // The panel starts at the visible width and below only grows to the widest row, so
            // horizontal scrolling covers every row.
            this.animationControlsStackPanel.Width = this.ActualWidth;
            ArrayList animations = SBehaviorAction.GetTopAnimation();
            if (animations == null)
            {
                return;
            }

            for (int i = 0; i < animations.Count; i++)
            {
                // Top-level rows get a null parent; the row is added and drawn before its Width is
                // compared.
                AnimationControl animationControl = new AnimationControl((CLISAnimation)animations[i],this,null);
                this.animationControlsStackPanel.Children.Add(animationControl);
                animationControl.Draw();
                if (animationControl.Width > this.animationControlsStackPanel.Width)
                {
                    this.animationControlsStackPanel.Width = animationControl.Width;
                }
            }
            
            // The cursor is drawn after all rows are in place.
            this.cursorControl.Draw();
        }

        /// <summary>
        /// Refreshes one control's rectangle according to its type; null input and other control
        /// types are ignored.
        /// </summary>
        public void RedrawSelected(UserControl curControl)
        {
            if (curControl == null)
            {
                return;
            }

            if (curControl is KeyFrameControl)
            {
                ((KeyFrameControl)curControl).UpdateRectangle();
            }
            else if (curControl is TimeLineRangeControl)
            {
                ((TimeLineRangeControl)curControl).UpdateRectangle();
            }
            else if (curControl is AnimationControl)
            {
                ((AnimationControl)curControl).UpdateRectangle(true);
            }
        }

        /// <summary>
        /// Depth-first, pre-order search by IsSame that returns the first matching row or null. A
        /// null parent starts at the top-level panel, otherwise only the parent's child panel and
        /// its descendants are searched.
        /// </summary>
        public AnimationControl FindAnimationControl(CLISAnimation animation, AnimationControl parentAnimationControl)
        {
            AnimationControl retControl = null;

            if (animation == null)
            {
                return retControl;
            }

            if (parentAnimationControl == null)
            {
                for (int i = 0; i < this.animationControlsStackPanel.Children.Count; i++)
                {
                    AnimationControl curControl = (AnimationControl)this.animationControlsStackPanel.Children[i];
                    if (curControl == null)
                    {
                        continue;
                    }
                    CLISAnimation curAnimation = curControl.SAnimation;
                    if (curAnimation.IsSame(animation))
                    {
                        retControl = curControl;
                        break;
                    }

                    // Descends into this row's children before moving to its next sibling.
                    retControl = FindAnimationControl(animation, curControl);
                    if (retControl != null)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < parentAnimationControl.childrenAnimationStackPanel.Children.Count; i++)
                {
                    AnimationControl curControl = (AnimationControl)parentAnimationControl.childrenAnimationStackPanel.Children[i];
                    if (curControl == null)
                    {
                        continue;
                    }
                    CLISAnimation curAnimation = curControl.SAnimation;
                    if (curAnimation.IsSame(animation))
                    {
                        retControl = curControl;
                        break;
                    }

                    // Same recursion as the top-level branch, one level down.
                    retControl = FindAnimationControl(animation, curControl);
                    if (retControl != null)
                    {
                        break;
                    }
                }
            }
            return retControl;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Forces layout so ActualWidth is current before Draw uses it for the panel width.
            this.UpdateLayout();
            
            Draw(true);
        }

        /// <summary>
        /// Records the press only when a child has marked itself as under the mouse, which is what
        /// arms OnMouseMove.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.UnderMouseControl == null)
            {
                return;
            }

            this.MousePrePoint = e.GetPosition(this);
            this.IsLButtonDown = true;
        }

        /// <summary>
        /// A release without a drag acts as a click, even if the press was ignored, so clicking
        /// empty space clears the selection.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.IsDragging == false)
            {
                // Without Ctrl the click replaces the selection; with Ctrl the control under the
                // mouse is added to it.
                if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)//key control
                {
                    this.Selector.DeselectAll();
                }

                if (this.UnderMouseControl != null)
                {
                    this.Selector.Select(this.UnderMouseControl);
                }
            }
            else
            {
                // Only reached after OnMouseMove set IsDragging, which always follows a START
                // event.
                AnimationDragEvent(this, new AnimationDragEventArgs(AnimationDragEventType.END));
            }

            // All press state is reset so the next press starts fresh.
            this.IsDragging = false;
            this.UnderMouseControl = null;
            this.IsLButtonDown = false;
        }

        /// <summary>
        /// Does nothing until an armed press, then moves the cursor or drags the selection.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.IsLButtonDown == false)
            {
                return;
            }

            Point crtPoint = e.GetPosition(this);
            // Ignores motion under half a frame from the press point; at Scale 1 that is 4 px, at
            // Scale 2 it is 8 px.
            if (System.Math.Abs(crtPoint.X - this.MousePrePoint.X) < FrameWidth * this.Scale / 2)
            {
                return;
            }

            // Dragging the cursor scrubs: the tick is the pointer's content X divided by pixels
            // per tick. With X 100, offset 60 and Scale 2 this gives (100 + 60) / 8 / 2 = 10.
            if (this.UnderMouseControl is CursorControl)//current tick
            {
                this.IsDragging = true;
                double currentTick = (crtPoint.X + scrollViewer.HorizontalOffset) / FrameWidth / this.Scale;
                this.SBehaviorAction.SetCurrentTick((float)currentTick);
                // Animations are rescheduled and then executed at the new tick so the scene
                // matches the cursor.
                this.SBehaviorAction.ScheduleAllAnimations(true);
                this.SBehaviorAction.ExecuteAnimations((float)currentTick, 0);
                this.UpdateCurrentTick();
            }
            else
            {
                // Dragging a control with nothing selected selects it first, so the loop below has
                // something to move.
                if (this.UnderMouseControl != null && this.Selector.SelectedControls.Count == 0)
                {
                    this.Selector.Select(this.UnderMouseControl);
                }
                // The frame type tells Move and the delta clamp whether the first or last key
                // frame of its row is being dragged. A row with a single key frame reports First.
                AnimationDesignerCLI.KeyFrameType iFrameType = AnimationDesignerCLI.KeyFrameType.Other;
                if (this.UnderMouseControl != null && this.UnderMouseControl is KeyFrameControl)
                {
                    System.Windows.Controls.UIElementCollection keyFrameControls = ((KeyFrameControl)this.UnderMouseControl).ParentAnimationControl.keyFrameControls.Children;
                    if (this.UnderMouseControl == keyFrameControls[0])
                    {
                        iFrameType = AnimationDesignerCLI.KeyFrameType.First;
                    }
                    else if (this.UnderMouseControl == keyFrameControls[keyFrameControls.Count - 1])
                    {
                        iFrameType = AnimationDesignerCLI.KeyFrameType.Last;
                    }
                }

                // On the first move past the threshold, the starting state of every selected
                // control is recorded before START is raised, so handlers see the pre-drag state.
                if (this.IsDragging == false)
                {
                    //begin
                    for (int i = 0; i < this.Selector.SelectedControls.Count; i++)
                    {
                        UserControl curControl = (UserControl)this.Selector.SelectedControls[i];
                        this.Selector.RecordAnimationState(curControl);
                    }

                    AnimationDragEvent(this, new AnimationDragEventArgs(AnimationDragEventType.START));

                }
                this.IsDragging = true;
                //move
                int delta = (int)((crtPoint.X - this.MousePrePoint.X) / FrameWidth / this.Scale);

                for (int i = 0; i < this.Selector.SelectedControls.Count; i++)
                {
                    UserControl curControl = (UserControl)this.Selector.SelectedControls[i];
                    if (curControl is AnimationControl)
                    {
                        AnimationControl curAnimationControl = (AnimationControl)curControl;
                        curAnimationControl.Move(curAnimationControl.SAnimation, delta, iFrameType);
                    }
                    else if (curControl is TimeLineRangeControl)
                    {
                        AnimationControl curAnimationControl = ((TimeLineRangeControl)curControl).ParentAnimationControl;
                        // A range that is the only one in its row moves the whole animation, as if
                        // the row itself were dragged.
                        if (curAnimationControl.timeLineRangeControls.Children.Count == 1)
                        {
                            curAnimationControl.Move(curAnimationControl.SAnimation, delta, iFrameType);
                        }
                        else
                        {
                            TimeLineRangeControl curTimeLineRangeControl = (TimeLineRangeControl)curControl;
                            curTimeLineRangeControl.Move(curTimeLineRangeControl.GetAnimation(), delta, iFrameType);
                        }
                    }
                    else if (curControl is KeyFrameControl)//key frame
                    {
                        KeyFrameControl curKeyFrameControl = (KeyFrameControl)curControl;
                        curKeyFrameControl.Move(curKeyFrameControl.GetAnimation(), delta, iFrameType);
                    }
                }

                // Redrawn on every drag step.
                timeRulerControl.Draw();
            }
        }

        /// <summary>
        /// Clamps a requested tick offset for one recorded animation state so key frames keep their
        /// order and never go below tick 0. The recorded keyFrameArray is the starting ticks, and
        /// the timeline's current key frames are the other list. It returns the request unchanged
        /// when the animation is null or either list is empty.
        /// </summary>
        public int CalAnimationDelta(AnimationStruct aniInfo, int delta, KeyFrameType iFrameType)
        {
            CLISAnimation animation = aniInfo.animation;
            if(animation == null)
            {
                return delta;
            }

            //判断时间轴上无关键帧直接返回
            ArrayList keyFrmaes = animation.GetTimeLine().GetKeyFrames();
            int keyFrmaesCount = keyFrmaes.Count;
            if(keyFrmaesCount <= 0)
            {
                return delta;
            }

            ArrayList keyFrameArray = aniInfo.keyFrameArray;
            if(keyFrameArray.Count <= 0)
            {
                return delta;
            }

            //为轨迹动画控制点时
            if (aniInfo.adjustType == AdjustObjType.Animation)
            {
                // Unless the last key frame is dragged, the first tick may not go below zero:
                // first tick 3 with delta -5 becomes -3.
                if (iFrameType != KeyFrameType.Last && (int)keyFrameArray[0] + delta < 0)
                {
                    delta = -(int)keyFrameArray[0];
                }

                // Dragging the first frame right or the last frame left shortens the span, which
                // is bounded by GetMaxDelta.
                if ((iFrameType == KeyFrameType.First && delta > 0) ||
                (iFrameType == KeyFrameType.Last && delta < 0))
                {
                    int maxDeltaTick = 0;

                    ArrayList initKeyFrameArray = new ArrayList();
                    ArrayList newkeyFrameArray = new ArrayList();  //时间条上所有的关键帧
                    // Only indices present in both lists are paired, so GetMaxDelta gets
                    // equal-length lists.
                    for (int i = 0; i < keyFrameArray.Count; i++)
                    {
                        if (i < keyFrmaesCount)
                        {
                            initKeyFrameArray.Add(keyFrameArray[i]);
                            newkeyFrameArray.Add(keyFrmaes[i]);
                        }
                    }
                    bool bBegin = true;
                    if (iFrameType == KeyFrameType.Last)
                    {
                        bBegin = false;
                    }

                    maxDeltaTick = this.GetMaxDelta(initKeyFrameArray, newkeyFrameArray, bBegin);

                    // GetMaxDelta returns a magnitude, so it takes the sign of the request before
                    // the two are compared.
                    if (delta < 0)
                    {
                        maxDeltaTick = -maxDeltaTick;
                    }
                    
                    // The smaller magnitude wins, so an allowed move is never enlarged.
                    if(Math.Abs(maxDeltaTick) < Math.Abs(delta))
                    {
                        delta = maxDeltaTick;
                    }                   
                }
                
            }
            //处理关键帧控制点以及TLRange控制点的情况
            else if (aniInfo.adjustType == AdjustObjType.KeyFrame)
            {
                // delta is narrowed in turn for each selected key frame, so later frames see the
                // already clamped value.
                for (int i = 0; i < aniInfo.keyFrameIndexArray.Count; i++)
                {
                    int fIndex = (int)aniInfo.keyFrameIndexArray[i];
                    if (fIndex < 0)
                    {
                        // A negative index stops processing and returns delta as clamped so far.
                        return delta;
                    }

                    if( fIndex < keyFrameArray.Count)
                    {
                        int fTick = (int)keyFrameArray[fIndex];
                        // Unless the last key frame is dragged, index 0 is clamped at tick 0.
                        if (iFrameType != KeyFrameType.Last && fIndex == 0 && fTick + delta < 0)
                        {
                            delta = -fTick;
                        }
                        else
                        {
                            int preFrame = -1;
                            int nextFrame = -1;
                            if (fIndex - 1 >= 0 && fIndex - 1 < keyFrmaesCount)
                            {
                                preFrame = (int)keyFrmaes[fIndex - 1];
                            }

                            if (fIndex + 1 >= 0 && fIndex + 1 < keyFrmaesCount)
                            {
                                nextFrame = (int)keyFrmaes[fIndex + 1];
                            }


                            // Keeps the frame strictly between its neighbours on the current
                            // timeline. Neighbours 10 and 20, tick 15: delta -7 becomes 10 - 15 +
                            // 1 = -4, landing on 11, and delta 6 becomes 20 - 15 - 1 = 4, landing
                            // on 19.
                            if (preFrame != -1 && fTick + delta <= preFrame)
                            {
                                delta = preFrame - fTick + 1;

                            }
                            else if (nextFrame != -1 && fTick + delta >= nextFrame)
                            {
                                delta = nextFrame - fTick - 1;
                            }

                        }                     

                    }
                }
            }
            else if (aniInfo.adjustType == AdjustObjType.TimeLineRange)
            {
                // Each selected range clamps delta in turn; a null range or one without key frame
                // indices returns delta as clamped so far.
                foreach (KeyValuePair<long, CLISTimelineRange> pair in aniInfo.tlRangeArray)
                {
                    CLISTimelineRange tlrange = pair.Value;
                    if (tlrange == null)
                    {
                        return delta;
                    }

                    //判断是否有控制点
                    ArrayList keyFrameIndexArray = tlrange.GetKeyFrameIndexArray();
                    if (keyFrameIndexArray.Count <= 0)
                    {
                        return delta;
                    }

                    // The range spans from its first to its last key frame index.
                    int beginFIndex = (int)keyFrameIndexArray[0];
                    int endFIndex = (int)keyFrameIndexArray[keyFrameIndexArray.Count - 1];

                    // Shortening a range from one end is bounded by GetMaxDelta over the range's
                    // own frames, as in the animation case.
                    if ((iFrameType == KeyFrameType.First && delta > 0) ||
                (iFrameType == KeyFrameType.Last && delta < 0))
                    {
                        bool bBegin = true;
                        if (iFrameType == KeyFrameType.Last)
                        {
                            bBegin = false;
                        }

                        int maxDeltaTick = 0;

                        ArrayList initKeyFrameArray = new ArrayList();
                        ArrayList newkeyFrameArray = new ArrayList();  //时间条上所有的关键帧
                        for (int i = beginFIndex; i <= endFIndex; i++)
                        {
                            if (i < keyFrameArray.Count && i < keyFrmaesCount)
                            {
                                initKeyFrameArray.Add(keyFrameArray[i]);
                                newkeyFrameArray.Add(keyFrmaes[i]);
                            }
                        }

                        maxDeltaTick = this.GetMaxDelta(initKeyFrameArray, newkeyFrameArray, bBegin);

                        if (delta < 0)
                        {
                            maxDeltaTick = -maxDeltaTick;
                        }

                        if (Math.Abs(maxDeltaTick) < Math.Abs(delta))
                        {
                            delta = maxDeltaTick;
                        }
                    }
                    else
                    {
                        //获取左右两侧是否有控制点
                        int preTick = -1;
                        int nextTick = -1;
                        if (beginFIndex > 0 && (beginFIndex - 1) < keyFrameArray.Count)
                        {
                            preTick = (int)keyFrameArray[beginFIndex - 1];
                        }

                        if (endFIndex >= 0 && (endFIndex + 1) < keyFrameArray.Count)
                        {
                            nextTick = (int)keyFrameArray[endFIndex + 1];
                        }


                        // Only one clamp applies in this chain. With range ticks 12 to 18,
                        // previous 10 and next 25, delta -4 becomes 10 - 12 + 1 = -1, and delta 8
                        // becomes 25 - 18 - 1 = 6.
                        if (beginFIndex == 0 && (int)keyFrameArray[0] + delta < 0)
                        {
                            delta = -(int)keyFrameArray[0];

                        }
                        else if (preTick != -1 && (int)keyFrameArray[beginFIndex] + delta <= preTick)
                        {
                            delta = preTick - (int)keyFrameArray[beginFIndex] + 1;
                        }
                        else if (nextTick != -1 && (int)keyFrameArray[endFIndex] + delta >= nextTick)
                        {
                            delta = nextTick - (int)keyFrameArray[endFIndex] - 1;
                        }
                    }                                    

                }
            }

            return delta;
        }

        /// <summary>
        /// Returns the largest offset magnitude, in ticks, for dragging the first frame (bBegin) or
        /// last frame inward. Both lists must be non-empty; lists of unequal length give 0. A span
        /// of exactly one tick also gives 0.
        /// </summary>
        public int GetMaxDelta(ArrayList initKeyFrameArray, ArrayList newKeyFrameArray, bool bBegin)
        {
            int maxDeltaTick = 0;

            int count = newKeyFrameArray.Count;
            if (initKeyFrameArray.Count != count)
            {
                return maxDeltaTick;
            }

            int initBeginTick = (int)initKeyFrameArray[0];
            int initEndTick = (int)initKeyFrameArray[count - 1];
            if (initBeginTick + 1 == initEndTick)
            {
                return 0;
            }

            if (!bBegin) //最后一个关键帧拖动时的处理
            {
                for (int i = 0; i < count - 1; i++)
                {
                    int deltaTick = 0;
                    int newRuleBeginTick = (int)initKeyFrameArray[i + 1];
                    int newRuleEndTick = (int)newKeyFrameArray[i];

                    int factor1 = (newRuleBeginTick - newRuleEndTick) * (initEndTick - initBeginTick);
                    int factor2 = (int)initKeyFrameArray[i + 1] - initBeginTick;
                    if (factor2 != 0)
                    {
                        deltaTick = factor1 / factor2;
                        if (factor1 % factor2 == 0)
                        {
                            deltaTick--;
                        }

                        // The first candidate seeds the minimum and later smaller ones replace it;
                        // a zero divisor skips that candidate.
                        if (i == 0)
                        {
                            maxDeltaTick = deltaTick;
                        }
                        if (maxDeltaTick > deltaTick)
                        {
                            maxDeltaTick = deltaTick;
                        }

                    }
                }
            }
            else    //第一个关键帧拖动时的处理
            {
                // Mirror case, scanning down: candidate (N[i] - I[i-1]) * span / (I[last] -
                // I[i-1]). For 0, 4, 10 this gives i=2: 60 / 6 = 10, then 9; i=1: 40 / 10 = 4,
                // then 3. The result is 3.
                for (int i = count - 1; i > 0; i--)
                {
                    int newRuleBeginTick = (int)newKeyFrameArray[i];
                    int newRuleEndTick = (int)initKeyFrameArray[i - 1];
                    int deltaTick = 0;

                    int factor1 = (newRuleBeginTick - newRuleEndTick) * (initEndTick - initBeginTick);
                    int factor2 = initEndTick - (int)initKeyFrameArray[i - 1];
                    if (factor2 != 0)
                    {
                        deltaTick = factor1 / factor2;
                        if (factor1 % factor2 == 0)
                        {
                            deltaTick--;
                        }

                        if (i == count - 1)
                        {
                            maxDeltaTick = deltaTick;
                        }
                        if (maxDeltaTick > deltaTick)
                        {
                            maxDeltaTick = deltaTick;
                        }

                    }
                }
            }

            return maxDeltaTick;
        }

        /// <summary>
        /// The ruler depends only on horizontal offset, while the cursor is repositioned on any
        /// scroll.
        /// </summary>
        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (Math.Abs(e.HorizontalChange) > 0)
            {
                this.timeRulerControl.Draw();
            }

            this.UpdateCurrentTick();
        }

        public void UpdateCurrentTick()
        {
            this.cursorControl.UpdateCurrentTick();
        }

        /// <summary>
        /// Scrolls so the row's first key frame sits at the left edge, but only when the first
        /// frame is left of the view or the last is past its right edge. Rows without key frames,
        /// or animations not found anywhere in the tree, leave the view unchanged.
        /// </summary>
        public void ScrollToAnimationFistTick(CLISAnimation animation)
        {
            if (animation == null)
            {
                return;
            }

            AnimationControl showControl = FindAnimationControl(animation, null);
            if (showControl == null)
            {
                return;
            }
            int keyFrameCount = showControl.keyFrameControls.Children.Count;
            if (keyFrameCount > 0)
            {
                double first = Canvas.GetLeft(showControl.keyFrameControls.Children[0]);
                double last = Canvas.GetLeft(showControl.keyFrameControls.Children[keyFrameCount - 1]);
                // Uses this control's ActualWidth as the visible width.
                if (this.scrollViewer.HorizontalOffset > first || this.scrollViewer.HorizontalOffset + this.ActualWidth < last)
                {
                    this.scrollViewer.ScrollToHorizontalOffset(first);
                }
            }
        }

        /// <summary>
        /// Mirrors the selected animation rows into the 3D view's selection; selected key frames
        /// and ranges contribute nothing. An empty selection returns before the view selection is
        /// cleared.
        /// </summary>
        public void HighlightObject(bool bDeselectAll)
        {
            if (this.ViewControl == null || this.ViewControl.AnimationAPI == null)
            {
                return;
            }
            int count = this.Selector.SelectedControls.Count;
            if (count <= 0)
            {
                return;
            }
            if (bDeselectAll)
            {
                this.ViewControl.Selector.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                UserControl curControl = (UserControl)this.Selector.SelectedControls[i];
                CLISAnimation animation = null;
                if (curControl is AnimationControl)
                {
                    animation = ((AnimationControl)curControl).SAnimation;
                }

                if (animation != null)
                {
                    HighlightObject(animation);
                }
            }
            // The view refreshes once after all shapes are added.
            this.ViewControl.Refresh();
        }

        /// <summary>
        /// Converts the animation's path to a display path and adds the matching model to the view
        /// selector. Only INS targets resolve to a shape; any other type, an empty converted path
        /// or a missing model leaves the selection unchanged.
        /// </summary>
        public void HighlightObject(CLISAnimation animation)
        {
            if (animation == null)
            {
                return;
            }

            string curPath = animation.GetPath();
            CLITargetObjectType iType = animation.GetTargetType();
            SShape curShape = null;

            bool bUseDLL = false;
            if (iType == CLITargetObjectType.INS)
            {
                bUseDLL = true;
            }

            // INS targets convert with bUseDLL set to true.
            curPath = this.ViewControl.AnimationAPI.ConvertSAPlcPathToDisPlcPath(curPath, bUseDLL);

            if (curPath == null || curPath == "")
            {
                return;
            }

            switch (iType)
            {
                case CLITargetObjectType.INS:
                    // The converted path is prefixed before the model is looked up by path.
                    curPath = "M3D|MAIN|" + curPath;
                    SModel curModel = this.ViewControl.GetModelByPath(curPath);
                    if (curModel != null)
                    {
                        curShape = curModel;
                    }
                    break;
                case CLITargetObjectType.TOOL:
                    break;
            }

            if (curShape == null)
            {
                return;
            }

            // The check avoids adding the same shape twice when several rows share a target.
            if (this.ViewControl.Selector.ShapeContain(curShape) == false)
            {
                this.ViewControl.Selector.AddShape(curShape);
            }

        }
    }
}
