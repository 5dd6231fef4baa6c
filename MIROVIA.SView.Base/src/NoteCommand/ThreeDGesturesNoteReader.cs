/*
 * Loads 3D gesture notes from JSON, taken either from an entry inside the zip package at the
 * control's ReadFilePath or from a standalone .note file. Both read methods first fill one shared
 * MemoryStream. InitThreeDGesturesNotes then rewinds it, parses the text and passes each item of
 * the root "measures" array to InitThreeDGesturesNote. Each item becomes an SThreeDGestureNote
 * registered with NativeShapeManager and the measure manager, unless a measure with the same GUID
 * already exists, so reading the same data twice adds nothing new.
 */
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
/*
 * 读取三维画笔的数据
 */
namespace MIROVIA.SView.Base.NoteCommand
{
    public class ThreeDGesturesNoteReader
    {
        SViewControl _viewControl;

        String svlxFile = "";
        String fileName = "";
        String threeDGesturesNoteFile = "";
        String threeDGesturesNoteName = "";
        /// <summary>
        /// Shared between the read methods and InitThreeDGesturesNotes; null means nothing was read
        /// and no notes are created.
        /// </summary>
        MemoryStream threeDGesturesNoteStream = null;


        public ThreeDGesturesNoteReader(SViewControl viewControl)
        {
            this._viewControl = viewControl;
            // The package path is captured once here, so later changes to ReadFilePath are not
            // seen by ReadAnnotationFile.
            svlxFile = viewControl.ReadFilePath;
        }
        public int ReadAnnotationFile()
        {
            int nRet = 0;
            // Derives the .note name from the package path. For example, C:\m\a.svlx gives
            // C:\m\a.note and the entry name a.note.
            threeDGesturesNoteFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".note";
            threeDGesturesNoteName = threeDGesturesNoteFile.Substring(threeDGesturesNoteFile.LastIndexOf('\\') + 1);

            try
            {
                using (var zipFile = new Ionic.Zip.ZipFile(svlxFile, System.Text.Encoding.UTF8))
                {
                    var files = zipFile.Entries;
                    Ionic.Zip.ZipEntry file = null;
                    foreach (var item in files)
                    {
                        var format = item.FileName.Substring(item.FileName.LastIndexOf('.') + 1);
                        // Takes the first entry that has that name or the extension annotation and
                        // ignores all later entries.
                        if (item.FileName == threeDGesturesNoteName || format == "annotation")
                        {
                            file = item;
                            break;
                        }
                    }
                    if (!(file is null))
                    {
                        threeDGesturesNoteStream = new MemoryStream();
                        file.Extract(threeDGesturesNoteStream);
                    }

                }
            }
            catch (Exception)
            {
                // Any failure while opening the package or extracting discards the stream, so
                // InitThreeDGesturesNotes then does nothing.
                threeDGesturesNoteStream = null;
            }
            InitThreeDGesturesNotes();
            return nRet;
        }

        public int ReadThreeDGesturesNoteFile(string fileName)
        {
            int nRet = 0;
            threeDGesturesNoteStream = null;
            // Only names ending in .note, compared case-sensitively, are read; any other name
            // leaves the stream null.
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "note")
            {
                try
                {
                    threeDGesturesNoteStream = new MemoryStream();
                    FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    var fileLength = fileStream.Length;
                    byte[] bytes = new byte[fileStream.Length];
                    fileStream.Read(bytes, 0, (int)fileStream.Length);
                    threeDGesturesNoteStream.Write(bytes, 0, (int)fileLength);
                    fileStream.Close();
                }
                catch (Exception)
                {
                    threeDGesturesNoteStream = null;
                }
            }
            InitThreeDGesturesNotes();
            return nRet;
        }

        private int InitThreeDGesturesNotes()
        {
            int nRet = 0;
            if (!(threeDGesturesNoteStream is null))
            {
                // Writing or extracting leaves the position at the end, so without this rewind
                // ReadToEnd would read nothing.
                threeDGesturesNoteStream.Seek(0, SeekOrigin.Begin);

                string jsonText = new StreamReader(threeDGesturesNoteStream).ReadToEnd();
                // Parsing happens outside the try blocks of both read methods, so invalid JSON
                // throws to their callers.
                CreateThreeDGesturenoteFromJSONString(jsonText);

            }
            return nRet;
        }

        public string CreateThreeDGesturenoteFromJSONString(string jsonData)
        {
            JObject jObj = JObject.Parse(jsonData);
            // Expects a root object whose measures array holds one object per note; the return
            // value is always null.
            JArray noteJArr = (JArray)jObj["measures"];
            //遍历当前批注队列，如果当前没有相同的批注，则创建
            foreach (JObject annotationJObject in noteJArr)//Ann
            {
                InitThreeDGesturesNote(annotationJObject);
            }
            return null;
        }

        private bool InitThreeDGesturesNote(JObject annotationJObject)
        {
            JObject attributes = (JObject)annotationJObject["attributes"];

            String guid = attributes["guid"]?.ToString();

            // A note whose GUID matches an existing measure is skipped, so repeated reads do not
            // duplicate notes.
            if (isContainsNote(guid))
            {
                return false;
            }
            JArray linesJArr = new JArray();

            //使用新JSON方式读取
            linesJArr = (JArray)annotationJObject["lines"];
            List<string> groupsPntList = new List<string>();
            List<int> widthGroup = new List<int>();
            List<Color> colorGroup = new List<Color>();
            // This is a viewer-wide setting, so with several notes the last one processed decides
            // it. A missing key converts to false.
            this._viewControl.GetParameters().SetIsShowSpacePoint(Convert.ToBoolean(annotationJObject["showSpacePoint"]));
            // Builds three parallel arrays with one entry per line: the points text, the integer
            // width and an RGBA color. Example: {"width": 3, "color": [1, 0, 0, 1]} adds 3 to the
            // widths and r=1, g=0, b=0, a=1 to the colors.
            for (int lineIndex = 0; lineIndex < linesJArr.Count; lineIndex++)
            {
                JObject lineJObject = (JObject)linesJArr[lineIndex];
                String pntStr = lineJObject["points"].ToString();
                groupsPntList.Add(pntStr);
                int width = Convert.ToInt32(lineJObject["width"].ToString());
                widthGroup.Add(width);
                Color lineColor = new Color();
                lineColor.m_r = Convert.ToSingle(lineJObject["color"][0].ToString());
                lineColor.m_g = Convert.ToSingle(lineJObject["color"][1].ToString());
                lineColor.m_b = Convert.ToSingle(lineJObject["color"][2].ToString());
                lineColor.m_a = Convert.ToSingle(lineJObject["color"][3].ToString());
                colorGroup.Add(lineColor);


            }
            SThreeDGestureNote threeDGestureNote = new SThreeDGestureNote();
            // Only a note that was created successfully gets its ID, author and GUID and is
            // registered. It goes to the measure manager rather than NoteManager, and the measure
            // manager is also where isContainsNote looks.
            if (threeDGestureNote.Create3DGestureNoteWithArray(groupsPntList.ToArray(), colorGroup.ToArray(), widthGroup.ToArray(), this._viewControl.GetNViewer()))
            {
                int id = Convert.ToInt32(annotationJObject["id"]);
                threeDGestureNote.SetCreateID((UInt64)id);
                threeDGestureNote.SetAuthor(attributes["author"]?.ToString());
                threeDGestureNote.SetGUID(attributes["guid"]?.ToString());
                var manager = _viewControl.GetMeasureManager();
                _viewControl.NativeShapeManager.AddShape(threeDGestureNote.GetID(), threeDGestureNote);
                manager.Add(threeDGestureNote);
                _viewControl.Refresh();
            }

            // Both paths return false, and the caller ignores the result.
            return false;
        }
        public bool isContainsNote(string guID)
        {
            // A null guID never matches, because Equals with null returns false.
            if (_viewControl.GetMeasureManager().GetMeasures().Exists(p => p.GetGUID().Equals(guID)))
            {
                return true;
            }
            return false;
        }
    }
}
