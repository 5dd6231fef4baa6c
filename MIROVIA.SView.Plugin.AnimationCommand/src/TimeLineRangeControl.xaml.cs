/*
 * Draws one timeline range of an animation as a filled rectangle whose position and width come
 * from the range's first and last key frames, scaled by FrameWidth and Scale. Draw creates the
 * rectangle and UpdateRectangle only reshapes an existing one, so Draw must run first. A left
 * click registers this range, or its parent animation control, as the control under the mouse.
 * Move shifts the range through the timeline's Adjust call and then has the parent animation
 * control refresh its rectangles.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using AnimationDesignerCLI;
using System.Collections;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// TimeLineRangeControl.xaml 的交互逻辑
    /// </summary>
    public partial class TimeLineRangeControl : UserControl
    {
        /// <summary>
        /// The parent supplies the fill color, the behavior action control (with its scale and
        /// selector), and the container that holds the sibling ranges.
        /// </summary>
        private AnimationControl _ParentAnimationControl;
        public AnimationControl ParentAnimationControl
        {
            get { return _ParentAnimationControl; }
            set { _ParentAnimationControl = value; }
        }
        private CLISTimelineRange _STimelineRange;
        public CLISTimelineRange STimelineRange
        {
            get { return _STimelineRange; }
            set { _STimelineRange = value; }
        }

        public TimeLineRangeControl(CLISTimelineRange sTimelineRange, AnimationControl animationControl)
        {
            InitializeComponent();
            STimelineRange = sTimelineRange;
            _ParentAnimationControl = animationControl;
        }
        /// <summary>
        /// Returns null when there is no range or the range has no timeline.
        /// </summary>
        public CLISAnimation GetAnimation()
        {
            CLISAnimation sAnimation = null;
            if (STimelineRange != null && STimelineRange.GetCLISTimeline() != null)
            {
                sAnimation = STimelineRange.GetCLISTimeline().GetAnimation();
            }
            return sAnimation;
        }
        /// <summary>
        /// 按照录制区间的起始帧索引以及结尾帧索引,从容器中获取其相对应的关键帧,在画图区画出一条相应长度的矩形块
        /// </summary>
        public void Draw()
        {
            // Clearing first keeps repeated calls from stacking rectangles, and it leaves the
            // canvas empty when the method returns early.
            timeLineRangeRectangle.Children.Clear();
            if (STimelineRange == null)
            {
                return;
            }
            ArrayList tmpKeyframeIndexArray = STimelineRange.GetKeyFrameIndexArray();
            // A start index and an end index are both needed, so with fewer than two key frames
            // nothing is drawn.
            if (tmpKeyframeIndexArray.Count < 2)
            {
                return;
            }

            Rectangle tmpRectangle = new Rectangle();
            tmpRectangle.Height = BehaviorActionControl.AnimationHeight;
            CLISTimeline tmpTimeline = STimelineRange.GetCLISTimeline();
            // Width is (frame of the last index − frame of the first index) × FrameWidth × Scale.
            // For example, frames 10 and 30 with FrameWidth 8 and Scale 1 give 160 px.
            tmpRectangle.Width = (tmpTimeline.GetKeyFrameByIndex((int)tmpKeyframeIndexArray[tmpKeyframeIndexArray.Count - 1])
                            - tmpTimeline.GetKeyFrameByIndex((int)tmpKeyframeIndexArray[0])) * BehaviorActionControl.FrameWidth * ParentAnimationControl.BehaviorActionControl.Scale;
            SolidColorBrush tmpBrush = new SolidColorBrush(ParentAnimationControl.AnimationColor);
            // The range is drawn red when this range or its whole animation control is selected,
            // otherwise in the animation's color.
            if (GetBehaviorActionControl().Selector.SelectedControls.Contains(this) || GetBehaviorActionControl().Selector.SelectedControls.Contains(ParentAnimationControl))
            {
                tmpBrush.Color = Colors.Red;
            }
            tmpRectangle.Stroke = Brushes.Black;
            tmpRectangle.StrokeThickness = 1;
            tmpRectangle.Fill = tmpBrush;
            timeLineRangeRectangle.Children.Add(tmpRectangle);
            // The control itself, not the rectangle, is positioned, so the rectangle's left edge
            // sits at first frame × FrameWidth × Scale in the parent canvas.
            Canvas.SetLeft(this, tmpTimeline.GetKeyFrameByIndex((int)tmpKeyframeIndexArray[0]) * BehaviorActionControl.FrameWidth * ParentAnimationControl.BehaviorActionControl.Scale);
        }
        /// <summary>
        /// 刷新矩形位置和宽度信息
        /// </summary>
        public void UpdateRectangle()
        {
            if (STimelineRange == null)
            {
                return;
            }
            // No rectangle means Draw has not run yet, and this method does not create one.
            if (timeLineRangeRectangle.Children.Count <= 0)
            {
                return;
            }
            ArrayList tmpKeyframeIndexArray = STimelineRange.GetKeyFrameIndexArray();
            if (tmpKeyframeIndexArray.Count < 2)
            {
                return;
            }
            // Reuses the first child, which is the rectangle Draw added.
            Rectangle tmpRectangle = timeLineRangeRectangle.Children[0] as Rectangle;
            tmpRectangle.Height = BehaviorActionControl.AnimationHeight;
            CLISTimeline tmpTimeline = STimelineRange.GetCLISTimeline();
            tmpRectangle.Width = (tmpTimeline.GetKeyFrameByIndex((int)tmpKeyframeIndexArray[tmpKeyframeIndexArray.Count - 1])
                            - tmpTimeline.GetKeyFrameByIndex((int)tmpKeyframeIndexArray[0])) * BehaviorActionControl.FrameWidth * ParentAnimationControl.BehaviorActionControl.Scale;
            SolidColorBrush tmpBrush = new SolidColorBrush(ParentAnimationControl.AnimationColor);
            if (GetBehaviorActionControl().Selector.SelectedControls.Contains(this) || GetBehaviorActionControl().Selector.SelectedControls.Contains(ParentAnimationControl))
            {
                tmpBrush.Color = Colors.Red;
            }
            tmpRectangle.Stroke = Brushes.Black;
            tmpRectangle.StrokeThickness = 1;
            tmpRectangle.Fill = tmpBrush;
            Canvas.SetLeft(this, tmpTimeline.GetKeyFrameByIndex((int)tmpKeyframeIndexArray[0]) * BehaviorActionControl.FrameWidth * ParentAnimationControl.BehaviorActionControl.Scale);
        }
        public BehaviorActionControl GetBehaviorActionControl()
        {
            if (ParentAnimationControl != null)
            {
                return ParentAnimationControl.BehaviorActionControl;
            }
            return null;
        }
        /// <summary>
        /// A press is claimed only if no other control has claimed it. With more than one range,
        /// the range itself becomes the target. With a single range, the whole animation control
        /// does.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (GetBehaviorActionControl() != null)
            {
                if (GetBehaviorActionControl().UnderMouseControl == null)
                {
                    if (ParentAnimationControl.timeLineRangeControls.Children.Count > 1)
                    {
                        GetBehaviorActionControl().UnderMouseControl = this;
                    }
                    else
                    {
                        GetBehaviorActionControl().UnderMouseControl = ParentAnimationControl;
                    }
                }
            }
            
        }
        /// <summary>
        /// 移动时间区间
        /// </summary>
        /// <param name="animation"></param>
        /// <param name="nMoveTick"></param>
        /// <param name="keyFrameType"></param>
        public void Move(CLISAnimation animation, int nMoveTick, KeyFrameType keyFrameType)
        {
            // Nothing happens without a range and an animation, or when the animation reports
            // address 0.
            if (STimelineRange != null && animation != null)
            {
                long aniPtrAddress = animation.GetAniPtrAddress();
                if (aniPtrAddress != 0)
                {
                    // The selector's animation info is keyed by the animation's address and
                    // provides the key frames to adjust along with them.
                    AnimationStruct sAnimationStruct = ParentAnimationControl.BehaviorActionControl.Selector.AnimationInfo[aniPtrAddress];
                    //除去首帧移动的帧数
                    int nTick = ParentAnimationControl.BehaviorActionControl.CalAnimationDelta(sAnimationStruct, nMoveTick, keyFrameType);
                    //所有需要调整的关键帧数组
                    ArrayList tmpAdjustKeyFrames = sAnimationStruct.keyFrameArray;
                    CLISTimeline pTimeline = STimelineRange.GetCLISTimeline();
                    ArrayList tmpTimelineRangeArray = new ArrayList();
                    tmpTimelineRangeArray.Add(STimelineRange);
                    // Only this range is passed, wrapped in a one-element list, so sibling ranges
                    // of the same timeline are not shifted.
                    pTimeline.Adjust(keyFrameType, nTick, AdjustObjType.TimeLineRange, null, tmpAdjustKeyFrames, tmpTimelineRangeArray);
                    // The parent redraws its rectangles so that the new frame positions become
                    // visible.
                    ParentAnimationControl.UpdateRectangle(true);
                }
            }
        }
    }
}
