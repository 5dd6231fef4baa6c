/*
 * Owns the list of stories, the current story id and the id counter, and reads and writes them
 * through an SStoryReader and an SStoryWriter that both hold a reference back to this manager.
 * Reading fills the list through AddStory and then makes the first story current. Each add or
 * delete is reported to the undo recorder when an undo manager is set, and changing the current
 * story raises ChangeCurrentStoryEvent before the id is switched.
 */
using System;
using System.Collections.Generic;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.Story
{
    public class SStoryManager
    {
        private SStoryReader _reader = null;
        private SStoryWriter _writer = null;

        /// <summary>
        /// The highest story id seen so far; RegisterID counts up from it and AddStory raises it,
        /// so ids handed out later do not collide with loaded ones.
        /// </summary>
        private Int32 _maxStoryID = 0;
        private List<SStory> _storys = new List<SStory>();

        /// <summary>
        /// This is a public field as well as a property, and writing it directly skips the change
        /// event.
        /// </summary>
        public Int32 _currentStoryID = 0;

        private String _svlFilePath = "";       //Solution file path and name
        private String _version = "2.0";        //Solution file version
        private Boolean _bShowTrochoid = false; //是否显示飞行的轨迹
        private CLIUnDoManager _undoManager = null; //undo/redo manager

        public delegate void ChangeCurrentStoryHandler(SStory oldCurStory, SStory newCurStory);
        public event ChangeCurrentStoryHandler ChangeCurrentStoryEvent;

        public String SVLFilePath 
        {
            get { return _svlFilePath; }
            set { _svlFilePath = value; }
        }
        public String Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public Int32 CurrentStoryID
        {
            get { return _currentStoryID; }
            set { _currentStoryID = value; }
        }

        public Boolean IsShowTrochoid
        {
            get { return _bShowTrochoid; }
            set { _bShowTrochoid = value; }
        }

        //UNDO/REDO
        public CLIUnDoManager UnDoManager
        {
            get { return _undoManager; }
            set { _undoManager = value; }
        }

        /// <summary>
        /// Null when no undo manager is set, which callers here and in SStory treat as "do not
        /// record".
        /// </summary>
        public CLIUnDoRecorder UnDoRecorder
        {
            get
            {
                if (_undoManager == null)
                {
                    return null;
                }
                return _undoManager.GetCLIUnDoRecorder();
            }
        }

        public SStoryManager()
        {            
            _reader = new SStoryReader(this);
            _writer = new SStoryWriter(this);
        }

        public SStoryManager(CLIUnDoManager undoManager)
        {
            _reader = new SStoryReader(this);
            _writer = new SStoryWriter(this);
            _undoManager = undoManager;
        }

        public void ReadFile(string svlFilePath)
        {
            _svlFilePath = svlFilePath;
            // The reader calls back into AddStory for each story it parses.
            _reader.ReadStoryFile(_svlFilePath);

            //根据故事情节的顺序，设置默认的当前故事情节
            if (_storys.Count > 0)
            {
                // When the file yields no stories, the current id is left as it was.
                _currentStoryID = _storys[0].ID;
            }
        }

        //read version 2.2 file
        public void ReadFile2(string svlFilePath)
        {
            _svlFilePath = svlFilePath;
            // Same flow as ReadFile, but the reader loads a standalone .story file instead of an
            // entry inside the archive.
            _reader.ReadStoryFile2(_svlFilePath);

            //根据故事情节的顺序，设置默认的当前故事情节
            if (_storys.Count > 0)
            {
                _currentStoryID = _storys[0].ID;
            }
        }

        public void WriteFile(string svlFilePath)
        {
            _svlFilePath = svlFilePath;
            _writer.WriteStoryFile(_svlFilePath);
        }

        //Registe id
        public Int32 RegisterID()
        {
            // Pre-increment: with _maxStoryID at 3, this returns 4 and leaves 4 stored.
            return ++_maxStoryID;
        }

        //Get current Story
        public SStory GetCurrentStory()
        {
            // Null when no story has the current id, for example after that story was deleted.
            SStory currentStory = null;
            List<SStory> storyList = new List<SStory>();

            foreach (SStory story in GetAllStoryList())
            {
                if (story.ID == _currentStoryID)
                {
                    currentStory = story;
                    break;
                }
            }
            return currentStory;
        }

        //Get Story with the given id
        public SStory GetStory(Int32 id)
        {
            SStory theStory = null;
            List<SStory> storyList = new List<SStory>();

            foreach (SStory story in GetAllStoryList())
            {
                if (story.ID == id)
                {
                    theStory = story;
                    break;
                }
            }
            return theStory;
        }

        //Get all stories
        public List<SStory> GetAllStoryList()
        {
            return _storys;
        }

        public void ClearData()
        {
            // Each story is recorded as deleted before the list is emptied; _maxStoryID and
            // _currentStoryID are left unchanged.
            if (UnDoRecorder != null)
            {
                for (int i = 0; i < _storys.Count; i++)
                {
                    UnDoRecorder.DeleteObject(_storys[i], this);
                }
            }
            _storys.Clear();
        }

        public void AddStory(SStory story)
        {
            _storys.Add(story);
            // Keeps the counter at or above every id in the list, so after a loaded story with id
            // 7 is added, RegisterID returns at least 8.
            if (story.ID > _maxStoryID)
            {
                _maxStoryID = story.ID;
            }
            // Re-attaches the story, so one built for another manager uses this manager's recorder
            // from now on.
            story.StoryManager = this;

            if (UnDoRecorder != null)
            {
                UnDoRecorder.CreateObject(story, this);
            }
        }

        /// Delete one story
        public void DeleteStory(SStory story)
        {
            if (UnDoRecorder != null)
            {
                UnDoRecorder.DeleteObject(story, this);
            }
            _storys.Remove(story);
        }

        //Set Current Story
        public void SetCurrentStory(Int32 storyId)
        {
            // Setting the same id raises no event.
            if (_currentStoryID == storyId) return;

            SStory oldCurStory = GetStory(_currentStoryID);
            
            SStory newCurStory = GetStory(storyId);
            // Handlers run before _currentStoryID changes, so GetCurrentStory still returns the
            // old story inside them; either argument is null if no story has that id.
            if (ChangeCurrentStoryEvent != null)
            {
                ChangeCurrentStoryEvent(oldCurStory, newCurStory);
            }
            _currentStoryID = storyId;
        }
    }
}
