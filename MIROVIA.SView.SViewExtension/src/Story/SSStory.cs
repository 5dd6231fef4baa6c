/*
 * Models a story as an ordered list of view entries, each holding a view id and a display time,
 * and ties every add and delete to the undo system. Each SStory reaches its SStoryManager for the
 * undo recorder, so the manager must be set before views are added; when the manager has no undo
 * manager, changes are simply not recorded. SStoryView and SStory each implement the restore
 * callbacks: undoing a creation deletes the object from its parent, and undoing a deletion adds it
 * back. The story name is the only property tracked for edit undo, through a snapshot, compare and
 * swap cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using M3DCLI;

namespace MIROVIA.SView.SViewExtension.Story
{
    /// <summary>
    /// One entry in a story: which view to show and for how long.
    /// </summary>
    public class SStoryView : UnDoCLI.CLIUnDoObject
    {
        private Int32 _viewID;
        /// <summary>
        /// AddView replaces zero or negative values with 1.0, but this constructor and the Times
        /// setter accept any value.
        /// </summary>
        private float _times = 1.0f;

        public float Times
        {
            get { return _times; }
            set { _times = value; }
        }
        public Int32 ViewID
        {
            get { return _viewID; }
            set { _viewID = value; }
        }

        public SStoryView(Int32 viewId, float fTimes)
        {
            Times = fTimes;
            ViewID = viewId;
        }

        /// <summary>
        /// Undo of a creation removes this view from the SStory passed as parent; arguments that
        /// are not a view and a story are ignored.
        /// </summary>
        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || (!(cliObject is SStoryView)))
            {
                return;
            }
            if (cliParentObject == null || (!(cliParentObject is SStory)))
            {
                return;
            }

            SStory parentStory = (SStory)(cliParentObject);
            parentStory.DeleteView((SStoryView)cliObject);
        }

        /// <summary>
        /// Undo of a deletion re-adds the view at the end of the parent story's list, not at its
        /// former index.
        /// </summary>
        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || (!(cliObject is SStoryView)))
            {
                return;
            }

            if (cliParentObject == null || (!(cliParentObject is SStory)))
            {
                return;
            }

            SStory parentStory = (SStory)(cliParentObject);
            parentStory.AddView((SStoryView)cliObject);
        }
    }

    public class SStory : UnDoCLI.CLIUnDoObject
    {
        private Int32 _ID;

        public Int32 ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private String _name = "";
        /// <summary>
        /// The order of this list is the order of the story; GetViewByIndex, GetIndexByID and Move
        /// all work on positions in it.
        /// </summary>
        private List<SStoryView> _viewInfoList = new List<SStoryView>();

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Every add and delete reads UnDoRecorder through this manager, so those calls throw on a
        /// story that has no manager.
        /// </summary>
        private SStoryManager _storyManager;
        public SStoryManager StoryManager
        {
            get { return _storyManager; }
            set { _storyManager = value; }
        }

        /// <summary>
        /// Reverse the order of the views in the story
        /// </summary>
        public void ReverseViewInfoList()
        {
            // Reorders the list in place without telling the undo recorder.
            _viewInfoList.Reverse();
        }

        public SStory(SStoryManager sStoryManager, Int32 Id, String strName)
        {
            StoryManager = sStoryManager;
            ID = Id;
            Name = strName;
        }

        /// <summary>
        /// Copies a story under a fresh id from the same manager, and the name gets that id
        /// appended: copying "Tour" when the next id is 5 gives "Tour5". The copy is not added to
        /// the manager here.
        /// </summary>
        public SStory(SStory story)
        {
            ID = story.StoryManager.RegisterID();
            Name = story.Name + ID.ToString();
            // This must be set before the loop, since AddView reads StoryManager to get the
            // recorder.
            StoryManager = story.StoryManager;
            for (int i = 0; i < story._viewInfoList.Count; i++)
            {
                SStoryView item = story._viewInfoList[i];
                // Builds new SStoryView objects with the same id and time, so the two stories
                // never share entries; each one is recorded as created when undo is active.
                AddView(item.ViewID, item.Times);
            }
        }

        /// <summary>
        /// Add one view information
        /// </summary>
        /// <param name="viewId">View id which will be added into the story</param>
        /// <param name="fTimes">The time that the view will last</param>
        public SStoryView AddView(Int32 viewId, float fTimes)
        {
            // Non-positive times fall back to 1.0, so both 0 and -2 become 1.0.
            if (fTimes <= 0.0f)
            {
                fTimes = 1.0f;
            }
            SStoryView storyView = new SStoryView(viewId, fTimes);
            _viewInfoList.Add(storyView);

            if (StoryManager.UnDoRecorder != null)
            {
                // The story is passed as parent so that undoing this creation can remove the view
                // from it.
                StoryManager.UnDoRecorder.CreateObject(storyView, this);
            }
            return storyView;
        }

        /// <summary>
        /// Appends an existing entry as it is, without the time check; this is also the path taken
        /// when a deletion is undone.
        /// </summary>
        public void AddView(SStoryView sView)
        {
            _viewInfoList.Add(sView);
            if (StoryManager.UnDoRecorder != null)
            {
                StoryManager.UnDoRecorder.CreateObject(sView, this);
            }
        }

        /// Delete view
        public void DeleteView(SStoryView sView)
        {
            // The deletion is recorded before removal, while the view is still in the list.
            if (StoryManager.UnDoRecorder != null)
            {
                StoryManager.UnDoRecorder.DeleteObject(sView, this);
            }
            _viewInfoList.Remove(sView);
        }

        /// Delete view
        public void DeleteView(Int32 viewId)
        {
            // Removes only the first entry with this view id; the break right after Remove also
            // ends the loop before the changed list is enumerated again.
            foreach (SStoryView item in _viewInfoList)
            {
                if (item.ViewID == viewId)
                {
                    if (StoryManager.UnDoRecorder != null)
                    {
                        StoryManager.UnDoRecorder.DeleteObject(item, this);
                    }
                    _viewInfoList.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Get view with a given view ID
        /// </summary>
        /// <param name="viewId">The View whose ID is the given viewId</param>
        public SStoryView GetView(Int32 viewId)
        {
            // Null when no entry has this id; if ids repeat, the first match wins.
            SStoryView sView = null;
            foreach (SStoryView view in _viewInfoList)
            {
                if (view.ViewID == viewId)
                {
                    sView = view;
                    break;
                }
            }
            return sView;
        }
        /// <summary>
        /// Get view at a given index
        /// </summary>
        /// <param name="index">The index of the view in the story</param>
        public SStoryView GetViewByIndex(Int32 index)
        {
            SStoryView sView = null;
            // Out-of-range indexes, including any index on an empty story, return null instead of
            // throwing.
            if (index < 0 || index >= _viewInfoList.Count)
            {
                return sView;
            }
            sView = _viewInfoList[index];
            return sView;
        }
        /// <summary>
        /// Get view index with a given view ID
        /// </summary>
        /// <param name="viewId">The View whose ID is the given viewId</param>
        public Int32 GetIndexByID(Int32 viewId)
        {
            // Starts at -1 and is incremented before the test, so the first entry reports 0.
            Int32 index = -1;
            foreach (SStoryView view in _viewInfoList)
            {
                index++;
                if (view.ViewID == viewId)
                {
                    return index;
                }
            }
            // -1 means the id is not in the story.
            return -1;
        }

        /// <summary>
        /// Get view count of the story
        /// </summary>
        public Int32 GetViewCount()
        {
            return _viewInfoList.Count;
        }

        /// <summary>
        /// Get all the view information
        /// </summary>
        public List<SStoryView> GetAllViewInfoList()
        {
            // Returns the live list, not a copy, so changes made through it skip the undo
            // recorder.
            return _viewInfoList;
        }

        /// <summary>
        /// Execute current story
        /// </summary>
        public void Execute()
        {
        }

        /// <summary>
        /// Move view next to another view in the story
        /// </summary>
        /// <param name="modelView">The view that you want to move</param>
        /// <param name="preModelView">The new position is next to this view</param>
        /// <returns>The index of the current view, -1 is false</returns>
        public Int32 Move(SModelView modelView, SModelView preModelView)
        {
            // Returns -1 when modelView is null or not in the story; otherwise it returns the new
            // index of the moved entry.
            Int32 index = -1;
            if (modelView == null)
            {
                return index;
            }
            SStoryView sView = null;

            Int32 count = _viewInfoList.Count;
            Int32 curViewIndex = -1;
            // With no preModelView the target defaults to the last position, so the entry moves to
            // the end.
            Int32 preViewIndex = count - 1;
            for (Int32 i = 0; i < count; i++)
            {
                if (_viewInfoList[i].ViewID == modelView.GetID())
                {
                    curViewIndex = i;
                    sView = _viewInfoList[i];
                    break;
                }
            }
            if (sView == null)
            {
                return index;
            }

            if (preModelView != null)
            {
                for (Int32 i = 0; i < count; i++)
                {
                    if (_viewInfoList[i].ViewID == preModelView.GetID())
                    {
                        preViewIndex = i;
                        break;
                    }
                }
            }

            if (curViewIndex >= 0)
            {
                // Moving toward the front, entries from the target slot up to the old slot shift
                // one place right and the view takes the target slot: in [A,B,C,D], moving D with
                // B as preModelView gives [A,D,B,C] and returns 1.
                if (curViewIndex > preViewIndex)
                {
                    Int32 startId = preViewIndex;

                    for (Int32 i = curViewIndex; i > startId; i--)
                    {
                        _viewInfoList[i] = _viewInfoList[i - 1];
                    }
                    _viewInfoList[startId] = sView;
                    index = startId;
                }
                else
                {
                    // Moving toward the back, entries after the old slot shift one place left;
                    // with preModelView given the view lands just before it, so moving A with C in
                    // [A,B,C,D] gives [B,A,C,D] and returns 1.
                    Int32 startId = preViewIndex - 1;
                    if (preModelView == null)
                    {
                        // Without preModelView, startId stays count - 1, so moving A in [A,B,C,D]
                        // gives [B,C,D,A] and returns 3.
                        startId = startId + 1;
                    }

                    for (Int32 i = curViewIndex; i < startId; i++)
                    {
                        _viewInfoList[i] = _viewInfoList[i + 1];
                    }

                    // Skips the store when startId is outside the list, as it is (-1) when both
                    // indices are 0.
                    if (startId >= 0 && startId < _viewInfoList.Count)
                    {
                        _viewInfoList[startId] = sView;
                    }
                    index = startId;
                }
            }
            return index;
        }

        #region Interface of CLIUnDoObject
        /// <summary>
        /// Swaps the stored name with the current one: the story takes the recorded value and the
        /// dictionary gets the name it replaced, so calling this again swaps back. Keys other than
        /// "name" are ignored.
        /// </summary>
        public override void UnDoEditRestore(ref Dictionary<String, String> ChangedProperties)
        {
            if (ChangedProperties == null)
            {
                return;
            }

            for (int i = 0; i < ChangedProperties.Count; i++)
            {
                KeyValuePair<String, String> item = ChangedProperties.ElementAt(i);

                String strKey = item.Key;
                String strValue = item.Value;
                if (strKey == "name")
                {
                    String strPrevious = strValue;
                    ChangedProperties[strKey] = Name;
                    Name = strPrevious;
                }
            }
        }

        /// <summary>
        /// Undo of a story's creation removes it from the SStoryManager given as parent;
        /// DeleteStory itself reports that deletion to the recorder.
        /// </summary>
        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || (!(cliObject is SStory)))
            {
                return;
            }
            if (cliParentObject == null || (!(cliParentObject is SStoryManager)))
            {
                return;
            }

            SStoryManager parentStoryManager = (SStoryManager)cliParentObject;
            parentStoryManager.DeleteStory((SStory)cliObject);
        }

        /// <summary>
        /// Undo of a deletion appends the story back through AddStory, which also re-attaches its
        /// manager and may raise the manager's highest id.
        /// </summary>
        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || (!(cliObject is SStory)))
            {
                return;
            }

            if (cliParentObject == null || (!(cliParentObject is SStoryManager)))
            {
                return;
            }

            SStoryManager parentStoryManager = (SStoryManager)cliParentObject;
            parentStoryManager.AddStory((SStory)cliObject);
        }

        /// <summary>
        /// A snapshot taken before an edit; the name is the only tracked property.
        /// </summary>
        public override Dictionary<String, String> UnDoRecordPrePropertyValues()
        {
            return new Dictionary<String, String> { 
                {"name", Name} 
            };
        }

        /// <summary>
        /// Returns only the entries whose recorded value differs from the current name, keeping the
        /// old value. An unchanged name gives an empty dictionary, and a null snapshot gives null.
        /// </summary>
        public override Dictionary<String, String> UnDoCheckChangedPropertyValues(Dictionary<String, String> prePropertyValues)
        {
            if (prePropertyValues == null)
            {
                return null;
            }

            Dictionary<String, String> changedPropertyValues = new Dictionary<String, String> {};
            foreach (KeyValuePair<String, String> item in prePropertyValues)
            {
                if (item.Key == "name" && item.Value != Name)
                {
                    changedPropertyValues.Add(item.Key, item.Value);
                }
            }
            return changedPropertyValues;
        }
        #endregion
    }
}
