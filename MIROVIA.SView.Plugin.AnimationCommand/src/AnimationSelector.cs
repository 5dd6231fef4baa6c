/*
 * Tracks which animation, timeline-range or keyframe controls are selected in a
 * BehaviorActionControl, and keeps one record per animation in AnimationInfo, keyed by the
 * animation's pointer address. Select checks a control against the current selection, adds it, has
 * the owner redraw it and records its animation state; selecting a control that is already
 * selected deselects it instead. Deselect and DeselectAll undo this. A successful Select, every
 * Deselect, and a DeselectAll that removed anything all raise AnimationSelectedEvent. Each record
 * notes what kind of object was picked, which ranges or keyframe indices were chosen, and the
 * keyframe list fetched when it was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using AnimationDesignerCLI;
using System.Collections;

using MIROVIA.SView.Plugin.AnimationCommand;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Selection record for one animation. adjustType says whether the whole animation, some
    /// timeline ranges or some keyframes were picked. tlRangeArray holds ranges keyed by their
    /// pointer address, so each range is stored once. keyFrameIndexArray holds the picked indices,
    /// and keyFrameArray holds the keyframe list fetched when the record was written.
    /// </summary>
    public class AnimationStruct
    {
        public CLISAnimation animation;
        public AdjustObjType adjustType = AdjustObjType.Animation;

        public Dictionary<long, CLISTimelineRange> tlRangeArray = new Dictionary<long, CLISTimelineRange>();
        public ArrayList keyFrameIndexArray = new ArrayList();

        public ArrayList keyFrameArray = new ArrayList();

    }

    public class AnimationSelector
    {
        public event AnimationSelectedEventHandler AnimationSelectedEvent;

        private ArrayList _SelectedControls = new ArrayList();
        public ArrayList SelectedControls
        {
            get { return _SelectedControls; }
            set { _SelectedControls = value; }
        }

        /// <summary>
        /// Because of the key, each animation has at most one record; child animations get records
        /// of their own.
        /// </summary>
        private Dictionary<long, AnimationStruct> _animationInfo = new Dictionary<long, AnimationStruct>();
        public Dictionary<long, AnimationStruct> AnimationInfo
        {
            get { return _animationInfo; }
            set { _animationInfo = value; }
        }

        private BehaviorActionControl _BehaviorActionControl;
        public AnimationSelector(BehaviorActionControl behaviorActionControl)
        {
            _BehaviorActionControl = behaviorActionControl;
        }

        /// <summary>
        /// Returns 0 when the control was added or toggled off. Returns -1 when its type differs
        /// from the first selected control, and -2 when its animation is a parent or child of an
        /// already selected one (checked both ways). Returns -3 when a keyframe of an animation
        /// with children is picked while something else is selected. A negative result changes
        /// nothing and raises no event.
        /// </summary>
        public int Select(UserControl control)
        {
            if (SelectedControls.Count > 0)
            {
                if (SelectedControls[0].GetType() != control.GetType())
                {
                    return -1;       //不能同时选择不同类型的动画或时间轴或关键帧
                }
            }

            if (!SelectedControls.Contains(control))
            {
                if (control is AnimationControl)
                {
                    for (int i = 0; i < SelectedControls.Count; i++ )
                    {
                        UserControl selectedControl = (UserControl)SelectedControls[i];
                        if (selectedControl is AnimationControl)
                        {
                            if (((AnimationControl)(selectedControl)).IsChild((((AnimationControl)(control))))
                                || (((AnimationControl)(control)).IsChild((((AnimationControl)(selectedControl))))))
                            {
                                return -2;       //同时选择的两个动画不能是父子关系           
                            }
                        }
                    }
                }
                else if (control is TimeLineRangeControl)
                {
                    AnimationControl aniControl = ((TimeLineRangeControl)(control)).ParentAnimationControl;
                    for (int i = 0; i < SelectedControls.Count; i++)
                    {
                        UserControl selectedControl = (UserControl)SelectedControls[i];
                        if (selectedControl is TimeLineRangeControl)
                        {
                            AnimationControl parentControl = ((TimeLineRangeControl)(selectedControl)).ParentAnimationControl;
                            if (parentControl.IsChild(aniControl) || aniControl.IsChild(parentControl))
                            {
                                return -2;       //两个选择的两个动画不能是父子关系
                            }
                        }
                    }
                }
                else if (control is KeyFrameControl)
                {
                    for (int i = 0; i < SelectedControls.Count; i++)
                    {
                        UserControl selectedControl = (UserControl)SelectedControls[i];
                        if (selectedControl is KeyFrameControl)
                        {
                            if (((KeyFrameControl)(selectedControl)).ParentAnimationControl.IsChild(((KeyFrameControl)(control)).ParentAnimationControl)
                                || ((KeyFrameControl)(control)).ParentAnimationControl.IsChild(((KeyFrameControl)(selectedControl)).ParentAnimationControl))
                            {
                                return -2;       //两个选择的两个动画不能是父子关系
                            }
                        }
                    }
                    // A keyframe of an animation that has children cannot be picked on its own. If
                    // nothing else is selected, the parent AnimationControl is selected in its
                    // place. The selection then holds an AnimationControl, so later keyframe picks
                    // fail the type check with -1.
                    KeyFrameControl kfControl = (KeyFrameControl)control;
                    AnimationControl aniControl = kfControl.ParentAnimationControl;
                    if (aniControl.SAnimation.GetChildren() != null && aniControl.SAnimation.GetChildren().Count > 0)
                    {//动画有子节点，不能选中子节点
                        if (SelectedControls.Count > 0)
                        {
                            return -3;
                        }
                        else
                        {
                            control = aniControl;
                        }
                    }
                }
                SelectedControls.Add(control);
                if(null!=_BehaviorActionControl)
                    _BehaviorActionControl.RedrawSelected(control);
                // Holding Ctrl while selecting also asks the owner to highlight the object.
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    _BehaviorActionControl.HighlightObject(true);
                }

                // When a parent replaced a keyframe above, the whole parent animation is recorded.
                RecordAnimationState(control);
            }
            else
            {
                // On this toggle path Deselect raises the event itself, so the event fires twice.
                Deselect(control);
            }
            FireAnimationSelectedEvent();

            return 0;
        }

        /// <summary>
        /// A control that is not selected is ignored, but the event is still raised. The result is
        /// 0 in every case.
        /// </summary>
        public int Deselect(UserControl control)
        {
            if (SelectedControls.Contains(control))
            {
                SelectedControls.Remove(control);
                if (null != _BehaviorActionControl)
                    _BehaviorActionControl.RedrawSelected(control);
                RemoveAnimationState(control);
            }
            FireAnimationSelectedEvent();
            return 0;
        }

        /// <summary>
        /// Here -1 means a null animation or owner and -2 means no control was found. The forwarded
        /// Select result reuses -1 and -2 with other meanings.
        /// </summary>
        public int Select(CLISAnimation animation)
        {
            if (null == animation || null == _BehaviorActionControl)
            {
                return -1;
            }
            AnimationControl aniControl = _BehaviorActionControl.FindAnimationControl(animation, null);
            if (null == aniControl)
            {
                return -2;
            }
            return Select(aniControl);
        }

        public int Deselect(CLISAnimation animation)
        {
            if (null == animation || null == _BehaviorActionControl)
            {
                return -1;
            }
            AnimationControl aniControl = _BehaviorActionControl.FindAnimationControl(animation, null);
            if (null == aniControl)
            {
                return -2;
            }
            return Deselect(aniControl);
        }

        /// <summary>
        /// Controls are removed from the front one at a time so each gets redrawn. AnimationInfo is
        /// then cleared as a whole rather than control by control, and the event fires only if
        /// something was removed.
        /// </summary>
        public void DeselectAll()
        {
            bool bChanged = false;
            while (SelectedControls.Count > 0)
            {
                UserControl control = (UserControl)SelectedControls[0];
                SelectedControls.Remove(control);
                if (null != _BehaviorActionControl)
                    _BehaviorActionControl.RedrawSelected(control);
                bChanged = true;
            }

            if (bChanged)
            {
                AnimationInfo.Clear();
                FireAnimationSelectedEvent();
            }
        }

        public void FireAnimationSelectedEvent()
        {
            if (null != AnimationSelectedEvent)
            {
                AnimationSelectedEvent(this, new AnimationSelectedEventArgs());
            }
        }

        /// <summary>
        /// 记录动画状态
        /// </summary>
        public void RecordAnimationState(UserControl control)
        {
            // isNew says aniStruct is a fresh record that must be added at the end. A reused
            // record is already in the dictionary and is edited in place.
            bool isNew = false;
            AnimationStruct aniStruct = new AnimationStruct();
            CLISAnimation animation = null;

            if (control is AnimationControl)
            {
                animation = ((AnimationControl)control).SAnimation;

                if (null == animation)
                    return;

                // The overload replaces the records of this animation and its descendants. isNew
                // stays false, so the code below adds nothing more.
                RecordAnimationState(animation);
            }
            else if (control is TimeLineRangeControl)
            {
                TimeLineRangeControl tlRangeControl = (TimeLineRangeControl)control;

                animation = tlRangeControl.ParentAnimationControl.SAnimation;
                if (null == animation)
                    return;

                if (_animationInfo.ContainsKey(animation.GetAniPtrAddress()))
                    aniStruct = _animationInfo[animation.GetAniPtrAddress()];
                else
                    isNew = true;

                CLISTimelineRange tlRange = tlRangeControl.STimelineRange;
                // A range control without a range returns before anything is stored, even a new
                // record.
                if (null == tlRange)
                    return;

                long tlPtrAddress = tlRange.GetTLRangePtrAddress();
                // An existing record's type is overwritten, so a record for the whole animation
                // becomes a range record.
                aniStruct.adjustType = AdjustObjType.TimeLineRange;
                if (false == aniStruct.tlRangeArray.ContainsKey(tlPtrAddress))
                    aniStruct.tlRangeArray.Add(tlPtrAddress, tlRange);
            }
            else if (control is KeyFrameControl)
            {
                KeyFrameControl keyControl = (KeyFrameControl)control;

                animation = keyControl.ParentAnimationControl.SAnimation;
                if (null == animation)
                    return;

                if (_animationInfo.ContainsKey(animation.GetAniPtrAddress()))
                    aniStruct = _animationInfo[animation.GetAniPtrAddress()];
                else
                    isNew = true;

                aniStruct.adjustType = AdjustObjType.KeyFrame;
                aniStruct.keyFrameIndexArray.Add(keyControl.Index);
                // A keyframe pick on an animation may also record its child animations.
                RecordChildAniState(animation, keyControl.Index);
            }

            if (null == animation)
                return;

            // The animation and keyframe list are written on every call, including for reused
            // records.
            aniStruct.animation = animation;
            aniStruct.keyFrameArray = animation.GetTimeLine().GetKeyFrames();

            if (true == isNew)
                _animationInfo.Add(animation.GetAniPtrAddress(), aniStruct);
        }

        /// <summary>
        /// Passes a keyframe pick down to descendants, but only while the current animation has at
        /// most two keyframes. Each child gets a new KeyFrame record listing indices 0 to nCount-1,
        /// where nCount is nIndex, or the child's keyframe count minus one when nIndex is 0.
        /// Example: nIndex 1 records [0]; nIndex 0 on a child with 4 keyframes records [0, 1, 2].
        /// </summary>
        public void RecordChildAniState(CLISAnimation animation, int nIndex)
        {
            ArrayList keyFrameArray = animation.GetTimeLine().GetKeyFrames();
            if (null == keyFrameArray || keyFrameArray.Count > 2)
                return;

            ArrayList childrenAni = animation.GetChildren();
            if (null == childrenAni)
                return;

            for (int i = 0; i < childrenAni.Count; i++)
            {
                CLISAnimation sAnimation = childrenAni[i] as CLISAnimation;
                if (null != sAnimation)
                {
                    CLISTimeline sTimeline = sAnimation.GetTimeLine();
                    if (null != sTimeline)
                    {
                        ArrayList keyframeArray = sTimeline.GetKeyFrames();
                        if (null != keyframeArray)
                        {
                            AnimationStruct aniStruct = new AnimationStruct();
                            aniStruct.adjustType = AdjustObjType.KeyFrame;
                            aniStruct.animation = sAnimation;
                            aniStruct.keyFrameArray = keyframeArray;

                            int nCount = nIndex;
                            if (0 == nIndex)
                                nCount = keyframeArray.Count - 1;

                            for (int j = 0; j < nCount; j++)
                            {
                                aniStruct.keyFrameIndexArray.Add(j);
                            }

                            // Dictionary.Add throws ArgumentException if this child already has a
                            // record. The recursive call then checks the child's own keyframe
                            // count before going deeper.
                            _animationInfo.Add(sAnimation.GetAniPtrAddress(), aniStruct);
                            RecordChildAniState(sAnimation, nIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 记录动画状态
        /// </summary>
        public void RecordAnimationState(CLISAnimation animation)
        {
            if (null == animation)
                return;

            AnimationStruct aniStruct = new AnimationStruct();
            aniStruct.adjustType = AdjustObjType.Animation;
            // Any earlier record for this animation, including its picked ranges or indices, is
            // replaced by a fresh whole-animation record.
            if (_animationInfo.ContainsKey(animation.GetAniPtrAddress()))
                _animationInfo.Remove(animation.GetAniPtrAddress());

            aniStruct.animation = animation;
            aniStruct.keyFrameArray = animation.GetTimeLine().GetKeyFrames();
            _animationInfo.Add(animation.GetAniPtrAddress(), aniStruct);

            // Every descendant is recorded the same way, which replaces its record too.
            ArrayList childrenAni = animation.GetChildren();
            if (null == childrenAni)
                return;

            for (int i = 0; i < childrenAni.Count; i++)
            {
                CLISAnimation sAnimation = childrenAni[i] as CLISAnimation;
                if (null != sAnimation)
                    RecordAnimationState(sAnimation);
            }
        }

        /// <summary>
        /// 移除动画状态（如果是控件自己被移除）
        /// </summary>
        public void RemoveAnimationState(UserControl control)
        {
            AnimationControl aniControl = null;
            bool IsSelf = false;
            if (control is AnimationControl)
            {
                aniControl = (AnimationControl)control;
                IsSelf = true;
            }
            else if (control is TimeLineRangeControl)
            {
                aniControl = ((TimeLineRangeControl)control).ParentAnimationControl;
            }
            else if (control is KeyFrameControl)
            {
                aniControl = ((KeyFrameControl)control).ParentAnimationControl;
            }

            if (null == aniControl)
                return;

            // An AnimationControl always drops its record. For a range or keyframe control, the
            // record is kept while another selected control of the same kind still belongs to the
            // same animation. It is kept whole, including the range or index just deselected.
            if (false == IsSelf)
            {
                for (int i = 0; i < SelectedControls.Count; i++)
                {
                    UserControl userControl = (UserControl)SelectedControls[i];
                    if ((userControl is TimeLineRangeControl) && (((TimeLineRangeControl)userControl).ParentAnimationControl == aniControl))
                        return;
                    if ((control is KeyFrameControl) && (((KeyFrameControl)userControl).ParentAnimationControl == aniControl))
                        return;
                }
            }

            CLISAnimation animation = aniControl.SAnimation;
            if (null == animation)
                return;

            // Only this animation's own entry is removed; entries recorded for its children stay
            // in AnimationInfo.
            if (_animationInfo.ContainsKey(animation.GetAniPtrAddress()))
                _animationInfo.Remove(animation.GetAniPtrAddress());
        }
    }
}
