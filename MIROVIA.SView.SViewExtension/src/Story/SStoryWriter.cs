/*
 * Saves all stories from an SStoryManager as JSON into an .svlx archive. WriteStoryFile builds a
 * document holding the manager's version and one object per story: its ID, its name and, when
 * present, its views with ID and time. The document goes to a temporary .story file next to the
 * archive. AddStoryToSVLX then replaces every existing .story entry in the zip with that file and
 * deletes the temporary copy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using System.IO;

using Ionic.Zip;

namespace MIROVIA.SView.SViewExtension.Story
{
    public class SStoryWriter
    {
        private SStoryManager _StoryManager;
        private string _svlxFileName;
        private string _storyFile;
        private string _storyFileName;

        public SStoryWriter(SStoryManager StoryManager)
        {
            _StoryManager = StoryManager;
        }

        public int WriteStoryFile(string fileName)
        {
            List<SStory> storyArray = _StoryManager.GetAllStoryList();
            // With no stories nothing is written, any existing story entry in the archive stays,
            // and 0 is returned.
            if (storyArray == null || storyArray.Count == 0) return 0;
            int ret = 0;
            _svlxFileName = fileName;
            // The archive name is kept in a field for AddStoryToSVLX; "C:\m\car.svlx" gives
            // "C:\m\car.story".
            _storyFile = _svlxFileName.Substring(0, _svlxFileName.LastIndexOf('.')) + ".story";
            _storyFileName = _storyFile.Substring(_storyFile.LastIndexOf('\\') + 1, 
                _storyFile.Length - _storyFile.LastIndexOf('\\') - 1);
            JObject storyJObj = new JObject();
            storyJObj.Add("version", new JValue(_StoryManager.Version));
            JArray storyJArray = new JArray();
            foreach(SStory story in storyArray)
            {
                JObject storyObj = new JObject();
                storyObj.Add("id", new JValue(story.ID));
                storyObj.Add("name", new JValue(story.Name));
                List<SStoryView> viewInfoList = story.GetAllViewInfoList();
                // A story without views gets no "views" key at all rather than an empty array.
                if(story.GetAllViewInfoList()!=null && viewInfoList.Count > 0)
                {
                    JArray viewJArray = new JArray();
                    foreach (SStoryView view in viewInfoList)
                    {
                        JObject viewObj = new JObject();
                        viewObj.Add("id", new JValue(view.ViewID));
                        viewObj.Add("time", new JValue(view.Times));
                        viewJArray.Add(viewObj);
                    }
                    storyObj.Add("views", viewJArray);
                }
                storyJArray.Add(storyObj);
            }
            // The array key is spelled "storis" as written, so anything reading this file must use
            // that exact key.
            storyJObj.Add("storis", storyJArray);

            string jsonString = storyJObj.ToString();
            File.WriteAllText(_storyFile, jsonString);

            //添加到svlx中
            ret = AddStoryToSVLX();
            return ret;
        }

        private int AddStoryToSVLX()
        {
            int ret = 0;
            try
            {
                using (ZipFile zip = new ZipFile(_svlxFileName, System.Text.Encoding.UTF8))
                {
                    // If the temporary file is missing, 0 is returned and the archive is not
                    // touched.
                    if (!File.Exists(_storyFile)) return ret;
                    RemoveFile(zip, "story");
                    zip.AddFile(_storyFile, @"./");
                    zip.Save();
                }
            }
            catch (System.Exception ex)
            {
                // On failure the temporary file stays on disk and -1 is returned.
                return -1;
            }
            File.Delete(_storyFile);
            return ret;
        }

        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> entries = zipFile.Entries;
            List<ZipEntry> removeEntryArray = new List<ZipEntry>();
            foreach (ZipEntry entry in entries)
            {
                // Matches are gathered first and removed after the loop, so the entry collection
                // is not changed during enumeration.
                string ext = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                if (ext == fileExt)
                {
                    removeEntryArray.Add(entry);
                }
            }
            foreach (ZipEntry removeEntry in removeEntryArray)
            {
                zipFile.RemoveEntry(removeEntry);
            }
        }
    }
}
