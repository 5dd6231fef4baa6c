/*
 * Loads the basic geometry stored in an SVLX package back into a GeometryModelManager.
 * ReadGeometryFile opens the package as a zip and copies its geometry entry into memory, and
 * InitGeometry parses that entry as JSON whose "geometry" array holds node objects. Each node is
 * rebuilt as a point, line, curve, scan body or group from its type code and attached under the
 * group named by its parentId, or at the tree root when no such group exists. Groups carry a
 * "children" array that is read recursively after the group itself is added, so nested nodes find
 * their parent group.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Ionic.Zip;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.GeometryModel
{
    public class GeometryReader
    {
        private GeometryModelManager _geoManager;
        private String svlxFileName;
        private String geometryFile;//当前SVLX对应的几何文件名
        /// <summary>
        /// Entry name without its directory, compared against the zip entry names.
        /// </summary>
        private String geometryFileName; 
        /// <summary>
        /// Holds the extracted entry; it stays null when no matching entry is found.
        /// </summary>
        private MemoryStream geometryStream;

        /// <summary>
        /// Only stores the manager and the package path; nothing is read until ReadGeometryFile is
        /// called.
        /// </summary>
        public GeometryReader(GeometryModelManager manager, string fileName)
        {
            _geoManager = manager;
            svlxFileName = fileName;
        }
        /// <summary>
        /// 从SVLX中读出geometry数据
        /// </summary>
        public int ReadGeometryFile()
        {
            // Example: C:\data\part.svlx gives geometryFile C:\data\part.geometry and
            // geometryFileName part.geometry; only a backslash is treated as a path separator.
            geometryFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".geometry";
            geometryFileName = geometryFile.Substring(geometryFile.LastIndexOf('\\') + 1, geometryFile.Length - geometryFile.LastIndexOf('\\') - 1);
            try
            {
                using (ZipFile zip = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    System.Collections.Generic.ICollection<ZipEntry> files=zip.Entries;
                    ZipEntry zipFile = null;
                    // Uses whichever entry comes first in the archive whose name equals the
                    // expected name or whose extension is "geometry".
                    foreach (ZipEntry zipEntry in files)
                    {
                        String extName = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1, zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1);
                        if (zipEntry.FileName == geometryFileName || extName =="geometry")
                        {
                            zipFile = zipEntry;
                            break;
                        }
                    }
                    if (zipFile != null)
                    {
                        geometryStream = new MemoryStream();
                        zipFile.Extract(geometryStream);
                    }
                }
            }
            catch (System.Exception)
            {
                return 0;
            }
            // 1 is returned whenever the archive was read, even if no geometry entry was found;
            // JSON errors from InitGeometry are outside the try and reach the caller.
            InitGeometry();
            return 1;
        }
        private int InitGeometry()
        {
            int result = 0;
            if (geometryStream != null)
            {
                // Extract leaves the position at the end of the stream, so it is rewound before
                // reading.
                geometryStream.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(geometryStream);
                string json = sr.ReadToEnd();
                JObject jobj = JObject.Parse(json);
                JArray childrens = (JArray)jobj["geometry"];
                foreach (JObject jChild in childrens)
                {
                    InitGeometry(jChild);
                }
            }
            return result;
        }

        private void InitGeometry(JObject job)
        {
            // Every node needs type, name, id and parentId. The parent lookup is cast to
            // SGeoGroup, so parentId must name a group or be absent from the tree.
            int type = int.Parse(job["type"].ToString());
            string name = job["name"].ToString();
            ulong id = ulong.Parse(job["id"].ToString());
            ulong parentId = ulong.Parse(job["parentId"].ToString());
            M3DCLI.SGeoGroup parentGroup = (M3DCLI.SGeoGroup)_geoManager.GetGeoDataByID(parentId);
            if ((int)M3DCLI.ShapeType.SHAPE_POINT == type)
            {
                Color color = ParseColor((JArray)job["color"]);
                Vector3 postion = ParseVector3((JArray)job["position"]);
                M3DCLI.SPoint pt = new M3DCLI.SPoint();
                pt.SetName(name);
                pt.SetID(id);
                pt.SetParentID(parentId);
                pt.SetPoint(postion);
                pt.SetColor(color);
                pt.SetSize(Convert.ToSingle(job["size"]));
                pt.SetStyle(Convert.ToInt32(job["style"]));
                // When the parent group is known, the node is attached under it by ID; an unknown
                // parentId puts the node at the root.
                if (parentGroup != null)
                {
                    this._geoManager.AddGeoDataByID(parentId, pt);
                }
                else
                {
                    _geoManager.AddGeoDataTreeRoot(pt);
                }
            }
            else if ((int)M3DCLI.ShapeType.CURVE_LINE == type)
            {
                Color color = ParseColor((JArray)job["color"]);
                Vector3 startPtisition = ParseVector3((JArray)job["startPos"]);
                Vector3 endPtisition = ParseVector3((JArray)job["endPos"]);
                M3DCLI.SLine line = new M3DCLI.SLine();
                line.SetName((name));
                line.SetID((id));
                line.SetParentID((parentId));
                line.SetStartPoint((startPtisition));
                line.SetEndPoint((endPtisition));
                line.SetColor((color));
                line.SetWidth(Convert.ToSingle(job["size"]));
                line.SetStyle(Convert.ToInt32(job["style"]));
                line.SetShowPoint((false));
                if (parentGroup != null)
                {
                    this._geoManager.AddGeoDataByID(parentId, line);
                }
                else
                {
                    _geoManager.AddGeoDataTreeRoot(line);
                }
            }
            else if ((int)M3DCLI.ShapeType.CURVE_POLYLINE == type || (int)M3DCLI.ShapeType.CURVE_NURBSCURVE == type)
            {
                // The type code from the file selects polyline or NURBS. Each point is an [x, y,
                // z] array, and MakeCurveLine builds the curve only after all points have been
                // added.
                M3DCLI.SCurve curve = new M3DCLI.SCurve((M3DCLI.ShapeType)type);
                Color color = ParseColor((JArray)job["color"]);
                JArray points = (JArray)job["points"];
                curve.SetName(name);
                curve.SetID(id);
                curve.SetParentID(parentId);
                curve.SetColor((color));
                curve.SetSetSelectable(true);
                curve.SetWidth(Convert.ToSingle((job["size"])));
                foreach (JArray arr in points)
                {
                    Vector3 position = ParseVector3(arr);
                    curve.AddPoint((position));
                }
                curve.SetShowPoint((false));
                curve.MakeCurveLine();
                if (parentGroup != null)
                {
                    this._geoManager.AddGeoDataByID(parentId, curve);
                }
                else
                {
                    _geoManager.AddGeoDataTreeRoot(curve);
                }
            }
            else if ((int)M3DCLI.ShapeType.SHAPE_SCANNINGBODY == type)
            {
                int pathType = int.Parse(job["pathType"].ToString());
                Color color = ParseColor((JArray)job["color"]);
                JArray points = (JArray)job["points"];
                System.Collections.ArrayList pointsArray = new System.Collections.ArrayList();
                foreach (JArray arr in points)
                {
                    Vector3 position = ParseVector3(arr);
                    pointsArray.Add(position);
                }
                M3DCLI.ScanBody scanBody = _geoManager.CreateScanBody(name);
                // The stored id goes to SetSVLId narrowed to int, not to SetID.
                scanBody.SetSVLId((int)id);
                scanBody.SetParentID(parentId);
                scanBody.addPoints(pointsArray);
                scanBody.SetColor(color);
                scanBody.SetPipeRadius(Convert.ToSingle((job["size"])));
                scanBody.SetPathType((M3DCLI.ShapeType)pathType);
                // Only NURBS paths get an explicit pipe tolerance.
                if (pathType == (int)M3DCLI.ShapeType.CURVE_NURBSCURVE)
                {
                    scanBody.SetPipeTolerance(0.01);
                }
                if (parentGroup != null)
                {
                    this._geoManager.AddGeoDataByID(parentId, scanBody);
                }
                else
                {
                    _geoManager.AddGeoDataTreeRoot(scanBody);
                }
            }
            else if ((int)M3DCLI.ShapeType.VIRTUAL_GROUP == type)
            {
                M3DCLI.SGeoGroup group = new M3DCLI.SGeoGroup();
                group.SetName(name);
                group.SetID(id);
                group.SetParentID(parentId);
                // The group is attached before its children are read, so their parentId lookups
                // find it.
                if (parentGroup != null)
                {
                    this._geoManager.AddGeoDataByID(parentId, group);
                }
                else
                {
                    _geoManager.AddGeoDataTreeRoot(group);
                }
                JArray children = (JArray)job["children"];
                for (int i = 0; i < children.Count; i++)
                {
                    JObject jChild = (JObject)children[i];
                    InitGeometry(jChild);
                }
            }
        }
        /// <summary>
        /// Reads the first three elements as x, y and z; any further elements are ignored.
        /// </summary>
        private Vector3 ParseVector3(JArray arr)
        {
            Vector3 vector3 = new Vector3();
            vector3.m_x = Convert.ToSingle(arr[0].ToString());
            vector3.m_y = Convert.ToSingle(arr[1].ToString());
            vector3.m_z = Convert.ToSingle(arr[2].ToString());
            return vector3;
        }
        /// <summary>
        /// Needs four elements, in r, g, b, a order.
        /// </summary>
        private Color ParseColor(JArray arr)
        {
            Color color = new Color();
            color.m_r = Convert.ToSingle(arr[0].ToString());
            color.m_g = Convert.ToSingle(arr[1].ToString());
            color.m_b = Convert.ToSingle(arr[2].ToString());
            color.m_a = Convert.ToSingle(arr[3].ToString());
            return color;
        }
    }

}
