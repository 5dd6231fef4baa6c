/*
 * Loads stories from JSON into the SStoryManager it was built with. ReadStoryFile finds the story
 * entry inside the zip archive named by the path, and ReadStoryFile2 reads a standalone .story
 * file. Both buffer the bytes in _storyStream, and InitStorys then parses that stream, builds one
 * SStory per element of the "storis" array and hands each story to the manager's AddStory. The
 * manager's Version is overwritten from the file's root.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Story
{
    public class SStoryReader
    {
        private SStoryManager _storyManager = null;
        private string _svlxFile;
        private string _storyFile;
        private string _storyFileName;
        public List<SStory> StoryList = new List<SStory>();

        /// Constructor
        public SStoryReader(SStoryManager storyManager)
        {
            _storyManager = storyManager;
        }

        /// <summary>
        /// Read story file from *.svl 
        /// </summary>
        /// <param name="fileName"> svl file name</param>
        public int ReadStoryFile(string fileName)
        {
            int iRc = 0;
            // Cleared first so that an archive without a story entry adds no stories.
            _storyStream = null;
            _svlxFile = fileName;

            ///Open .story file
            _storyFile = _svlxFile.Substring(0, _svlxFile.LastIndexOf('.')) + ".story";
            // Keeps the part after the last backslash, so "C:\m\part.svl" gives "part.story".
            _storyFileName = _storyFile.Substring(_storyFile.LastIndexOf('\\') + 1, _storyFile.Length - _storyFile.LastIndexOf('\\') - 1);
            ///Read file
            try
            {
                using (ZipFile zipFile = new ZipFile(_svlxFile, Encoding.UTF8))
                {
                    //check if story file exist
                    ICollection<ZipEntry> theEntries = zipFile.Entries;
                    ZipEntry theEntry = null;
                    // Takes the first entry that either has that exact name or any .story
                    // extension, so an archive holding several story files yields only one.
                    foreach (ZipEntry aEntry in theEntries)
                    {
                        string strExt = aEntry.FileName.Substring(aEntry.FileName.LastIndexOf('.') + 1, aEntry.FileName.Length - aEntry.FileName.LastIndexOf('.') - 1);
                        if (aEntry.FileName == _storyFileName || strExt == "story")
                        {
                            theEntry = aEntry;
                            break;
                        }
                    }
                    if (theEntry != null)
                    {
                        _storyStream = new MemoryStream();
                        // Extract leaves the stream positioned at its end, and InitStorys rewinds
                        // it.
                        theEntry.Extract(_storyStream);                        
                    }
                }
            }
            catch(System.Exception)
            {
                // Any error opening or reading the archive returns -1 before parsing; errors from
                // parsing itself happen outside this try and reach the caller.
                iRc = -1;
                return iRc;
            }

            //init story
            InitStorys();

            return iRc;
        }

        //read version 2.2 file
        public Int32 ReadStoryFile2(string fileName)
        {
            Int32 iCode = 0;
            _storyStream = null;

            // A path without a .story extension is skipped, and the call still returns 0 with no
            // stories added.
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "story")
            {
                _storyStream = new MemoryStream();

                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);

                //读取二进制数据
                byte[] buffer = new byte[fileStream.Length];

                // The whole file is copied into memory before any parsing starts.
                fileStream.Read(buffer, 0, (Int32)(fileStream.Length));

                _storyStream.Write(buffer, 0, (Int32)(fileStream.Length));

                //读取完毕，关闭文件流
                fileStream.Close();
            }

            InitStorys();
            return iCode;
        }

        /// Parsing json file, initialize the story manager.
        private int InitStorys()
        {
            int iRc = 0;
            if (_storyStream != null)
            {
                // Rewinds, since both read paths leave the position at the end after filling the
                // stream.
                _storyStream.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(_storyStream);
                string strTotal = sr.ReadToEnd();

                //创建 根结点
                JObject jRoot = JObject.Parse(strTotal);
                _storyManager.Version = jRoot["version"].ToString();

                //create 节点数组
                JArray storyArray = (JArray)jRoot["storis"];
                // Each element must be a JSON object. Stories are added in file order, so the
                // first one becomes current in SStoryManager.ReadFile.
                foreach (JObject storyObject in storyArray)
                {
                    InitStory(storyObject);
                }
            }
            return iRc;
        }

        private int InitStory(JObject StoryObject)
        {
            int iRc = 0;
            // Missing fields fall back to id 0 and an empty name; a non-numeric id throws from
            // Int32.Parse.
            int iStoryID = 0;
            String name = "";	// Name of story.

            if (StoryObject["id"] != null)
            {
                iStoryID = Int32.Parse(StoryObject["id"].ToString());
            }
            if (StoryObject["name"] != null)
            {
                name = StoryObject["name"].ToString();
            }

            //获得viewDatas
            JArray viewDataArray = null;
            if (StoryObject["views"] != null)
            {
                viewDataArray = StoryObject["views"] as JArray;
            }

            // The story needs the manager from the start, because AddView reads its undo recorder.
            SStory currentStory = new SStory(_storyManager, iStoryID, name);
            if (viewDataArray != null)
            {
                for (int i = 0; i < viewDataArray.Count; i++)
                {
                    // Elements of "views" that are not objects are skipped.
                    JObject viewData = viewDataArray[i] as JObject;
                    if (viewData != null)
                    {
                        int iId = 0;
                        // A missing "id" gives view id 0 and a missing "time" gives 1.0; AddView
                        // also turns a non-positive time into 1.0.
                        float fTimes = 1.0f;

                        if (viewData["id"] != null)
                        {
                            iId = Int32.Parse(viewData["id"].ToString());
                        }
                        if (viewData["time"] != null)
                        {
                            fTimes = float.Parse(viewData["time"].ToString());
                        }

                        currentStory.AddView(iId, fTimes);
                    }
                }
            }

            /// Add story to manager
            _storyManager.AddStory(currentStory);

            return iRc;
        }

        //view file stream
        MemoryStream _storyStream = null;        
    }
}
