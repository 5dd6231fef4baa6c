/*
 * Loads annotations from one of two sources: an entry inside the zip archive at the view control's
 * read path, or a standalone .annotation file. Both paths copy the content into a memory stream.
 * InitAnnotations then parses the JSON annotations array and builds one native annotation per
 * element inside a single undo recording. A built annotation is added to the control's annotation
 * manager and registered with the undo recorder only if the native object accepts its properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.IO;
using Ionic.Zip;

namespace MIROVIA.SView.Base.Extern
{
    public class SAnnotationReader
    {
        /// <summary>
        /// Calls below use ?. on this field, so viewer assignment and undo recording are skipped
        /// when it is null.
        /// </summary>
        private SViewControl _viewControl;
        private SAnnotationManager sManager;
        private string svlxFile;
        private string annotationFile;
        private string annotationFileName;
        /// <summary>
        /// Holds the content to parse. When no stream has been set, nothing is imported.
        /// </summary>
        private MemoryStream annotationStream;

        public SAnnotationReader()
        {
        }

        public SAnnotationReader(SViewControl viewControl)
        {
            this._viewControl = viewControl;
            // The manager and archive path are captured now, so later changes to the control's
            // read path are not seen.
            this.sManager = viewControl.AnnotationManager;
            this.svlxFile = viewControl.ReadFilePath;
        }

        public int ReadAnnotationFile()
        {
            int result = 0;

            // Example: a read path of C:\data\part.svlx gives annotationFile
            // C:\data\part.annotation and annotationFileName part.annotation.
            annotationFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".annotation";
            annotationFileName = annotationFile.Substring(annotationFile.LastIndexOf('\\') + 1, annotationFile.Length - annotationFile.LastIndexOf('\\') - 1);
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    ICollection<ZipEntry> entrys = zipFile.Entries;
                    ZipEntry annotaionEntry = null;

                    foreach (ZipEntry entry in entrys)
                    {
                        // The extension is the text after the last dot. For an entry name with no
                        // dot, LastIndexOf gives -1, so the whole name is used.
                        string extension = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                        // Takes the first entry, in archive order, that matches either by exact
                        // name or by the annotation extension.
                        if (entry.FileName == annotationFileName || extension == "annotation")
                        {
                            annotaionEntry = entry;
                            break;
                        }
                    }

                    if (null != annotaionEntry)
                    {
                        annotationStream = new MemoryStream();
                        // The entry is copied into memory while the archive is still open, so
                        // parsing can happen after the archive is disposed.
                        annotaionEntry.Extract(annotationStream);
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // Runs even when opening the archive threw, since every exception above is swallowed.
            InitAnnotations();

            return result;
        }

        public int ReadAnnotationFile(String fileName)
        {
            int result = 0;
            // Reset first, so a file name without the annotation extension imports nothing.
            this.annotationStream = null;
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "annotation")
            {
                annotationStream = new System.IO.MemoryStream();
                // The whole file is read into a byte array and copied into the memory stream.
                System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] tempByArray = new byte[fs.Length];
                fs.Read(tempByArray, 0, (int)fs.Length);
                annotationStream.Write(tempByArray, 0, (int)fs.Length);
                fs.Close();
            }

            //Read Annotations
            InitAnnotations();
            return result;
        }

        private int InitAnnotations()
        {
            int result = 0;

            if (null != annotationStream)
            {
                // The rewind is needed because writing or extraction left the stream position at
                // the end.
                annotationStream.Seek(0, System.IO.SeekOrigin.Begin);
                // Expects a top-level JSON object with an annotations key holding an array of
                // annotation objects.
                Newtonsoft.Json.Linq.JArray Annotations = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(annotationStream).ReadToEnd())["annotations"];

                // Every annotation created below falls inside one BeginRecord/EndRecord pair,
                // labelled by a resource string.
                this._viewControl?.GetUnDoRecorder().BeginRecord(Utils.ControlResource.FindString("UnDoName_ImportAnnotation"));
                try
                {
                    foreach (Newtonsoft.Json.Linq.JObject annotation in Annotations)
                    {
                        InitAnnotation(annotation);
                    }
                }
                finally
                {
                    // finally closes the recording even if an element fails, so annotations built
                    // before the failure stay recorded.
                    this._viewControl?.GetUnDoRecorder().EndRecord(true);
                }
            }

            return result;
        }

        private int InitAnnotation(Newtonsoft.Json.Linq.JObject annotationJObject)
        {
            int result = 0;
            M3DCLI.SAnnotation annotation = new M3DCLI.SAnnotation();
            // The native object is created first. Its properties are then set one by one and
            // committed by ModifyObject below.
            annotation.CreateObject();
            annotation.SetView(_viewControl?.GetNViewer());

            // Required keys are read with the indexer. A missing key yields null, ToString then
            // throws, and the import stops at this element.
            annotation.SetCreateID(Convert.ToUInt64(annotationJObject["createID"].ToString()));
            // type is the only optional key here; when it is absent, the base annotation type is
            // used.
            if (null == annotationJObject["type"])
            {
                annotation.SetAnnotationType(M3DCLI.SAnnotation.ANNOTATION_TYPE_BASE);
            }
            else
            {
                annotation.SetAnnotationType(Convert.ToInt32(annotationJObject["type"].ToString()));
            }
            annotation.SetText(annotationJObject["text"].ToString());
            annotation.SetHaveLenderLine(Convert.ToBoolean(annotationJObject["leaderLine"].ToString()));
            annotation.SetHaveEnvelope(Convert.ToBoolean(annotationJObject["envelope"].ToString()));
            annotation.SetHaveStub(Convert.ToBoolean(annotationJObject["stub"].ToString()));
            annotation.SetFixed(Convert.ToBoolean(annotationJObject["fixed"].ToString()));

            SyriNex.Color frameColor = new SyriNex.Color();
            // Colors are arrays of four numbers in r, g, b, a order; positions below use x, y, z.
            frameColor.m_r = Convert.ToSingle(annotationJObject["frameColor"][0].ToString());
            frameColor.m_g = Convert.ToSingle(annotationJObject["frameColor"][1].ToString());
            frameColor.m_b = Convert.ToSingle(annotationJObject["frameColor"][2].ToString());
            frameColor.m_a = Convert.ToSingle(annotationJObject["frameColor"][3].ToString());
            annotation.SetFrameColor(frameColor);

            SyriNex.Color fillColor = new SyriNex.Color();
            fillColor.m_r = Convert.ToSingle(annotationJObject["fillColor"][0].ToString());
            fillColor.m_g = Convert.ToSingle(annotationJObject["fillColor"][1].ToString());
            fillColor.m_b = Convert.ToSingle(annotationJObject["fillColor"][2].ToString());
            fillColor.m_a = Convert.ToSingle(annotationJObject["fillColor"][3].ToString());
            annotation.SetFillColor(fillColor);

            SyriNex.Vector3 annotationPos = new SyriNex.Vector3();
            annotationPos.m_x = Convert.ToSingle(annotationJObject["annotationPos"][0].ToString());
            annotationPos.m_y = Convert.ToSingle(annotationJObject["annotationPos"][1].ToString());
            annotationPos.m_z = Convert.ToSingle(annotationJObject["annotationPos"][2].ToString());
            annotation.SetAnnotationPos(annotationPos);

            SyriNex.Vector3 centerPos = new SyriNex.Vector3();
            centerPos.m_x = Convert.ToSingle(annotationJObject["centerPos"][0].ToString());
            centerPos.m_y = Convert.ToSingle(annotationJObject["centerPos"][1].ToString());
            centerPos.m_z = Convert.ToSingle(annotationJObject["centerPos"][2].ToString());
            annotation.SetCenterPos(centerPos);

            // broadPos is read only for fixed annotations, so non-fixed entries may leave it out.
            if (annotation.GetFixed())
            {
                SyriNex.Vector2 broadPos = new SyriNex.Vector2();
                broadPos.m_x = Convert.ToSingle(annotationJObject["broadPos"][0].ToString());
                broadPos.m_y = Convert.ToSingle(annotationJObject["broadPos"][1].ToString());
                annotation.SetBroadPos(broadPos);
            }

            // Only annotations the native side accepts are listed and recorded for undo; the
            // others are dropped.
            if (annotation.ModifyObject())
            {
                this.sManager.Add(annotation);
                this._viewControl?.GetUnDoRecorder().CreateAnnotation(annotation);
            }

            return result;
        }
    }
}
