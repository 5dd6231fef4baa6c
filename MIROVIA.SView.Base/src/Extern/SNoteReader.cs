/*
 * Loads annotations from JSON, either from an entry inside the archive the view control was opened
 * from or from a loose .annotation file, and turns each JSON object into an SAnnotation. Both
 * ReadAnnotationFile overloads only fill annotationStream and then call InitAnnotations, which
 * rewinds the stream and passes its text to CreateAnnotationFromJSONString. That method walks the
 * "annotations" array and calls InitAnnotation for each item. Each new annotation is appended to
 * readerNoteList and, when a note manager is present and ModifyObject succeeds, registered with
 * it; items whose createID the manager already holds are skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using M3DCLI;
using SyriNex;
using Ionic.Zip;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Bson;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 标记读取类
    /// </summary>
    public class SNoteReader
    {
        //标记管理类对象
        private SNoteManager sManager;
        private SViewControl _viewControl;
        //svlx文件路径
        private string svlxFile;
        //标记文件,视图文件流的文件名
        private string fileName;
        private string annotationFile;
        private string annotationFileName;
        /// <summary>
        /// Filled by either ReadAnnotationFile overload and consumed by InitAnnotations; the
        /// archive overload does not reset it first, so a reused reader keeps the previous stream
        /// when no entry is found.
        /// </summary>
        private MemoryStream annotationStream;

        /// <summary>
        /// Collects every annotation InitAnnotation created on this instance, across all reads,
        /// including ones the note manager did not take.
        /// </summary>
        public List<SAnnotation> readerNoteList = new List<SAnnotation>();
        /// <summary>
        /// 构造方法
        /// </summary>
        public SNoteReader()
        {
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="viewControl">外部viewControl对象</param>
        public SNoteReader(SViewControl viewControl)
        {
            // The parameterless constructor leaves the control, note manager and path null, so
            // such an instance can only use the string overload and the JSON-string methods, and
            // InitAnnotation then does no duplicate check and no registration.
            _viewControl = viewControl;
            sManager = viewControl.NoteManager;
            svlxFile = viewControl.ReadFilePath;
        }

        /// <summary>
        /// 读取标记文件，有上下文的时候，使用本方法
        /// </summary>
        /// <returns>读取是否成功</returns>
        public int ReadAnnotationFile()
        {
            int result = 0;
            // Derives the expected entry name from the opened file: C:\models\part.svlx gives
            // C:\models\part.annotation, and the following step keeps the text after the last
            // backslash, part.annotation.
            annotationFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + @".annotation";
            annotationFileName = annotationFile.Substring(annotationFile.LastIndexOf('\\') + 1, annotationFile.Length - annotationFile.LastIndexOf('\\') - 1);

            //尝试读取包含外部模型的文件，svlx文件视图文件为外部读取使用
            try
            {
                using (ZipFile viewFileZip = new ZipFile(svlxFile, System.Text.Encoding.GetEncoding("UTF-8")))
                {
                    ICollection<ZipEntry> files = viewFileZip.Entries;

                    ZipEntry target = null;
                    foreach (ZipEntry entry in files)
                    {
                        // The extension is the text after the last dot; for an entry name with no
                        // dot LastIndexOf returns -1 and the whole name is used.
                        string extension = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                        // The first entry that matches the derived name or has the annotation
                        // extension wins, so with several .annotation entries whichever is listed
                        // first is read.
                        if (entry.FileName == annotationFileName || extension == "annotation")
                        {
                            target = entry;
                            break;
                        }
                    }
                    if (target != null)
                    {
                        annotationStream = new MemoryStream();
                        // Writing leaves the stream position at the end; InitAnnotations rewinds
                        // it before reading.
                        target.Extract(annotationStream);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            //解析获得annotation对象
            InitAnnotations();

            // result is never changed, so both overloads return 0 whether or not anything was
            // read.
            return result;
        }

        /// <summary>
        /// 读取标记文件,没有上下文的时候使用本方法。比如在插件API中使用
        /// </summary>
        /// <param name="fileName">标记文件路径</param>
        /// <returns>读取是否成功</returns>
        public int ReadAnnotationFile(string fileName)
        {
            int result = 0;
            // Cleared first so a path that is not an annotation file, or a failed read, leaves
            // nothing for InitAnnotations to parse.
            annotationStream = null;
            // Compares the text after the last dot case-sensitively, so part.ANNOTATION is not
            // read.
            if (fileName.Substring((fileName.LastIndexOf('.') + 1)) == "annotation")
            {
                try
                {
                    annotationStream = new MemoryStream();

                    // The whole file is read into a byte array sized to its length and copied into
                    // the memory stream.
                    FileStream jsonFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    byte[] fileBytes = new byte[jsonFileStream.Length];
                    jsonFileStream.Read(fileBytes, 0, (int)jsonFileStream.Length);
                    annotationStream.Write(fileBytes, 0, (int)jsonFileStream.Length);
                    jsonFileStream.Close();
                }
                catch (Exception ex)
                {
                    // Dropping the partial stream on any I/O error means nothing is parsed.
                    annotationStream = null;
                }
            }
            //解析获得annotation对象
            InitAnnotations();

            return result;
        }

        /// <summary>
        /// 根据流文件创建标记对象
        /// </summary>
        /// <returns>结果暂留</returns>
        private int InitAnnotations()
        {
            int result = 0;
            if (annotationStream != null)
            {
                annotationStream.Seek(0, SeekOrigin.Begin);
                // StreamReader decodes as UTF-8 by default and honours a byte-order mark when one
                // is present.
                string jsonStr = new StreamReader(annotationStream).ReadToEnd();

                CreateAnnotationFromJSONString(jsonStr);
            }
            return result;
        }

        public void CreateAnnotationFromJSONString(string jsonData)
        {
            // The JSON must be an object whose "annotations" member is an array of objects; if the
            // member is missing root is null and the foreach throws, and a non-object element
            // fails the cast.
            JArray root = (JArray)JObject.Parse(jsonData)["annotations"];
            foreach (JObject annotationJObject in root)
            {
                InitAnnotation(annotationJObject);
            }
        }

        /// <summary>
        /// Parses a single annotation object rather than the wrapped array and returns the built
        /// annotation, or null when it has no type or its createID is already in the note manager.
        /// </summary>
        public SAnnotation CreateSingleAnnotationFromJson(string jsonData)
        {
            JObject annotationJObject = JObject.Parse(jsonData);

            return InitAnnotation(annotationJObject);
        }

        /// <summary>
        /// 标记初始化方法
        /// </summary>
        /// <param name="annotationJObject">标记的Json对象</param>
        /// <returns>标记对象</returns>
        private SAnnotation InitAnnotation(JObject annotationJObject)
        {
            // Objects with no type member are rejected before anything is created.
            if (annotationJObject["type"] == null)
            {
                return null;
            }
            int type = Convert.ToInt32(annotationJObject["type"]);
            // The duplicate check reads createID as Int32, so a createID above 2147483647 makes
            // Convert.ToInt32 throw before any annotation is built.
            Int32 id = Convert.ToInt32(annotationJObject["createID"]);
            if (sManager == null || !sManager.isContainsNote(id))
            {
                SAnnotation create = new SAnnotation();
                // The object is created first, then filled by the setters, then passed to
                // ModifyObject, whose result decides registration; new setters belong between
                // those two calls.
                create.CreateObject();
                // With no view control the view is set to null.
                create.SetView(_viewControl?.GetNViewer());

                create.SetCreateID(Convert.ToUInt64(annotationJObject["createID"].ToString()));
                if (annotationJObject["type"] == null)
                {
                    create.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_BASE);
                }
                else
                {
                    create.SetAnnotationType(Convert.ToInt32(annotationJObject["type"].ToString()));
                }
                // Every member read from here to the positions is required: a missing text, flag,
                // colour or position member throws a NullReferenceException out of InitAnnotation.
                // Booleans are converted through their text, so JSON true becomes "True", which
                // Convert.ToBoolean accepts.
                create.SetText(annotationJObject["text"].ToString());
                create.SetHaveLenderLine(Convert.ToBoolean(annotationJObject["leaderLine"].ToString()));
                create.SetHaveEnvelope(Convert.ToBoolean(annotationJObject["envelope"].ToString()));
                create.SetHaveStub(Convert.ToBoolean(annotationJObject["stub"].ToString()));
                create.SetFixed(Convert.ToBoolean(annotationJObject["fixed"].ToString()));


                Color frameColor = new Color();
                // Colours are four-element arrays in r, g, b, a order and positions three-element
                // arrays in x, y, z order, each value parsed from its text with Convert.ToSingle.
                frameColor.m_r = Convert.ToSingle(annotationJObject["frameColor"][0].ToString());
                frameColor.m_g = Convert.ToSingle(annotationJObject["frameColor"][1].ToString());
                frameColor.m_b = Convert.ToSingle(annotationJObject["frameColor"][2].ToString());
                frameColor.m_a = Convert.ToSingle(annotationJObject["frameColor"][3].ToString());

                create.SetFrameColor(frameColor);

                Color fillColor = new Color();
                fillColor.m_r = Convert.ToSingle(annotationJObject["fillColor"][0].ToString());
                fillColor.m_g = Convert.ToSingle(annotationJObject["fillColor"][1].ToString());
                fillColor.m_b = Convert.ToSingle(annotationJObject["fillColor"][2].ToString());
                fillColor.m_a = Convert.ToSingle(annotationJObject["fillColor"][3].ToString());

                create.SetFillColor(fillColor);


                Vector3 annotationPos = new Vector3();
                annotationPos.m_x = Convert.ToSingle(annotationJObject["annotationPos"][0].ToString());
                annotationPos.m_y = Convert.ToSingle(annotationJObject["annotationPos"][1].ToString());
                annotationPos.m_z = Convert.ToSingle(annotationJObject["annotationPos"][2].ToString());

                create.SetAnnotationPos(annotationPos);


                Vector3 center = new Vector3();
                center.m_x = Convert.ToSingle(annotationJObject["centerPos"][0].ToString());
                center.m_y = Convert.ToSingle(annotationJObject["centerPos"][1].ToString());
                center.m_z = Convert.ToSingle(annotationJObject["centerPos"][2].ToString());

                create.SetCenterPos(center);

                // attributes is optional: when it is missing both setters receive null, but when
                // present both guid and author must exist.
                JObject attributes = (JObject)annotationJObject["attributes"];

                create.SetGUID(attributes?["guid"].ToString());
                create.SetAuthor(attributes?["author"].ToString());


                // Only annotations that ModifyObject accepts are registered with the note manager,
                // yet every created one is still added to readerNoteList and returned.
                if (create.ModifyObject())
                {
                    sManager?.Add(create);
                }

                readerNoteList.Add(create);
                return create;
            }
            // null here means the createID is already held by the note manager.
            return null;
        }
    }
}
