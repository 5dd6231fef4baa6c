/*
 * Holds copied animation, timeline-range and keyframe controls and pastes their keyframes at the
 * owning behavior action control's current tick. Copy replaces what is held. Paste first clears
 * the selection, then finds the earliest and latest keyframe tick across every held item. For each
 * item it duplicates the chosen keyframes so the earliest copied tick lands on the current tick,
 * moving existing keyframes at or after that tick later to make room. The held list is emptied
 * after a paste, so each copy can be pasted once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Collections;
using AnimationDesignerCLI;

using MIROVIA.SView.Plugin.AnimationCommand;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class AnimationClipBoard
    {
        /// <summary>
        /// Paste casts each entry to UserControl, so every entry must be one. Only
        /// AnimationControl, TimeLineRangeControl and KeyFrameControl entries take part in a paste;
        /// any other UserControl is skipped.
        /// </summary>
        private ArrayList _content = new ArrayList();
        public ArrayList Content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// Owner whose Selector, current tick and Draw are used by Paste; it is set once by the
        /// constructor.
        /// </summary>
        private BehaviorActionControl _BehaviorActionControl;
        public AnimationClipBoard(BehaviorActionControl behaviorActionControl)
        {
            _BehaviorActionControl = behaviorActionControl;
        }

        public void Copy(object control)
        {
            // Clearing first means a copy always replaces what was held and never adds to it.
            Clear();
            Content.Add(control);
        }

        public void Copy(ArrayList controls)
        {
            Clear();
            // The list's elements are added, not the list itself, so later adds or removals on the
            // caller's list do not change the clipboard.
            Content.AddRange(controls);
        }

        public void Paste()
        {
            // 1. Deselect all control
            _BehaviorActionControl.Selector.DeselectAll();

            // 2. Computer copy data offset value (fill the current time for the min timeline range)
            int minValue, maxValue;
            // One offset serves every item: subtracting minValue (the earliest copied tick) and
            // adding the current tick keeps the items' spacing relative to each other.
            GetMinAndMaxValue(out minValue, out maxValue);

            // The float tick is cast to int below, so a fractional tick is truncated.
            float currenTick = _BehaviorActionControl.SBehaviorAction.GetCurrentTick();
            for (int i = 0; i < Content.Count; i++)
            {
                CLISAnimation animation = null;
                UserControl control = (UserControl)Content[i];
                if ( control is AnimationControl)
                {
                    // An AnimationControl pastes every keyframe of its animation, or of each leaf
                    // descendant when the animation has children.
                    animation = ((AnimationControl)control).SAnimation;
                    Paste(animation, minValue, (int)currenTick);
                }
                else if (control is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)control).GetAnimation();
                    CLISTimelineRange tlRange = ((TimeLineRangeControl)control).STimelineRange;
                    if (null != tlRange)
                    {
                        // A range contributes the keyframe indices it covers; a range control with
                        // no range object pastes nothing.
                        ArrayList indexArray = tlRange.GetKeyFrameIndexArray();
                        Paste(animation, indexArray, minValue, (int)currenTick);
                    }
                }
                else if(control is KeyFrameControl)
                {
                    animation = ((KeyFrameControl)control).GetAnimation();
                    int index = ((KeyFrameControl)control).Index;

                    // A negative index means the control holds no keyframe, so nothing is pasted
                    // for it.
                    if (index >= 0)
                    {
                        ArrayList indexArray = new ArrayList();
                        indexArray.Add(index);

                        Paste(animation, indexArray, minValue, (int)currenTick);
                        indexArray.Clear();
                    }

                }
            }
            // Because the list is emptied here, a second Paste finds no items and only redraws.
            Clear();
            _BehaviorActionControl.Draw();
        }

        /// <summary>
        /// Paste All Key Frames
        /// </summary>
        private void Paste(CLISAnimation animation, int minValue, int iCurrentTick)
        {
            // Missing or locked animations are left untouched.
            if (null == animation || true == animation.IsLocked(true)) return;

            ArrayList childrenAni = animation.GetChildren();
            // An animation with children gets none of its own keyframes pasted: the call recurses
            // into each child and returns, so only leaves change.
            if (childrenAni != null && childrenAni.Count > 0)
            {
                for (int i = 0; i < childrenAni.Count; i++ )
                {
                    Paste((CLISAnimation)childrenAni[i], minValue, iCurrentTick);
                }
                return;
            }

            // Indices 0 to n-1 select every keyframe; an empty timeline pastes nothing.
            ArrayList indexArray = new ArrayList();
            ArrayList keyFrameArray = animation.GetTimeLine().GetKeyFrames();
            if (keyFrameArray.Count > 0)
            {
                for (int i = 0; i < keyFrameArray.Count; i++)
                {
                    indexArray.Add(i);
                }

                Paste(animation, indexArray, minValue, iCurrentTick);
                indexArray.Clear();
            }
        }

        /// <summary>
        /// Paste with special key frame indexs
        /// </summary>
        private void Paste(CLISAnimation animation, ArrayList keyFrameIndexs, int minValue, int iCurrentTick)
        {
            if (null == animation || true == animation.IsLocked(true)
                || null == keyFrameIndexs || keyFrameIndexs.Count <= 0)
                return;

            CLISTimeline timeLine = animation.GetTimeLine();
            if (null == timeLine)
                return;

            ArrayList keyFrameArray = timeLine.GetKeyFrames();

            // deltaTick is where the last pasted keyframe lands, and existing frames at or after
            // the current tick are moved to start from there. Example: minValue 10, selected
            // frames at 10 and 20, current tick 50 give deltaTick = 20 - 10 + 50 = 60, and an
            // existing frame at 55 moves to 60 + (55 - 50) = 65. The last index is taken as the
            // latest time, so the index list must be in ascending time order.
            int deltaTick = (int)keyFrameArray[(int)keyFrameIndexs[keyFrameIndexs.Count - 1]]
                            - minValue + iCurrentTick;

            for (int i = 0; i < keyFrameArray.Count; i++)
            {
                if ((int)keyFrameArray[i] >= iCurrentTick)
                    timeLine.SetKeyFrameByIndex(i, deltaTick + ((int)keyFrameArray[i] - iCurrentTick));
            }

            for (int i = 0; i < keyFrameIndexs.Count; i++)
            {
                int originalTime = (int)keyFrameArray[(int)keyFrameIndexs[i]];
                // Each copy keeps its distance from the earliest copied tick. With the numbers
                // above, 10 goes to 50 and 20 goes to 60.
                int newTime = originalTime - minValue + iCurrentTick;

                int index = (int)keyFrameIndexs[i];
                // For source frames at or after the current tick, the index is raised by i, the
                // number of copies already made in this call. For example, indices 3 and 4 are
                // passed as 3 and 5.
                if (originalTime >= iCurrentTick)
                    index += i;

                animation.CopyKeyFrame(index, newTime);
            }

            return;
        }

        /// <summary>
        /// Get minimum and maximum value from the selected controls
        /// </summary>
        private void GetMinAndMaxValue(out int minValue, out int maxValue)
        {
            // -1 marks "not yet set". If no item yields a keyframe, both outputs stay -1.
            minValue = maxValue = -1;

            for (int i = 0; i < Content.Count; i++)
            {
                CLISAnimation animation = null;
                ArrayList keyFrameIndexArray = null;
                UserControl control = (UserControl)Content[i];
                if (control is AnimationControl)
                {
                    animation = ((AnimationControl)control).SAnimation;

                    if (null != animation)
                    {
                        // For an AnimationControl the animation's own timeline is scanned, even
                        // when it has children.
                        ArrayList keyFrameArray = animation.GetTimeLine().GetKeyFrames();
                        if (keyFrameArray.Count > 0)
                        {
                            keyFrameIndexArray = new ArrayList();
                            for (int j = 0; j < keyFrameArray.Count; j++)
                            {
                                keyFrameIndexArray.Add(j);
                            }
                        }
                    }

                }
                else if (control is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)control).GetAnimation();
                    CLISTimelineRange tlRange = ((TimeLineRangeControl)control).STimelineRange;
                    if (null != tlRange)
                    {
                        keyFrameIndexArray = tlRange.GetKeyFrameIndexArray();
                    }
                }
                else if (control is KeyFrameControl)
                {
                    animation = ((KeyFrameControl)control).GetAnimation();
                    int index = ((KeyFrameControl)control).Index;
                    if (index >= 0)
                    {
                        keyFrameIndexArray = new ArrayList();
                        keyFrameIndexArray.Add(index);
                    }
                }
                if (null != keyFrameIndexArray && null != animation)
                {
                    int count = keyFrameIndexArray.Count;
                    if (count > 0 && animation.GetTimeLine() != null)
                    {
                        // Only the first and last index are read, and they are taken as the item's
                        // earliest and latest keyframe times.
                        int min = animation.GetTimeLine().GetKeyFrameByIndex((int)keyFrameIndexArray[0]);
                        int max = animation.GetTimeLine().GetKeyFrameByIndex((int)keyFrameIndexArray[count - 1]);

                        // Example: items spanning ticks 10–40 and then 5–20 give minValue 5 and
                        // maxValue 40.
                        if (minValue == -1)
                        {
                            minValue = min;
                            maxValue = max;
                        }
                        else
                        {
                            if (min < minValue)
                                minValue = min;
                            if (max > maxValue)
                                maxValue = max;
                        }
                    }
                }
            }
        }

        public void Clear()
        {
            Content.Clear();
        }
    }
}
