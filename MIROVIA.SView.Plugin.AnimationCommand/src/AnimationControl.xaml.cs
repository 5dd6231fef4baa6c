/*
 * Draws one animation as a row on a timeline: a span rectangle, its timeline ranges, its key
 * frames and, when expanded, a nested AnimationControl for each child animation. Draw rebuilds
 * these child elements from the CLISAnimation data. UpdateRectangle only re-sizes and re-positions
 * the elements Draw created, so Draw must run first. Horizontal positions are tick × FrameWidth ×
 * Scale, and the BehaviorActionControl passed in at construction supplies these values. Parent
 * links between nested controls let changes spread up the tree, and they let Move shift the key
 * frames of a group by shifting each of its leaf animations.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public partial class AnimationControl : UserControl
    {
        /// <summary>
        /// Shared owner of the whole timeline. It supplies the row height, scale, frame width, the
        /// animation info lookup and the under-mouse state.
        /// </summary>
        BehaviorActionControl _BehaviorActionControl;
        /// <summary>
        /// Null for a top-level row. Draw sets it on nested rows so that updates can travel upward.
        /// </summary>
        AnimationControl _ParentAnimationControl;
        public BehaviorActionControl BehaviorActionControl
        {
            get { return _BehaviorActionControl; }
            set { _BehaviorActionControl = value; }
        }
        /// <summary>
        /// Starts as red, but Draw replaces it on every call according to the animation's kind.
        /// </summary>
        Color _AnimationColor = Colors.Red;
        public Color AnimationColor
        {
            get { return _AnimationColor; }
            set { _AnimationColor = value; }
        }
        public AnimationControl ParentAnimationControl
        {
            get { return _ParentAnimationControl; }
            set { _ParentAnimationControl = value; }
        }
        CLISAnimation _SAnimation;
        public CLISAnimation SAnimation
        {
            get { return _SAnimation; }
            set { _SAnimation = value; }
        }

        public AnimationControl(CLISAnimation sAnimation, BehaviorActionControl behaviorActionControl, AnimationControl parentAnimationControl)
        {
            this.InitializeComponent();
            SAnimation = sAnimation;
            // Gives the canvas the same row height that Draw and UpdateRectangle later give the
            // span rectangle.
            animationCanvas.Height = BehaviorActionControl.AnimationHeight;
            _ParentAnimationControl = parentAnimationControl;
            this._BehaviorActionControl = behaviorActionControl;
        }
          
        public void Draw()
        {
            // Clears every container before anything else, so repeated calls rebuild the row
            // instead of stacking duplicates. A null animation therefore leaves an empty row.
            this.timeLineRangeControls.Children.Clear();
            this.keyFrameControls.Children.Clear();
            this.animationRectangleCanvas.Children.Clear();
            this.childrenAnimationStackPanel.Children.Clear();
            if (SAnimation == null)
            {
                return;
            }
            // draw animation rectangle.
            Rectangle newRect = new Rectangle();
            // Alpha 0x00 makes this fill fully transparent. With the zero stroke below, the
            // rectangle is not visible, but because the brush is not null WPF still hit-tests it.
            SolidColorBrush semiTransparentBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0xff, 0x00, 0x00)); 
            // The target-type checks come before the IsPosition, IsVisible and IsColor checks. So
            // a camera animation that is also a position animation still gets the camera colour.
            // The last branch catches every other kind.
            if (SAnimation.GetTargetType() == CLITargetObjectType.CAM)
            {
                _AnimationColor = Color.FromRgb(255, 255, 128);
            }
            else if (SAnimation.GetTargetType() == CLITargetObjectType.CLIP)
            {
                _AnimationColor = Color.FromRgb(50, 180, 180);
            }
            else if (SAnimation.GetTargetType() == CLITargetObjectType.IMAGE)
            {
                _AnimationColor = Color.FromRgb(240, 150, 0);
            }
            else if (SAnimation.GetTargetType() == CLITargetObjectType.SOUND)
            {
                _AnimationColor = Color.FromRgb(0, 128, 255);
            }
            else if (SAnimation.IsPosition())
            {
                _AnimationColor = Color.FromRgb(237, 117, 175);
            }
            else if (SAnimation.IsVisible())
            {
                _AnimationColor = Color.FromRgb(128, 255, 128);
            }
            else if (SAnimation.IsColor())
            {
                _AnimationColor = Color.FromRgb(255, 150, 70);
            }
            else
            {
                _AnimationColor = Color.FromRgb(128, 128, 255);
            }
            newRect.Stroke = Brushes.Black;
            newRect.StrokeThickness = 0.0f;
            newRect.Fill = semiTransparentBrush;
            this.animationRectangleCanvas.Children.Add(newRect);
            newRect.Height = BehaviorActionControl.AnimationHeight;
            // The whole control is sized from the last tick of all animations, not just this one.
            // For example, a last tick of 100 at Scale 1 gives (100 + 500) × 8 = 4800.
            Width = (BehaviorActionControl.SBehaviorAction.GetAllAniLastTick() + 500f) * 8f * BehaviorActionControl.Scale;
            newRect.Width = (SAnimation.GetLastTick() - SAnimation.GetFirstTick()) * BehaviorActionControl.FrameWidth * BehaviorActionControl.Scale;
            Canvas.SetLeft(newRect, (SAnimation.GetFirstTick()) * BehaviorActionControl.FrameWidth * BehaviorActionControl.Scale);
            // draw timeline.
            CLISTimeline timeline = SAnimation.GetTimeLine();
            // Without a timeline, the span rectangle stays, but no ranges, key frames or children
            // are drawn.
            if (timeline == null)
            {
                return;
            }
            System.Collections.ArrayList rangeArray = timeline.GetTimelineRange();
            for (int i = 0; i < rangeArray.Count; ++i)
            {
                TimeLineRangeControl timeLineRangeControl = new TimeLineRangeControl((CLISTimelineRange)rangeArray[i], this);
                timeLineRangeControls.Children.Add(timeLineRangeControl);             
                timeLineRangeControl.Draw();
            }
            System.Collections.ArrayList keyframeArray = timeline.GetKeyFrames();
            for (int i = 0; i < keyframeArray.Count; ++i)
            {
                // Each key-frame control gets the timeline and an index rather than a frame
                // object, so the index must match the position in GetKeyFrames.
                KeyFrameControl keyFrameControl = new KeyFrameControl(timeline, i, this);
                keyFrameControls.Children.Add(keyFrameControl);
                keyFrameControl.Draw();
            }
            // draw children.
            if (SAnimation != null && SAnimation.IsExpanded())
            {
                System.Collections.ArrayList childrenAnimationArray = SAnimation.GetChildren();
                if (childrenAnimationArray != null)
                {
                    for (int i = 0; i < childrenAnimationArray.Count; ++i)
                    {
                        // Children share the same BehaviorActionControl and get this control as
                        // their parent. Each one draws its own subtree recursively.
                        AnimationControl childrenAnimationControl = new AnimationControl((CLISAnimation)childrenAnimationArray[i], this.BehaviorActionControl, this);
                        childrenAnimationStackPanel.Children.Add(childrenAnimationControl);
                        childrenAnimationControl.Draw();
                    }
                }
            }
        }
        public void UpdateRectangle(bool bWithParent = true)
        {
            if (SAnimation == null)
            {
                return;
            }
            // Returns if Draw has not yet created the rectangle. Otherwise the code relies on Draw
            // having added the rectangle as the first child of this canvas.
            if (animationRectangleCanvas.Children.Count <= 0)
            {
                return;
            }
            Rectangle newRect = (Rectangle)(animationRectangleCanvas.Children[0]);
            SolidColorBrush semiTransparentBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0xff, 0x00, 0x00));
            newRect.Stroke = Brushes.Black;
            newRect.StrokeThickness = 0.0f;
            newRect.Fill = semiTransparentBrush;
            newRect.Height = BehaviorActionControl.AnimationHeight;
            // Uses the same formulas as Draw, so the positions stay consistent after the scale or
            // the ticks change.
            Width = (BehaviorActionControl.SBehaviorAction.GetAllAniLastTick() + 500f) * 8f * BehaviorActionControl.Scale;
            newRect.Width = (SAnimation.GetLastTick() - SAnimation.GetFirstTick()) * BehaviorActionControl.FrameWidth * BehaviorActionControl.Scale;
            Canvas.SetLeft(newRect, (SAnimation.GetFirstTick()) * BehaviorActionControl.FrameWidth * BehaviorActionControl.Scale);
            for (int i = 0; i < timeLineRangeControls.Children.Count; ++i)
            {
                ((TimeLineRangeControl)timeLineRangeControls.Children[i]).UpdateRectangle();
            }
            for (int i = 0; i < keyFrameControls.Children.Count; ++i)
            {
                ((KeyFrameControl)keyFrameControls.Children[i]).UpdateRectangle();
            }
            // Children are updated with false. Otherwise each child would call this control's
            // UpdateRectangle again, which would update the child again, without end.
            for (int i = 0; i < childrenAnimationStackPanel.Children.Count; ++i)
            {
                ((AnimationControl)childrenAnimationStackPanel.Children[i]).UpdateRectangle(false);
            }
            // Passes the update up the chain with the default true, so every ancestor's span grows
            // or shrinks to fit. Each ancestor then updates its whole subtree again, this row
            // included.
            if (ParentAnimationControl != null && bWithParent == true)
            {
                ParentAnimationControl.UpdateRectangle();
            }
        }
        /// <summary>
        /// Returns true when this control is any ancestor of the argument, not only its direct
        /// parent. For a chain A → B → C, A.IsChild(C) is true. It returns false for null and for
        /// the control itself.
        /// </summary>
        public bool IsChild(AnimationControl animationControl)
        {
            bool bIsChild = false;
            if (animationControl == null)
            {
                return bIsChild;
            }
            for (AnimationControl control = animationControl; control.ParentAnimationControl != null; control = control.ParentAnimationControl)
            {				
                if (control.ParentAnimationControl == this)
                {
                    bIsChild = true;
                    break;
                }
            }
            return bIsChild;
        }
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // Mouse-down bubbles from the innermost element outward. The deepest AnimationControl
            // under the pointer sets UnderMouseControl first, and outer rows leave it unchanged.
            if (BehaviorActionControl != null && BehaviorActionControl.UnderMouseControl == null)
            {
                BehaviorActionControl.UnderMouseControl = this;
            }
        }
        
        /// <summary>
        /// The guard checks this control's animation, but the work runs on the animation argument,
        /// which can be a child.
        /// </summary>
        public void Move(CLISAnimation animation, int nMoveTick, KeyFrameType keyFrameType)
        {
            if (SAnimation == null)
            {
                return;
            }
            CLISTimeline cTimeline = animation.GetTimeLine();
            System.Collections.ArrayList childrenAnimationArray = animation.GetChildren();
            // Only leaf animations are adjusted. CalAnimationDelta reduces the requested nMoveTick
            // to an allowed amount for that animation's stored key frames. Groups just pass the
            // move on to each child.
            if (childrenAnimationArray == null || childrenAnimationArray.Count <= 0)
            {
                long hAnimation = animation.GetAniPtrAddress();
                AnimationStruct animationInfo = this.BehaviorActionControl.Selector.AnimationInfo[hAnimation];
                int nAllowedMoveTick = this.BehaviorActionControl.CalAnimationDelta(animationInfo, nMoveTick, keyFrameType);
                cTimeline.Adjust(keyFrameType, nAllowedMoveTick, AdjustObjType.Animation, null, animationInfo.keyFrameArray, null);
            }
            else
            {
                for (int i = 0; i < childrenAnimationArray.Count; ++i)
                {
                    Move(childrenAnimationArray[i] as CLISAnimation, nMoveTick, keyFrameType);
                }
            }
            // Runs once per recursive call, so moving a group refreshes the layout after each leaf
            // and again at each group level.
            UpdateRectangle();
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender is the control whose handler fired. Its own animation is highlighted,
            // through its own BehaviorActionControl.
            if (sender is AnimationControl)
            {
                AnimationControl animationControl = sender as AnimationControl;
                if (animationControl == null || animationControl.BehaviorActionControl == null)
                {
                    return;
                }
                CLISAnimation animation = animationControl.SAnimation;
                animationControl.BehaviorActionControl.HighlightObject(animation);
            }
        }
    }
}
