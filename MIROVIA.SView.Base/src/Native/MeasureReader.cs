/*
 * Loads saved measurements into the 3D view from JSON. The JSON comes either from a ".measure"
 * entry inside the model's zip package or from a standalone ".measure" file. Both ReadMeasureFile
 * overloads fill the shared measureStream and then call InitMeasures, which rewinds it, reads the
 * text and hands it to CreateMasuresFromJson. That method opens one undo record and builds each
 * entry of the "measures" array through InitMeasure, which picks a distance, angle or diameter
 * class by type code, fills in text, lines, points and attributes, and registers the result with
 * the measure manager, the shape manager and the undo recorder. Every measure handled, new or
 * already loaded, is also appended to TempAddMeasureList.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Runtime.Serialization.Json;
using System.IO;
using SyriNex;
using M3DCLI;

using Ionic.Zip;
using MIROVIA.SView.Base.Utils;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Native {
    public class MeasureReader {
        /// <summary>
        /// View control the reader was built for; it supplies the viewer, the undo recorder, the
        /// shape manager and the model path.
        /// </summary>
        private SViewControl _viewControl;
        private MeasureManager _measureManager;
        /// <summary>
        /// Model package path copied from ReadFilePath at construction, so a later change of that
        /// property does not reach this reader.
        /// </summary>
        private string svlxFile;

        /// <summary>
        /// Set by ReadMeasureFile to the svlxFile path with its extension replaced by ".measure".
        /// </summary>
        private string measureFile;
        private string measureFileName;
        /// <summary>
        /// Holds the raw JSON between a ReadMeasureFile call and InitMeasures; null means there is
        /// nothing to load.
        /// </summary>
        private MemoryStream measureStream;
        /// <summary>
        /// Collects every measure InitMeasure handles, including ones skipped as duplicates.
        /// Nothing in this class clears it, so it grows across reads until a caller replaces it
        /// through the setter.
        /// </summary>
        private List<SMeasure> tempAddMeasureList = new List<SMeasure>();
        public List<SMeasure> TempAddMeasureList {
            get { return tempAddMeasureList; }
            set { tempAddMeasureList = value; }
        }

        public MeasureReader(SViewControl viewControl) {
            this._viewControl = viewControl;
            this._measureManager = viewControl.GetMeasureManager();
            this.svlxFile = viewControl.ReadFilePath;
        }
        
        /// <summary>
        /// Returns 0 when the package opened and -1 when opening or extracting threw; in both cases
        /// InitMeasures still runs.
        /// </summary>
        public int ReadMeasureFile() {
            int ret = 0;
            // For example "D:\models\pump.svlx" becomes "D:\models\pump.measure". The path must
            // contain a '.', because this runs outside the try block.
            measureFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".measure";

            //去掉文件路径，只香菇文件名
            int pos = (measureFile).LastIndexOf('\\');
            // Keeps only the text after the last backslash, so the example gives "pump.measure";
            // with no backslash pos is -1 and the whole string is kept.
            measureFileName = measureFile.Substring(pos + 1, measureFile.Length - pos - 1);
            try {
                using (ZipFile zipFile = new ZipFile(svlxFile, System.Text.Encoding.UTF8)) {
                    ICollection<ZipEntry> entries = zipFile.Entries;
                    ZipEntry zipMeasureEntry = null;
                    // The first entry wins that either has the exact expected name or simply ends
                    // in ".measure", so a package whose measure entry has a different base name
                    // still loads.
                    foreach (ZipEntry item in entries) {
                        // Text after the last dot of the entry name; a name with no dot yields the
                        // whole name.
                        String extension = item.FileName.Substring(item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1);
                        if (item.FileName == measureFileName || extension == "measure") {
                            zipMeasureEntry = item;
                            break;
                        }
                    }
                    if (zipMeasureEntry != null) {
                        // A fresh stream is created only when an entry matched.
                        measureStream = new MemoryStream();
                        zipMeasureEntry.Extract(measureStream);
                    }
                }
            } catch (Exception) {
                measureStream = null;
                ret = -1;
            }
            InitMeasures();
            return ret;
        }
         
        /// <summary>
        /// Loads a standalone file. The extension must be exactly "measure" (case-sensitive),
        /// otherwise the stream stays null and nothing is imported. Always returns 0.
        /// </summary>
        public int ReadMeasureFile(string fileName) {
            int ret = 0;

            // Cleared first so that an earlier read is not imported again when the name does not
            // match.
            measureStream = null;
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "measure") {
                measureStream = new MemoryStream();
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                byte[] data = new byte[fs.Length];
                // Reads the whole file into one in-memory buffer; the length is cast to int, so
                // the file must fit in an int-sized array.
                fs.Read(data, 0, (int)fs.Length);
                measureStream.Write(data, 0, (int)fs.Length);
                fs.Close();
            }

            InitMeasures();
            return ret;
        }

        /// <summary>
        /// Decodes the stream as text and imports it; does nothing when measureStream is null and
        /// always returns 0.
        /// </summary>
        private int InitMeasures() {
            int ret = 0;
            if (measureStream != null) {
                // Extract and Write both leave the position at the end, so the stream must be
                // rewound before reading.
                measureStream.Seek(0, SeekOrigin.Begin);
                string sData = new StreamReader(measureStream).ReadToEnd();
                this.CreateMasuresFromJson(sData);
            }
            return ret;
        }


        /// <summary>
        /// Expects a top-level object with a "measures" array. All imported measures share one undo
        /// record, so a single undo removes the whole import.
        /// </summary>
        public void CreateMasuresFromJson( string jsonData) {
            JArray measuresArray = (JArray)JObject.Parse(jsonData)["measures"];
            this._viewControl.GetUnDoRecorder().BeginRecord(MIROVIA.SView.Base.Utils.ControlResource.FindString("UnDoName_ImportMeasure"));
            try {
                foreach (JObject measureJObject in measuresArray) {
                    InitMeasure(measureJObject);
                }
            } finally {
                // In finally so the undo record is closed even when one measure fails to parse and
                // the exception leaves the loop.
                this._viewControl.GetUnDoRecorder().EndRecord(true);
            }
        }

        /// <summary>
        /// Imports one measure object directly, without opening an undo record around it.
        /// </summary>
        public void CreateSingleMeasureFromJson(string jsonData) {
            JObject singleMeasure = JObject.Parse(jsonData);
            InitMeasure(singleMeasure);
        }

        /// <summary>
        /// Returns true when the measure was created or was already present, and false when the
        /// type is unknown or native creation fails.
        /// </summary>
        private bool InitMeasure(JObject measureJObject) {
            bool ret = false;
            SMeasure measure = null;
            /// 判断测量是否已经被加载过，通过createID判断
            ulong createID = Convert.ToUInt64(measureJObject["createID"].ToString());
            // A measure whose createID already exists is not created again; the existing one is
            // reported through TempAddMeasureList instead.
            if (this._measureManager.GetMeasures().Exists(p => p.GetCreateID().Equals(createID))) {
                this.TempAddMeasureList.Add(_measureManager.GetMeasureById(createID));
                return true;
            }

            #region 根据不同测量类型添加测量
            // Both "type" and "Type" are accepted, lower case first. With neither key the base
            // type stays, which matches no branch below and ends in a false return.
            int type = SMeasure.MEASURE_TYPE_BASE;

            if (measureJObject["type"] != null) {
                type = Convert.ToInt32(measureJObject["type"].ToString());
            } else if (measureJObject["Type"] != null) {
                type = Convert.ToInt32(measureJObject["Type"].ToString());
            }

            // Ten type codes, including length and arc, map to the distance class; three map to
            // the angle class; diameter and radius map to the diameter class.
            if (type == SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE
                || type == SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE || type == SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE 
                || type == SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE || type == SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE
                || type == SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE || type == SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE 
                || type == SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE || type == SMeasure.MEASURE_TYPE_LENGTH
                || type == SMeasure.MEASURE_TYPE_ARC)
            {
                measure = new SMeasureDistance();
            }
            else if (type == SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE || type == SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE|| type == SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
            {
                measure = new SMeasureAngle();
            }
            else if (type == SMeasure.MEASURE_TYPE_DIAMETRE || type == SMeasure.MEASURE_TYPE_RADIUS)
            {
                measure = new SMeasureDiametre();
            }
            #endregion
            if (measure == null) {
                return false;
            }
            measure.SetMeasureType(type);
            ((SViewShape)measure).SetView(this._viewControl.GetNViewer());
            // The native object is created before any properties are set, so on failure nothing
            // has been registered yet.
            ret = measure.CreateMeasure();
            if (!ret) {
                return ret;
            }
            measure.SetCreateID(Convert.ToUInt64(measureJObject["createID"].ToString()));
            #region 设置测量属性
            string text = "";
            if (measureJObject["text"] != null) {
                text = measureJObject["text"].ToString();
            } else if (measureJObject["Text"] != null) {
                text = measureJObject["Text"].ToString();
            }

            // Only the lower-case "position" key is read; without it the label gets an unfilled
            // Vector3.
            Vector3 textPos = new Vector3();
            if (measureJObject["position"] != null) {
                textPos.m_x = Convert.ToSingle(measureJObject["position"][0].ToString());
                textPos.m_y = Convert.ToSingle(measureJObject["position"][1].ToString());
                textPos.m_z = Convert.ToSingle(measureJObject["position"][2].ToString());
            }
            measure.AddImageBoard(text, textPos);

            /// 加载Lines
            foreach (JObject sonLine in measureJObject["lines"] as JArray) { 
                string name = sonLine["name"].ToString();

                Vector3 startPoint = new Vector3();
                JArray startPointJArray = null;
                if (sonLine["startPoint"] != null) {
                    startPointJArray = sonLine["startPoint"] as JArray;
                } else if (sonLine["StartPoint"] != null) {
                    startPointJArray = sonLine["StartPoint"] as JArray;
                }
                if (startPointJArray != null) {
                    startPoint.m_x = Convert.ToSingle(startPointJArray[0].ToString());
                    startPoint.m_y = Convert.ToSingle(startPointJArray[1].ToString());
                    startPoint.m_z = Convert.ToSingle(startPointJArray[2].ToString());
                }

                Vector3 endPoint = new Vector3();
                JArray endPointJArray = null;
                if (sonLine["endPoint"] != null) {
                    endPointJArray = sonLine["endPoint"] as JArray;
                } else if (sonLine["EndPoint"] != null) {
                    endPointJArray = sonLine["EndPoint"] as JArray;
                }
                if (endPointJArray != null) {
                    endPoint.m_x = Convert.ToSingle(endPointJArray[0].ToString());
                    endPoint.m_y = Convert.ToSingle(endPointJArray[1].ToString());
                    endPoint.m_z = Convert.ToSingle(endPointJArray[2].ToString());
                }

                Color lineColor = new Color();
                JArray colorJArray = null;
                if (sonLine["color"] != null) {
                    colorJArray = sonLine["color"] as JArray;
                } else if (sonLine["Color"] != null) {
                    colorJArray = sonLine["Color"] as JArray;
                }
                if (colorJArray != null) {
                    lineColor.m_r = Convert.ToSingle(colorJArray[0].ToString());
                    lineColor.m_g = Convert.ToSingle(colorJArray[1].ToString());
                    lineColor.m_b = Convert.ToSingle(colorJArray[2].ToString());
                    // Colors carry four components in r, g, b, a order.
                    lineColor.m_a = Convert.ToSingle(colorJArray[3].ToString());
                }

                SLine line = new SLine(name, startPoint, endPoint, lineColor);
                measure.AddLines(line);
            }

            /// 加载Points
            foreach (JObject sonPoint in measureJObject["points"] as JArray) {
                // Point "type" and "size" have no upper-case fallback and are read
                // unconditionally.
                int pointType = Convert.ToInt32(sonPoint["type"].ToString());
                float pointSize = Convert.ToSingle(sonPoint["size"].ToString());

                Vector3 pointVector = new Vector3();
                JArray pJArray = null;
                if (sonPoint["point"] != null) {
                    pJArray = sonPoint["point"] as JArray;
                } else if (sonPoint["Point"] != null) {
                    pJArray = sonPoint["Point"] as JArray;
                }
                if (pJArray != null) {
                    pointVector.m_x = Convert.ToSingle(pJArray[0].ToString());
                    pointVector.m_y = Convert.ToSingle(pJArray[1].ToString());
                    pointVector.m_z = Convert.ToSingle(pJArray[2].ToString());
                }

                SPoint point = new SPoint(pointVector, pointType, pointSize);
                measure.AddPoints(point);
            }

            JObject attributesObject = (JObject)measureJObject["attributes"];
            // When "attributes" is missing, the ?. short-circuits the whole expression and null is
            // passed for both guid and author.
            measure.SetGUID(attributesObject?["guid"].ToString());
            measure.SetAuthor(attributesObject?["author"].ToString());

            #endregion

            
            // Registered in the measure manager, in the shape manager under its native ID, in the
            // caller's list and in the open undo record, in that order.
            this._measureManager.Add(measure);
            this._viewControl.NativeShapeManager.AddShape(measure.GetID(), measure);
            this.TempAddMeasureList.Add(measure);
            this._viewControl.GetUnDoRecorder().CreateMeasure(measure);
            return ret;
        }

    }
}
