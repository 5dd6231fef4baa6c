/*
 * Serialises a view control's geometry model tree to JSON and stores it inside a zip archive.
 * WriteFile collects the root's children and fillData turns each item into a JSON object,
 * recursing into groups. The result goes to a temporary .geometry file beside the archive.
 * AddFileToSVLX then removes existing geometry entries, adds the new file, saves the archive and
 * deletes the temporary file. The constructor's file name must contain a dot, since the temporary
 * name is derived from it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using MIROVIA.SView.Base;
using Ionic.Zip;
using SyriNex;
using M3DCLI;

namespace MIROVIA.SView.Base.GeometryModel
{

    public class GeometryWriter
    {
        private SViewControl _sviewControl;
        /// <summary>
        /// Path of the zip archive, which is also the base for the temporary .geometry path.
        /// </summary>
        private string svlxFileName;
        /// <summary>
        /// Full path of the temporary JSON file. WriteFile sets it and AddFileToSVLX uses it, so
        /// WriteFile must run first.
        /// </summary>
        private string geometryFile;
        private string geometryFileName;

        public GeometryWriter(SViewControl sviewControl, string fileName)
        {
            _sviewControl = sviewControl;
            svlxFileName = fileName;
        }

        public int WriteFile()
        {
            int result = 0;

            // Returns 0 here and when the manager is missing, the same value as a successful
            // write. Only a failed archive update gives -1.
            if (null == _sviewControl)
            {
                return result;
            }

            GeometryModelManager gMmanager = _sviewControl.GetGeometryModelManager();
            if (null == gMmanager)
            {
                return result;
            }

            // Example: D:\work\part.svlx gives D:\work\part.geometry and a geometryFileName of
            // part.geometry.
            geometryFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".geometry";
            geometryFileName = geometryFile.Substring(geometryFile.LastIndexOf('\\') + 1, geometryFile.Length - geometryFile.LastIndexOf('\\') - 1);

            ArrayList children = gMmanager.GetRoot().GetChildrenList();
            Newtonsoft.Json.Linq.JObject jObject = new Newtonsoft.Json.Linq.JObject();
            Newtonsoft.Json.Linq.JArray jArray = new Newtonsoft.Json.Linq.JArray();

            fillData(ref jArray, children);

            // Output shape is {"version":"1.0.0","geometry":[...]}, with one element per root
            // child.
            jObject.Add("version", new Newtonsoft.Json.Linq.JValue("1.0.0"));
            jObject.Add("geometry", jArray);

            string jstr = jObject.ToString();

            // The JSON is written to disk first because the archive update adds a file by its
            // path.
            System.IO.File.WriteAllText(geometryFile, jstr);

            result = AddFileToSVLX();
            return result;
        }

        /// <summary>
        /// Appends one JSON object per item of list to geoArray, in list order, and recurses for
        /// groups.
        /// </summary>
        void fillData(ref Newtonsoft.Json.Linq.JArray geoArray, ArrayList list)
        {
            if (null == _sviewControl.GetGeometryModelManager())
            {
                return;
            }
            foreach (Object geoItem in list)
            {
                Newtonsoft.Json.Linq.JObject jItem = new Newtonsoft.Json.Linq.JObject();
                // An item that is neither SBaseGeoData nor ScanBody still adds an empty object to
                // the array.
                if (geoItem is SBaseGeoData)
                {
                    // The cast selects the GetType declared on SBaseGeoData, which returns a
                    // ShapeType. Called on the object variable, it would be System.Object.GetType
                    // instead.
                    ShapeType type = ((SBaseGeoData)geoItem).GetType();
                    jItem.Add("type", (int)type);
                    jItem.Add("name", ((SBaseGeoData)geoItem).GetName());
                    jItem.Add("id", ((SBaseGeoData)geoItem).GetID());
                    jItem.Add("parentId", ((SBaseGeoData)geoItem).GetParentID());
                    // Every item carries type, name, id and parentId. The fields added next depend
                    // on the shape type; other types keep just those four.
                    if (type == ShapeType.SHAPE_POINT)
                    {
                        SPoint pointObj = (SPoint)geoItem;
                        Newtonsoft.Json.Linq.JArray jPosition = FormatPosition(pointObj.GetPoint()); ;
                        Newtonsoft.Json.Linq.JArray jColor = FormatColor(pointObj.GetColor());
                        // size holds the point size here, the width for lines and curves, and the
                        // pipe radius for scan bodies.
                        jItem.Add("size", pointObj.GetSize());
                        jItem.Add("style", pointObj.GetStyle());
                        jItem.Add("position", jPosition);
                        jItem.Add("color", jColor);
                    }
                    else if (type == ShapeType.CURVE_LINE)
                    {
                        SLine lineObj = (SLine)geoItem;
                        Newtonsoft.Json.Linq.JArray jStartPos = FormatPosition(lineObj.GetStartPoint());
                        Newtonsoft.Json.Linq.JArray jEndPos = FormatPosition(lineObj.GetEndPoint());
                        Newtonsoft.Json.Linq.JArray jColor = FormatColor(lineObj.GetColor());
                        jItem.Add("size", lineObj.GetWidth());
                        jItem.Add("style", lineObj.GetStyle());
                        jItem.Add("startPos", jStartPos);
                        jItem.Add("endPos", jEndPos);
                        jItem.Add("color", jColor);
                    }
                    else if (type == ShapeType.CURVE_POLYLINE)
                    {
                        SCurve curveObj = (SCurve)geoItem;
                        ArrayList pointArray = curveObj.GetPointList();
                        Newtonsoft.Json.Linq.JArray jColor = FormatColor(curveObj.GetColor());
                        Newtonsoft.Json.Linq.JArray jPoints = new Newtonsoft.Json.Linq.JArray();

                        // foreach casts each ArrayList element to Vector3, so a list holding any
                        // other type throws InvalidCastException.
                        foreach (Vector3 p in pointArray)
                        {
                            jPoints.Add(FormatPosition(p));
                        }

                        jItem.Add("size", curveObj.GetWidth());
                        jItem.Add("color", jColor);
                        jItem.Add("points", jPoints);
                        // Polylines and NURBS curves take style from GetLineStyle, while points
                        // and lines use GetStyle.
                        jItem.Add("style", curveObj.GetLineStyle());
                    }
                    else if (type == ShapeType.CURVE_NURBSCURVE)
                    {
                        SCurve curveObj = (SCurve)geoItem;
                        ArrayList pointArray = curveObj.GetPointList();
                        // NURBS curves write both lists, as points and as pathPoints.
                        ArrayList pathPointArray = curveObj.GetPathPointList();
                        Newtonsoft.Json.Linq.JArray jColor = FormatColor(curveObj.GetColor());
                        Newtonsoft.Json.Linq.JArray jPoints = new Newtonsoft.Json.Linq.JArray();
                        Newtonsoft.Json.Linq.JArray jPathPoints = new Newtonsoft.Json.Linq.JArray();

                        foreach (Vector3 p in pointArray)
                        {
                            jPoints.Add(FormatPosition(p));
                        }

                        foreach (Vector3 p in pathPointArray)
                        {
                            jPathPoints.Add(FormatPosition(p));
                        }

                        jItem.Add("size", curveObj.GetWidth());
                        jItem.Add("style", curveObj.GetLineStyle());
                        jItem.Add("color", jColor);
                        jItem.Add("points", jPoints);
                        jItem.Add("pathPoints", jPathPoints);
                    }
                    else if (type == ShapeType.VIRTUAL_GROUP)
                    {
                        ArrayList childList = ((SGeoGroup)geoItem).GetChildrenList();
                        Newtonsoft.Json.Linq.JArray jChild = new Newtonsoft.Json.Linq.JArray();
                        // Groups always get a children array: empty when the group has no
                        // children, otherwise filled recursively.
                        if (childList.Count > 0)
                        {
                            fillData(ref jChild, childList);
                        }
                        jItem.Add("children", jChild);
                    }
                }
                else if (geoItem is ScanBody)
                {
                    ScanBody scanBody = (ScanBody)geoItem;
                    ArrayList pointArray = scanBody.GetPointList();
                    Newtonsoft.Json.Linq.JArray jColor = FormatColor(scanBody.GetColor());
                    Newtonsoft.Json.Linq.JArray jPoints = new Newtonsoft.Json.Linq.JArray();

                    foreach (Vector3 p in pointArray)
                    {
                        jPoints.Add(FormatPosition(p));
                    }
                    // Scan bodies write the scanning-body shape type themselves and add pathType
                    // as an int.
                    jItem.Add("type", (int)ShapeType.SHAPE_SCANNINGBODY);
                    jItem.Add("name", scanBody.GetName());
                    jItem.Add("id", scanBody.GetID());
                    jItem.Add("parentId", scanBody.GetParentID());
                    jItem.Add("pathType", (int)scanBody.GetPathType());
                    jItem.Add("size", scanBody.GetPipeRadiu());
                    jItem.Add("color", jColor);
                    jItem.Add("points", jPoints);
                }
                geoArray.Add(jItem);
            }
        }

        int AddFileToSVLX()
        {
            int result = 0;
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    if (System.IO.File.Exists(geometryFile))
                    {
                        // Old geometry entries are removed before adding, so after saving the
                        // archive holds a single geometry entry.
                        RemoveFile(zipFile, "geometry");
                        zipFile.AddFile(geometryFile, "./");
                        zipFile.Save();
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception from opening, editing or saving the archive returns -1 and skips
                // the delete below.
                result = -1;
                return result;
            }
            // The temporary file is deleted only after a successful save.
            System.IO.File.Delete(geometryFile);

            return result;
        }

        void RemoveFile(ZipFile zipFile, string fileExt)
        {
            System.Collections.Generic.ICollection<ZipEntry> entrys = zipFile.Entries;
            // Entries are collected first and removed afterwards, so the Entries collection does
            // not change while it is being enumerated.
            List<ZipEntry> removeEntrys = new List<ZipEntry>();

            foreach (ZipEntry entry in entrys)
            {
                // Example: part.geometry gives geometry; a name with no dot gives the whole name,
                // which matches only if it is exactly geometry.
                string extension = entry.FileName.Substring(entry.FileName.LastIndexOf('.')+1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                if (extension == fileExt)
                {
                    removeEntrys.Add(entry);
                }
            }
            foreach (ZipEntry entry in removeEntrys)
            {
                zipFile.RemoveEntry(entry);
            }

        }

        Newtonsoft.Json.Linq.JArray FormatColor(SyriNex.Color color)
        {
            Newtonsoft.Json.Linq.JArray colorArray = new Newtonsoft.Json.Linq.JArray();
            // A null color gives an empty array instead of four components.
            if (null != color)
            {
                colorArray.Add(color.m_r);
                colorArray.Add(color.m_g);
                colorArray.Add(color.m_b);
                colorArray.Add(color.m_a);
            }
            return colorArray;
        }

        Newtonsoft.Json.Linq.JArray FormatPosition(SyriNex.Vector3 Pos)
        {
            Newtonsoft.Json.Linq.JArray posArray = new Newtonsoft.Json.Linq.JArray(); ;

            // A null position gives an empty array; otherwise x, y and z are added in that order.
            if (null != Pos)
            {
                posArray.Add(Pos.m_x);
                posArray.Add(Pos.m_y);
                posArray.Add(Pos.m_z);
            }

            return posArray;
        }
    }
}
