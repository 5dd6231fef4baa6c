/*
 * Three commands drive animation playback and key-frame editing in the viewer. SPlayCommand
 * toggles playback: it pauses a running animation, or starts one in a mode picked by an integer.
 * SResetPlayCommand rewinds all animations and announces the tick change. SKeyFrameEditCommand
 * maps an operation name to one edit action on the key-frame editor page it is handed, working
 * mostly on that page's current selection of animation, timeline-range and key-frame controls.
 * Each command does its work synchronously in OnExecute and then calls Close; the playback
 * commands leave OnAsyncExecute empty.
 */
using System;
using System.Windows.Input;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Play Animation for one BehaviorAction
    /// </summary>
    class SPlayCommand : SAsyncCommand 
    {
        /// <summary>
        /// Fetched again from the manager on every OnExecute, so it holds the viewer of the latest
        /// run; when the manager returns none, nothing is played.
        /// </summary>
        private SViewControl sviewControl;

        /// <summary>
        /// Selects the play mode: 0 and 1 both mean PLAY_MODE_ALL, 2 to 5 select the other modes as
        /// mapped in OnExecute, and any other value leaves the mode at the enum's default value.
        /// </summary>
        private int _playMode;
        public int PlayMode
        {
            get { return _playMode; }
            set { _playMode = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// Toggles playback: when the animation manager reports it is playing, the animation is
        /// paused; otherwise it starts in the mode derived from PlayMode. Nothing plays without a
        /// viewer or animation manager, but Close is called in every case.
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl != null &&
                sviewControl.GetAnimationManager() != null )
            {
                if( !sviewControl.GetAnimationManager().IsPlaying() )
                {
                    // Starts at the enum default, so a PlayMode outside 0 to 5 reaches
                    // PlayAnimation with that default value.
                    CLIAnimationPlayMode Mode = default(CLIAnimationPlayMode);
                    if (_playMode == 1) {
                        Mode = CLIAnimationPlayMode.PLAY_MODE_ALL;
                    } else if (_playMode == 2) {
                        Mode = CLIAnimationPlayMode.PLAY_MODE_PROCESSMANAGER;
                    } else if (_playMode == 3) {
                        Mode = CLIAnimationPlayMode.PLAY_MODE_FROM_CURPROCESSMANAGER;
                    } else if (_playMode == 4) {
                        Mode = CLIAnimationPlayMode.PLAY_MODE_PROCESS;
                    } else if (_playMode == 5) {
                        Mode = CLIAnimationPlayMode.PLAY_MODE_FROM_CURPROCESS;
                    }
                    // Zero is tested separately but maps to the same mode as 1, so a PlayMode that
                    // was never set plays everything.
                    if (_playMode == 0) {
                        Mode = CLIAnimationPlayMode.PLAY_MODE_ALL;
                    }
                    sviewControl.GetAnimationManager().PlayAnimation(Mode, false, true);
                }
                else
                {
                    sviewControl.GetAnimationManager().PauseAnimation();
                }
            }
            this.Close();
        }
    }
    /// <summary>
    /// Edit one BehaviorAction's KeyFrames
    /// </summary>
    class SKeyFrameEditCommand : SAsyncCommand
    {
        /// <summary>
        /// The editor page every operation acts on; it has to be set before OnExecute, since the
        /// handlers read it and its behaviorActionControl directly.
        /// </summary>
        private KeyFrameEditPage _keyFrameEditControl;
        public KeyFrameEditPage KeyFrameEditControl
        {
            get { return _keyFrameEditControl; }
            set { _keyFrameEditControl = value; }
        }
        /// <summary>
        /// Chooses the operation by exact string comparison against names such as
        /// "KeyFrameEdit_Delete"; a name that matches none of them, null included, makes OnExecute
        /// do nothing but close.
        /// </summary>
        private string _operationName;
        public string OperationName
        {
            get { return _operationName; }
            set { _operationName = value; }
        }

        /// <summary>
        /// Calls the dispatch directly with no arguments, then closes the command.
        /// </summary>
        public override void OnExecute()
        {
            OnAsyncExecute(null);
            this.Close();
        }

        protected override void OnAsyncExecute(string[] args)
        {
            // Save is tested in its own if, apart from the else-if chain that follows; because the
            // names differ, at most one handler still runs per call.
            if (OperationName == "KeyFrameEdit_Save")
            {
                OnSave();
            }
            if( OperationName == "KeyFrameEdit_Lock" )
            {
                OnLock();
            }
            else if( OperationName == "KeyFrameEdit_Reversion" )
            {
                OnReversion();
            }
            else if (OperationName == "KeyFrameEdit_ReversionAll" )
            {
                OnReversionAll();
            }
            else if( OperationName == "KeyFrameEdit_MirrorImage" )
            {
                OnMirror();
            }
            else if (OperationName == "KeyFrameEdit_Delete")
            {
                OnDelete();
            }else if( OperationName == "KeyFrameEdit_Clear" )
            {
                OnClear();
            }
            else if (OperationName == "KeyFrameEdit_Copy")
            {
                OnCopy();
            }
            else if (OperationName == "KeyFrameEdit_CopyNextKeyFrame")
            {
                OnCopyPreOrNextKeyFrame( true );
            }
            else if( OperationName == "KeyFrameEdit_CopyPreKeyFrame" )
            {
                OnCopyPreOrNextKeyFrame(false);
            }
            else if (OperationName == "KeyFrameEdit_Paste")
            {
                OnPaste();
            }
            else if (OperationName == "KeyFrameEdit_Slice")
            {
                OnSlice();
            }
            else if (OperationName == "KeyFrameEdit_Splice")
            {
                OnSplice();
            }
            else if (OperationName == "KeyFrameEdit_Collision")
            {
                OnCollision();
            }
            else if( OperationName == "KeyFrameEdit_Loop" )
            {
                OnLoop();
            }
            else if (OperationName == "KeyFrameEdit_AutoKey")
            {
                OnAutoKey();
            }
            else if (OperationName == "KeyFrameEdit_ZoomIn")
            {
                OnZoom(true);
            }
            else if( OperationName == "KeyFrameEdit_ZoomOut" )
            {
                OnZoom(false);
            }
        }

        protected void OnSave()
        {
            // Writes the animation file through the viewer's animation API; the selection plays no
            // part.
            _keyFrameEditControl.ViewControl.AnimationAPI.SaveSAFile();
        }

        /// <summary>
        /// On Lock 
        /// </summary>
        protected void OnLock()
        {
            // Starts true and is ANDed with each selected animation's lock state, so it ends true
            // only when every selected animation is locked; an empty selection leaves it true but
            // changes nothing, because the list stays empty.
            bool bAllLocked = true;

            System.Collections.ArrayList animationslist = new System.Collections.ArrayList();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                }
                else if (selectedControl is KeyFrameControl)
                {
                    animation = ((KeyFrameControl)selectedControl).GetAnimation();
                }
                if (animation != null)
                {
                    bAllLocked &= animation.IsLocked(true);
                    animationslist.Add(animation);
                }
            }
            // The lock is set on the first matching item of the behavior-action tree, to the
            // inverse of bAllLocked: with three selections of which two are locked, bAllLocked is
            // false and all three become locked; only when all three are locked are they all
            // unlocked.
            for (int i = 0; i < animationslist.Count; i++)
            {
                CLISAnimation animation = (CLISAnimation)animationslist[i];
                BehaviorActionData data = (BehaviorActionData)_keyFrameEditControl.BehaviorActionTree.DataContext;
                System.Collections.Generic.IEnumerator<PropertySAnimationItem> matchers = data.FindMatches(animation, data.Root).GetEnumerator();
                if (matchers.MoveNext())
                {
                    PropertySAnimationItem item = matchers.Current;
                    if (item != null)
                    {
                        item.IsLocked = !bAllLocked;
                    }
                }
            }
        }
        /// <summary>
        /// On Reversion 
        /// </summary>
        protected void OnReversion()
        {
            // A selected AnimationControl reverses its whole animation, while a selected timeline
            // range reverses only that range; key-frame selections are skipped, and locked
            // animations are left unchanged in both cases.
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                    if (animation != null && !animation.IsLocked(true))
                    {
                        animation.Reversion();
                    }
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                    if (animation != null && !animation.IsLocked(true))
                    {
                        animation.ReversionTimeLineRange(((TimeLineRangeControl)selectedControl).STimelineRange);
                    }
                }
            }
            // One redraw of the whole behavior-action view follows all edits.
            _keyFrameEditControl.behaviorActionControl.Draw();
        }

        protected void OnReversionAll()
        {
            // The selection is cleared before the whole behavior action is reversed, then the view
            // is redrawn.
            _keyFrameEditControl.behaviorActionControl.Selector.DeselectAll();
            _keyFrameEditControl.behaviorActionControl.SBehaviorAction.Reversion();
            _keyFrameEditControl.behaviorActionControl.Draw();
        }
        protected void OnMirror()
        {
            // Follows the same selection rules as OnReversion: an AnimationControl mirrors its
            // whole animation and redraws that control at once, a timeline range mirrors only the
            // selected range, and key frames and locked animations are skipped.
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                    if (animation != null && !animation.IsLocked(true))
                    {
                        animation.MirrorImage(true);
                        ((AnimationControl)selectedControl).Draw();
                    }
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                    if (animation != null && !animation.IsLocked(true))
                    {
                        animation.MirrorImageSelect(((TimeLineRangeControl)selectedControl).STimelineRange);
                    }
                }
            }
            _keyFrameEditControl.behaviorActionControl.Draw();
        }
        protected void OnDelete()
        {
            // Deletes the selection after an OK/Cancel confirmation. A selected AnimationControl
            // deletes its animation at once, while selected ranges and key frames only collect
            // key-frame objects per animation, which a second pass deletes. Locked animations are
            // skipped, and nothing happens without a behavior action or when the user does not
            // press OK.
            CLISBehaviorAction behaviorAction = _keyFrameEditControl.behaviorActionControl.SBehaviorAction;
            if (behaviorAction == null)
            {
                return;
            }
            if (System.Windows.MessageBox.Show(SView.Base.Utils.ControlResource.FindString("KeyFrameEdit_DeleteConfirm"),"",System.Windows.MessageBoxButton.OKCancel,System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.OK)
            {
                return;
            }
            // Maps each animation to the key frames to remove from it, so several selected ranges
            // or key frames of one animation end up in a single DeleteKeyFrames call; frames are
            // fetched by index before anything is deleted, so all indexes refer to the unchanged
            // timeline.
            System.Collections.Generic.Dictionary<CLISAnimation, System.Collections.ArrayList> deletedItems = new System.Collections.Generic.Dictionary<CLISAnimation, System.Collections.ArrayList>();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                    if (animation != null && !animation.IsLocked(true))
                    {
                        behaviorAction.DeleteAnimation(animation);
                    }
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                    CLISTimelineRange timelineRange = ((TimeLineRangeControl)selectedControl).STimelineRange;
                    if (timelineRange != null && animation != null && !animation.IsLocked(true))
                    {
                        // A range contributes every key-frame index it covers; a range with no
                        // indexes adds nothing and creates no dictionary entry.
                        System.Collections.ArrayList indexes = timelineRange.GetKeyFrameIndexArray();
                        if (indexes.Count > 0)
                        {
                            CLISTimeline timeline = animation.GetTimeLine();
                            if (timeline != null)
                            {
                                System.Collections.ArrayList keyframes = null;
                                if (!deletedItems.TryGetValue(animation, out keyframes))
                                {
                                    keyframes = new System.Collections.ArrayList();
                                    deletedItems.Add(animation, keyframes);
                                }
                                for (int j = 0; j < indexes.Count; j++)
                                {
                                    keyframes.Add(timeline.GetKeyFrameByIndex((int)indexes[j]));
                                }
                                deletedItems[animation] = keyframes;
                            }
                        }
                    }
                }
                else if (selectedControl is KeyFrameControl)
                {
                    animation = ((KeyFrameControl)selectedControl).GetAnimation();
                    int index = ((KeyFrameControl)selectedControl).Index;
                    if (index >= 0 && animation != null && !animation.IsLocked(true))
                    {
                        CLISTimeline timeline = animation.GetTimeLine();
                        if (timeline != null)
                        {
                            System.Collections.ArrayList keyframes = null;
                            if (!deletedItems.TryGetValue(animation, out keyframes))
                            {
                                keyframes = new System.Collections.ArrayList();
                                deletedItems.Add(animation, keyframes);
                            }
                            keyframes.Add(timeline.GetKeyFrameByIndex(index));
                            deletedItems[animation] = keyframes;
                        }
                    }
                }
            }
            // In the second pass, an animation whose timeline is gone or has no key frames left
            // after removal is deleted too; for example, selecting both key frames of a two-frame
            // animation removes the animation itself.
            foreach(System.Collections.Generic.KeyValuePair<CLISAnimation, System.Collections.ArrayList> kvp in deletedItems)
            {
                CLISAnimation animation = kvp.Key;
                System.Collections.ArrayList keyframes = kvp.Value;
                if (animation != null && keyframes != null)
                {
                    animation.DeleteKeyFrames(keyframes);
                }
                CLISTimeline timeline = animation.GetTimeLine();
                if (timeline == null || timeline.GetKeyFrames().Count <= 0)
                {
                    behaviorAction.DeleteAnimation(animation);
                }
            }
            deletedItems.Clear();
            // Rebuilds the editor panel from the viewer, so animations removed above disappear
            // from it.
            _keyFrameEditControl.UpdatePanelData(_keyFrameEditControl.ViewControl);
        }
        protected void OnClear()
        {
            // Removes every animation of the behavior action; no confirmation is asked, the
            // selection is not read and no lock state is checked here, then the panel is rebuilt.
            CLISBehaviorAction behaviorAction = _keyFrameEditControl.behaviorActionControl.SBehaviorAction;
            if (behaviorAction == null)
            {
                return;
            }
            behaviorAction.DeleteAllAnimations();
            _keyFrameEditControl.UpdatePanelData(_keyFrameEditControl.ViewControl);
        }
        protected void OnCopy()
        {
            // Hands the selected controls themselves, in selection order, to the editor's
            // clipboard; only animation, timeline-range and key-frame controls are kept.
            System.Collections.ArrayList temp = new System.Collections.ArrayList();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl != null)
                {
                    if (selectedControl is AnimationControl
                        || selectedControl is TimeLineRangeControl
                        || selectedControl is KeyFrameControl)
                    {
                        temp.Add(selectedControl);
                    }
                }
            }
            _keyFrameEditControl.behaviorActionControl.ClipBoard.Copy(temp);
        }
        /// <summary>
        /// For each selected control's animation, calls DuplicateNextOrPrevious with the behavior
        /// action's current tick truncated to int, so a tick of 12.8 is passed as 12, and bNext
        /// choosing next (true) or previous (false). An animation selected through two controls is
        /// handled twice, and lock state is not checked here.
        /// </summary>
        protected void OnCopyPreOrNextKeyFrame(bool bNext)
        {
            System.Collections.ArrayList temp = new System.Collections.ArrayList();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl != null)
                {
                    if (selectedControl is AnimationControl)
                    {
                        animation = ((AnimationControl)selectedControl).SAnimation;
                    }
                    else if (selectedControl is TimeLineRangeControl)
                    {
                        animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                    }
                    else if (selectedControl is KeyFrameControl)
                    {
                        animation = ((KeyFrameControl)selectedControl).GetAnimation();
                    }
                    if (animation != null)
                    {
                        animation.DuplicateNextOrPrevious((int)_keyFrameEditControl.behaviorActionControl.SBehaviorAction.GetCurrentTick(), bNext, true);
                    }
                }
            }
            _keyFrameEditControl.behaviorActionControl.Draw();
        }

        protected void OnPaste()
        {
            // Pasting is left entirely to the clipboard, which holds the controls stored by
            // OnCopy; no redraw is done here.
            _keyFrameEditControl.behaviorActionControl.ClipBoard.Paste();
        }

        protected void OnSlice()
        {
            // Does nothing when the current tick truncates to 0, so a tick of 0.7 also counts as
            // 0.
            if ((int)_keyFrameEditControl.behaviorActionControl.SBehaviorAction.GetCurrentTick() == 0)
            {
                return;
            }
            // Each selected animation or timeline range has Slice called on its animation;
            // key-frame selections are ignored, lock state is not checked, and an animation
            // selected through two controls is sliced twice.
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                }
                if (animation != null)
                {
                    animation.Slice();
                }
            }
            _keyFrameEditControl.behaviorActionControl.Draw();
        }

        protected void OnSplice()
        {
            if( _keyFrameEditControl.behaviorActionControl.SBehaviorAction == null )
            {
                return;
            }
            // Joins adjacent selected timeline ranges: ranges are grouped by animation in
            // selection order, and each animation with at least two ranges compares every range
            // with the one selected right after it.
            System.Collections.Generic.Dictionary<CLISAnimation, System.Collections.ArrayList> selections = new System.Collections.Generic.Dictionary<CLISAnimation, System.Collections.ArrayList>();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                    CLISTimelineRange timelineRange = ((TimeLineRangeControl)selectedControl).STimelineRange;
                    if (timelineRange != null)
                    {
                        System.Collections.ArrayList selection = null;
                        if (!selections.TryGetValue(animation, out selection))
                        {
                            selection = new System.Collections.ArrayList();
                            selections.Add(animation, selection);
                        }
                        selection.Add(timelineRange);
                        selections[animation] = selection;
                    }
                }
            }

            foreach(System.Collections.Generic.KeyValuePair<CLISAnimation, System.Collections.ArrayList> kvp in selections)
            {
                CLISAnimation animation = kvp.Key;
                System.Collections.ArrayList selection = kvp.Value;
                if (animation == null || selection == null || selection.Count < 2)
                {
                    continue;
                }
                CLISTimeline timeline = animation.GetTimeLine();
                if (timeline == null)
                {
                    continue;
                }
                System.Collections.ArrayList deletedKeyframes = new System.Collections.ArrayList();
                for (int i = 0; i < selection.Count - 1; i++)
                {
                    CLISTimelineRange range = selection[i] as CLISTimelineRange;
                    int rangeBegin = range.GetBeginKeyFrameIndex();
                    int rangeEnd = range.GetEndKeyFrameIndex();
                    CLISTimelineRange nextRange = selection[i + 1] as CLISTimelineRange;
                    int nextRangeBegin = nextRange.GetBeginKeyFrameIndex();
                    int nextRangeEnd = nextRange.GetEndKeyFrameIndex();
                    // Adjacent ranges have consecutive boundary indexes: if one range covers key
                    // frames 2..4 and the next selected covers 5..7, 4 + 1 == 5 and key frame 5 is
                    // removed; selected in the other order, the second test matches and also
                    // removes key frame 5. Non-adjacent pairs add nothing, and only neighbours in
                    // selection order are compared.
                    if (rangeEnd + 1 == nextRangeBegin)
                    {
                        deletedKeyframes.Add(timeline.GetKeyFrameByIndex(nextRangeBegin));
                    }
                    else if (nextRangeEnd + 1 == rangeBegin)
                    {
                        deletedKeyframes.Add(timeline.GetKeyFrameByIndex(rangeBegin));
                    }
                }
                // Frames are collected first and deleted in one call per animation, so every index
                // above is read from the unchanged timeline.
                animation.DeleteKeyFrames(deletedKeyframes);
                deletedKeyframes.Clear();
            }
            selections.Clear();
            _keyFrameEditControl.behaviorActionControl.Draw();
        }
        protected void OnCollision()
        {
            // Toggles the collision flag as one group: if every selected animation has it set, all
            // are cleared; otherwise all are set, so one set and one clear gives set on both. An
            // empty selection changes nothing, and the panel is rebuilt afterwards.
            bool bAllCollision = true;
            System.Collections.ArrayList animationslist = new System.Collections.ArrayList();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                }
                else if (selectedControl is KeyFrameControl)
                {
                    animation = ((KeyFrameControl)selectedControl).GetAnimation();
                }
                if (animation != null)
                {
                    bAllCollision &= animation.GetCollisionFlg();
                    animationslist.Add(animation);
                }
            }
            for (int i = 0; i < animationslist.Count; i++)
            {
                CLISAnimation animation = (CLISAnimation)animationslist[i];
                if (animation != null)
                {
                    animation.SetCollisionFlg(!bAllCollision);
                }
            }
            _keyFrameEditControl.UpdatePanelData(_keyFrameEditControl.ViewControl);
        }
        protected void OnLoop()
        {
            // Uses the same all-or-none toggle as OnCollision, applied to the loop setting through
            // GetLoop and SetLoop with true as their extra argument.
            bool bAllLoop = true;

            System.Collections.ArrayList animationslist = new System.Collections.ArrayList();
            for (int i = 0; i < _keyFrameEditControl.behaviorActionControl.Selector.SelectedControls.Count; i++)
            {
                CLISAnimation animation = null;
                System.Windows.Controls.UserControl selectedControl = (System.Windows.Controls.UserControl)_keyFrameEditControl.behaviorActionControl.Selector.SelectedControls[i];

                if (selectedControl is AnimationControl)
                {
                    animation = ((AnimationControl)selectedControl).SAnimation;
                }
                else if (selectedControl is TimeLineRangeControl)
                {
                    animation = ((TimeLineRangeControl)selectedControl).GetAnimation();
                }
                else if (selectedControl is KeyFrameControl)
                {
                    animation = ((KeyFrameControl)selectedControl).GetAnimation();
                }
                if (animation != null)
                {
                    bAllLoop &= animation.GetLoop(true);
                    animationslist.Add(animation);
                }
            }
            for (int i = 0; i < animationslist.Count; i++)
            {
                CLISAnimation animation = (CLISAnimation)animationslist[i];
                if (animation != null)
                {
                    animation.SetLoop(!bAllLoop, true);
                }
            }
            _keyFrameEditControl.UpdatePanelData(_keyFrameEditControl.ViewControl);
        }
        protected void OnAutoKey()
        {
            // Flips the API's auto-key setting, then reads it back and checks or unchecks the
            // toolbar button from the value the API reports after the change; without an animation
            // API nothing changes.
            CCLIAnimationAPI api = _keyFrameEditControl.ViewControl.AnimationAPI;
            if (api != null)
            {
                api.SetAutoKey(!api.GetAutoKey());
                if (api.GetAutoKey())
                {
                    _keyFrameEditControl.btn_AutoKey.IsChecked = true;
                }
                else
                {
                    _keyFrameEditControl.btn_AutoKey.IsChecked = false;
                }
            }
        }
        protected void OnZoom(bool bScale)
        {
            CCLIAnimationAPI api = _keyFrameEditControl.ViewControl.AnimationAPI;
            // Zoom in doubles the timeline scale and zoom out halves it. The test is on the
            // current value, so starting at 1 the scale moves through powers of two from 0.015625
            // (1/64) up to 32 and stops there.
            if (bScale)
            {
                if (_keyFrameEditControl.behaviorActionControl.Scale >= 32.0)
                {
                    return;
                }
                _keyFrameEditControl.behaviorActionControl.Scale *= 2.0;
            }
            else
            {
                if (_keyFrameEditControl.behaviorActionControl.Scale <= 0.015625)
                {
                    return;
                }
                _keyFrameEditControl.behaviorActionControl.Scale /= 2.0;
            }
        }
    }
    /// <summary>
    /// Reset Play
    /// </summary>
    class SResetPlayCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl != null &&
               sviewControl.GetAnimationManager() != null)
            {
                // Rewinds all animations in PLAY_MODE_ALL, then fires the current-tick-changed
                // event so listeners of the animation API see the new position; like SPlayCommand,
                // the command closes even without a viewer.
                sviewControl.GetAnimationManager().Rewind(CLIAnimationPlayMode.PLAY_MODE_ALL);
                sviewControl.AnimationAPI.FireCurrentTickChangedEvent();
            }
            this.Close();
        }
    }
}
