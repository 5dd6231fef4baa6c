/*
 * A WPF control that draws one key frame of a timeline as a small outlined rectangle and places it
 * on its parent canvas by the key frame's value. It keeps the timeline, the key frame's index in
 * that timeline and the owning AnimationControl. It reads selection, scale and mouse state through
 * the BehaviorActionControl reached via that owner. Draw creates the rectangle and UpdateRectangle
 * only restyles and repositions it, so Draw must run first. Move shifts key frames across an
 * animation tree and then refreshes the owner.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;
using AnimationDesignerCLI;
using MIROVIA.SView.ControlData;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public partial class KeyFrameControl : UserControl
    {
        private AnimationControl _ParentAnimationControl = null;    // the parent or owner of KeyFrameControl;
        private CLISTimeline _STimeline = null;                     // the timeline related with this KeyFrameControl;
        /// <summary>
        /// A negative index means no key frame, and both drawing methods then do nothing.
        /// </summary>
        private int _Index = -1;                                    // the key frame index within the timeline;

        public AnimationControl ParentAnimationControl
        {
            set
            {
                this._ParentAnimationControl = value;
            }

            get
            {
                return this._ParentAnimationControl;
            }
        }

        public CLISTimeline STimeline
        {
            set
            {
                this._STimeline = value;
            }

            get
            {
                return this._STimeline;
            }
        }

        public int Index
        {
            set
            {
                this._Index = value;
            }

            get
            {
                return this._Index;
            }
        }

        /// <summary>
        /// Nothing is drawn here; until Draw is called the control has no rectangle child.
        /// </summary>
        public KeyFrameControl(CLISTimeline sTimeline, int iIndex, AnimationControl animationControl)
        {
            InitializeComponent();

            this._STimeline = sTimeline;
            this._Index = iIndex;
            this._ParentAnimationControl = animationControl;
        }

        /// <summary>
        /// Returns null when no timeline is set.
        /// </summary>
        public CLISAnimation GetAnimation()
        {
            CLISAnimation sAnimation = null;
            if (_STimeline != null)
            {
                sAnimation = _STimeline.GetAnimation();
            }

            return sAnimation;
        }

        /// <summary>
        /// Clearing first leaves exactly one rectangle after repeated draws, which UpdateRectangle
        /// relies on when it reads child 0.
        /// </summary>
        public void Draw()
        {
            this.keyFrameRectangle.Children.Clear();
            DrawRectangle();
        }

        private void DrawRectangle()
        {
            if (_STimeline == null || _Index < 0)
            {
                return;
            }

            System.Windows.Shapes.Rectangle keyFrameRect = new System.Windows.Shapes.Rectangle();
            keyFrameRect.Height = BehaviorActionControl.AnimationHeight;
            keyFrameRect.Width = 8;
            SolidColorBrush brush = new SolidColorBrush(Colors.Pink);
            // A key frame in the selector's selected controls is filled red, otherwise pink, so a
            // selection change shows after the next Draw or UpdateRectangle.
            if (GetBehaviorActionControl().Selector.SelectedControls.Contains(this))
            {
                brush.Color = Colors.Red;
            }
            keyFrameRect.Stroke = Brushes.Black;
            keyFrameRect.StrokeThickness = 1;
            keyFrameRect.Fill = brush;
            this.keyFrameRectangle.Children.Add(keyFrameRect);

            if (_STimeline == null)
            {
                return;
            }

            int iKeyFrameValue = _STimeline.GetKeyFrameByIndex(_Index);
            // The left offset is the key frame value times the frame width times the zoom scale;
            // for example value 10, FrameWidth 5 and Scale 2 give a left of 100.
            Canvas.SetLeft(this, iKeyFrameValue * BehaviorActionControl.FrameWidth * ParentAnimationControl.BehaviorActionControl.Scale);
        }

        /// <summary>
        /// Updates the existing rectangle in place instead of rebuilding it; it returns early until
        /// Draw has added a child, and it assumes that child is a Rectangle.
        /// </summary>
        public void UpdateRectangle()
        {
            if (_STimeline == null || _Index < 0)
            {
                return;
            }

            if (keyFrameRectangle.Children.Count <= 0)
            {
                return;
            }

            System.Windows.Shapes.Rectangle keyFrameRect = (System.Windows.Shapes.Rectangle)keyFrameRectangle.Children[0];
            keyFrameRect.Height = BehaviorActionControl.AnimationHeight;
            keyFrameRect.Width = 8;
            SolidColorBrush brush = new SolidColorBrush(Colors.Pink);
            if (GetBehaviorActionControl().Selector.SelectedControls.Contains(this))
            {
                brush.Color = Colors.Red;
            }
            keyFrameRect.Stroke = Brushes.Black;
            keyFrameRect.StrokeThickness = 1;
            keyFrameRect.Fill = brush;

            if (_STimeline == null)
            {
                return;
            }

            int iKeyFrameValue = _STimeline.GetKeyFrameByIndex(_Index);
            Canvas.SetLeft(this, iKeyFrameValue * BehaviorActionControl.FrameWidth * ParentAnimationControl.BehaviorActionControl.Scale);
        }

        /// <summary>
        /// Returns null when the control has no owner.
        /// </summary>
        public BehaviorActionControl GetBehaviorActionControl()
        {
            if (ParentAnimationControl != null)
            {
                return ParentAnimationControl.BehaviorActionControl;
            }

            return null;
        }

        /// <summary>
        /// Claims the under-mouse slot only when it is empty, so the first control pressed keeps
        /// it.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (GetBehaviorActionControl() != null && GetBehaviorActionControl().UnderMouseControl == null)
            {
                GetBehaviorActionControl().UnderMouseControl = this;
            }
        }

        /// <summary>
        /// Walks the animation tree, and only animations without children have their timeline
        /// adjusted. Groups recurse into each child. Because the owner refresh runs at the end of
        /// every call, a group with three leaves refreshes four times.
        /// </summary>
        public void Move(CLISAnimation animation, int nMoveTick, KeyFrameType keyFrameType)
        {
            if (animation == null)
            {
                return;
            }

            ArrayList children = animation.GetChildren();
            if (children == null || children.Count <= 0)
            {
                // The leaf must already have an entry in the selector's AnimationInfo, looked up
                // by its pointer address, which supplies the key frame indices and values passed
                // to Adjust.
                long aniPtrAddress = animation.GetAniPtrAddress();
                AnimationStruct animationStruct = ParentAnimationControl.BehaviorActionControl.Selector.AnimationInfo[aniPtrAddress];

                // change the left-right margin to the tick;
                int iDelta = ParentAnimationControl.BehaviorActionControl.CalAnimationDelta(animationStruct, nMoveTick, keyFrameType);
                
                // adjust timeline by the moved tick;
                animation.GetTimeLine().Adjust(keyFrameType, iDelta, AdjustObjType.KeyFrame, animationStruct.keyFrameIndexArray, animationStruct.keyFrameArray, null);
            }
            else 
            {
                // iterate child animations;
                for (int x = 0; x < children.Count; x++)
                {
                    // A child that is not a CLISAnimation becomes null here and is skipped by the
                    // null check at the top.
                    Move(children[x] as CLISAnimation, nMoveTick, keyFrameType);
                }
            }

            // update the animation control;
            ParentAnimationControl.UpdateRectangle(true);
        }
    }
}
