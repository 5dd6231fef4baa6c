/*
 * Exposes the designer's scene operations to an external host as one static facade that takes and
 * returns plain strings, numbers and JSON. SetSViewDesignerFrame must run first: it stores the
 * frame, and the view control taken from that frame, in two static fields. Many methods check one
 * of those fields and return an empty, false, zero or -1 result while it is unset. Incoming lists
 * are ';'-separated. Model paths pass through PathToLower and gain the "M3D|MAIN|" root before
 * lookup on the view control, while many edits are forwarded to the frame. A third static field
 * keeps the model up-direction between the walk-through calls.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.Native;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;

namespace MIROVIA.SViewDesigner.Frame
{
    /// <summary>
    /// 与OCX交互的接口类
    /// </summary>
    public class OcxHelper
    {
        /// <summary>
        /// GetVersion returns this constant unchanged when the library type is 0; it is not read
        /// from any assembly.
        /// </summary>
        public const string SViewVersion = "6.2";
        #region sviewdesigner设计

        /// <summary>
        /// The event is static, so subscribers stay referenced until they unsubscribe. It is raised
        /// only through FireDownloadFinishEvent.
        /// </summary>
        public static event SViewDesigner_DownloadFinish DownloadFinishEvent;
        /// <summary>
        /// Invokes every current subscriber with a null argument. With no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        public static void FireDownloadFinishEvent()
        {
            // The sender argument is always null here, so handlers cannot tell which frame
            // finished.
            DownloadFinishEvent?.Invoke(null);
        }

        // ActiveX传来的OCX控件实例
        private static SViewDesignerFrame _sviewDesignerFrame = null;
        /// <summary>
        /// Cached from the frame when the frame is set, so view-level calls do not have to ask the
        /// frame each time. This field and _sviewDesignerFrame are the shared state that almost
        /// every public method reads.
        /// </summary>
        private static SViewControl _viewControl = null;
        /// <summary>
        /// Call this before any other member is useful. Passing null clears the frame but leaves
        /// the previously cached view control in place, so methods that check only _viewControl
        /// keep acting on the old control.
        /// </summary>
        public static void SetSViewDesignerFrame(SViewDesignerFrame frame)
        {
            // The frame is stored before the control is fetched from it, so both fields always
            // describe the same frame after a non-null call.
            _sviewDesignerFrame = frame;
            if (frame != null)
                _viewControl = frame.GetViewControl();
        }
        #endregion
        #region 导入导出
        /// <summary>
        /// 打开模型(地址可使用本地路径，可使用"http://"协议)
        /// </summary>
        /// <param name="filePaths">带目录的文件名，多个文件之间;;隔开</param>
        /// <returns></returns>
        public static void OpenFilesByPath(string filePaths)
        {
            // A null list or a missing frame makes the call a silent no-op, because the method
            // returns no status.
            if (_sviewDesignerFrame == null || filePaths == null)
                return;

            // The separator is ";;", so single semicolons stay inside one entry;
            // "C:\a.svlx;;C:\b.svlx" yields two entries.
            string[] filePathList = Regex.Split(filePaths, ";;", RegexOptions.IgnoreCase);

            if (filePathList.Length == 0)
            {
                return;
            }
            else
            {
                bool useURL = false;
                if (filePaths.Contains("http://"))
                {
                    useURL = true;
                }
                // In local mode only filePathList[0] is opened; for "C:\a.svlx;;C:\b.svlx", only
                // C:\a.svlx is loaded.
                if (useURL)
                    _sviewDesignerFrame.OpenUrls(filePathList);
                else  //本地路径
                    _sviewDesignerFrame.OpenFile(filePathList[0]);
            }
        }

        /// <summary>
        /// 保存整体或者部分模型
        /// </summary>
        /// <param name="strModelPath">模型路径（PATH|XX|XXXX），若为null或空，则保存整个场景</param>
        /// <param name="strFileName">保存的带目录文件名</param>
        /// <returns></returns>
        public static bool SaveFile(string strModelPath, string strFileName)
        {
            // strFileName is needed in every branch; strModelPath alone decides between a
            // whole-scene, single-part or multi-part save.
            if (_sviewDesignerFrame == null || strFileName == null)
                return false;

            // A null or empty model path saves the whole scene to strFileName exactly as given.
            if (strModelPath == null || strModelPath.Equals(""))// 保存整体
            {
                return _sviewDesignerFrame.SaveFile(strFileName);
            }
            else
            {
                // One entry after splitting on ';' means a single part; more than one entry means
                // several parts saved into a folder.
                string[] modelPaths = Regex.Split(strModelPath, ";", RegexOptions.IgnoreCase);

                if (modelPaths.Length == 1)
                {
                    // For a single entry, lowering the unsplit string gives the same result as
                    // lowering modelPaths[0].
                    return _sviewDesignerFrame.SaveSinglePart(PathToLower(strModelPath), strFileName);
                }
                else if (modelPaths.Length > 1)
                {
                    // Each part path goes through PathToLower, so the frame sees the segments
                    // after "PATH" in lower case; empty entries from a trailing ';' become "".
                    string[] partPaths = Regex.Split(strModelPath, ";", RegexOptions.IgnoreCase);
                    List<string> data = new List<string>();
                    for (int i = 0; i < partPaths.Length; i++)
                    {
                        data.Add(PathToLower(partPaths[i]));
                    }
                    // 多零件保存
                    int idx = strFileName.IndexOf("svlx");
                    if (idx != -1)
                    {
                        idx = strFileName.LastIndexOf('\\');
                    }
                    if (idx == -1)
                        idx = strFileName.LastIndexOf('/');
                    if (idx == -1)
                        return false;

                    strFileName = strFileName.Substring(0, idx);
                    // The part file type is fixed to "svlx" here, whatever extension strFileName
                    // carried.
                    return _sviewDesignerFrame.SaveMultipleParts(data, strFileName, "svlx");
                }
            }
            return false;
        }

        /// <summary>
        /// 保存零件
        /// </summary>
        /// <param name="strPlcPath">模型PLC路径</param>
        /// <param name="strFilePath">带路径与*.svlx的名字</param>
        /// <returns></returns>
        public static bool SaveSinglePart(string strPlcPath, string strFilePath)
        {
            // The PLC path and the target file are both required; a missing frame also returns
            // false.
            if (_sviewDesignerFrame == null || strPlcPath == null || strFilePath == null)
                return false;

            // Only the PLC path is lowered; strFilePath reaches the frame unchanged.
            return _sviewDesignerFrame.SaveSinglePart(PathToLower(strPlcPath), strFilePath);
        }

        /// <summary>
        /// 保存多零件
        /// </summary>
        /// <param name="strPlcPaths">模型PLC路径串，用;分割开</param>
        /// <param name="strFolderPath">带路径文件夹名称</param>
        /// <param name="strFileType">零件文件的类型，"svl"/"svlx"/"mesh"</param>
        /// <returns></returns>
        public static bool SaveMultipleParts(string strPlcPaths, string strFolderPath, string strFileType)
        {
            if (_sviewDesignerFrame == null || strPlcPaths == null || strFolderPath == null)
                return false;
            // Every split entry is kept, including empty ones from a trailing ';'. PathToLower
            // turns those, and any entry without "PATH", into "".
            string[] plcPaths = Regex.Split(strPlcPaths, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < plcPaths.Length; i++)
            {
                data.Add(PathToLower(plcPaths[i]));
            }
            if (data.Count < 1)
                return false;

            // strFileType is not checked here and may be null; the frame decides how to handle it.
            return _sviewDesignerFrame.SaveMultipleParts(data, strFolderPath, strFileType);
        }

        /// <summary>
        /// 对模型组件重命名
        /// </summary>
        /// <param name="strPlcPath">模型PLC路径</param>
        /// <param name="strNewName">模型的新名称</param>
        public static void RenamePart(string strPlcPath, string strNewName)
        {
            if (_sviewDesignerFrame == null || strPlcPath == null || strNewName == null)
                return;

            // The new name keeps its case; only the path is normalised.
            _sviewDesignerFrame.RenamePart(PathToLower(strPlcPath), strNewName);
        }

        /// <summary>
        /// 换视图
        /// </summary>
        /// <param name="strViewName">模型视图名称，如FRONT表示前视图，BACK表示后视图</param>
        /// <param name="bAni">换视图是否动画</param>
        public static void ChangeView(string strViewName, bool bAni)
        {
            // Empty names are rejected as well as null ones, so the frame always receives a
            // non-empty view name.
            if (_sviewDesignerFrame == null || strViewName == null || strViewName == "")
                return;

            // bAni is forwarded unchanged; the frame decides whether to animate the change.
            _sviewDesignerFrame.ChangeView(strViewName, bAni);
        }
        #endregion
        #region 基本操作接口
        /// <summary>
        /// 撤销场景操作
        /// </summary>
        public static void Undo()
        {
            // Needs a frame supplied by SetSViewDesignerFrame; there is no null check before the
            // call.
            _sviewDesignerFrame.Undo();
        }

        /// <summary>
        /// 回退场景操作
        /// </summary>
        public static void Redo()
        {
            // Same precondition as Undo: a frame must already be set.
            _sviewDesignerFrame.Redo();
        }

        /// <summary>
        /// 还原视角
        /// </summary>
        public static void RestoreOrigin(string strPath)
        {
            // Splitting and normalising happen before the frame check. A null strPath therefore
            // throws from Regex.Split instead of returning quietly.
            string[] modelPaths = Regex.Split(strPath, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < modelPaths.Length; i++)
            {
                data.Add(PathToLower(modelPaths[i]));
            }
            if (_sviewDesignerFrame == null)
                return;
            // All listed models are passed to the frame in one call.
            _sviewDesignerFrame.RestoreOrigin(data);
        }

        /// <summary>
        /// 平移零件
        /// </summary>
        /// <param name="strModelPath">模型路径（零件路径）</param>
        /// <param name="coordinateTyoe">平移坐标系类型：1=WORLD，2=PARENT，4=RELATIVE</param>
        /// <param name="axial">平移坐标轴：0=X，1=Y，2=Z</param>
        /// <param name="offset">平移偏移量</param>
        public static void TranslateModel(string strModelPath, short coordinateTyoe, short axial, float offset)
        {
            // coordinateTyoe and axial are passed as raw short codes with no range check, so
            // values outside 1/2/4 and 0..2 reach the frame unchanged. A frame must already be
            // set.
            _sviewDesignerFrame.TranslateModel(PathToLower(strModelPath), coordinateTyoe, axial, offset);
        }

        /// <summary>
        /// 旋转零件
        /// </summary>
        /// <param name="strModelPath">模型路径（零件路径）</param>
        /// <param name="coordinateTyoe">旋转坐标系类型：1=WORLD，2=PARENT，4=RELATIVE</param>
        /// <param name="axial">旋转坐标轴：0=X，1=Y，2=Z</param>
        /// <param name="angle">旋转偏角度</param>
        public static void RotateModel(string strModelPath, short coordinateTyoe, short axial, float angle)
        {
            // Same contract as TranslateModel, with an angle in place of the offset.
            _sviewDesignerFrame.RotateModel(PathToLower(strModelPath), coordinateTyoe, axial, angle);
        }
        #endregion

        #region 模型树相关操作
        /// <summary>
        /// 修改模型层次功能接口
        /// </summary>
        /// <param name="strSourcePaths">被修改的选中零件，路径之间用;分隔开</param>
        /// <param name="strDesPath">修改到的目标零件路径</param>
        public static void ModelChangeHierarchy(string strSourcePaths, string strDesPath)
        {
            if (_sviewDesignerFrame == null || strSourcePaths == null || strDesPath == null)
                return;

            // Every source path is normalised and the whole list goes to the frame in one call,
            // together with the lowered destination path.
            string[] lstPaths = Regex.Split(strSourcePaths, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < lstPaths.Length; i++)
            {
                data.Add(PathToLower(lstPaths[i]));
            }
            // With at least one split element this never returns early; the guard only rejects an
            // empty list.
            if (data.Count < 1)
                return;

            _sviewDesignerFrame.ModelChangeHierarchy(data, PathToLower(strDesPath));
        }

        /// <summary>
        /// 创建空的装配
        /// </summary>
        /// <param name="strNewAssemblyName">新的装配名称</param>
        /// <param name="strParentPath">父零件路径</param>
        public static string ModelCreateEmptyAssembly(string strNewAssemblyName, string strParentPath)
        {
            if (_sviewDesignerFrame == null || strNewAssemblyName == null || strParentPath == null)
                return null;

            // Returns the frame's result for the new assembly, or null when the frame or either
            // argument is missing. The name keeps its case.
            return _sviewDesignerFrame.ModelCreateEmptyAssembly(strNewAssemblyName, PathToLower(strParentPath));
        }

        /// <summary>
        /// 插入子零件
        /// </summary>
        /// <param name="strFileName">带路径的文件名称，如c:\\test\\**.svlx或者c:\\test\\**.max</param>
        /// <param name="strParentPath">父零件路径</param>
        public static string InsertChildModel(string strFileName, string strParentPath)
        {
            if (_sviewDesignerFrame == null || strFileName == null || strParentPath == null)
                return null;

            // Only the parent path is normalised; the file name keeps its case and separators.
            return _sviewDesignerFrame.InsertChildModel(strFileName, PathToLower(strParentPath));
        }

        /// <summary>
        /// 复制零件
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        public static bool ModelCopyModel(string strModelPath)
        {
            if (_sviewDesignerFrame == null || strModelPath == null)
                return false;

            // Several parts may be copied in one call by separating their paths with ';'.
            string[] lstPaths = Regex.Split(strModelPath, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < lstPaths.Length; i++)
            {
                data.Add(PathToLower(lstPaths[i]));
            }
            if (data.Count < 1)
                return false;

            return _sviewDesignerFrame.ModelCopyModel(data);
        }

        /// <summary>
        /// 粘贴零件
        /// </summary>
        /// <param name="strParentPath">父零件路径</param>
        public static string ModelPasteModel(string strParentPath)
        {
            if (_sviewDesignerFrame == null || strParentPath == null)
                return null;

            // The frame reports the pasted parts as a list, which is joined back into one
            // ';'-separated string for the host.
            List<string> res = _sviewDesignerFrame.ModelPasteModel(PathToLower(strParentPath));
            if (res != null && res.Count > 0)
            {
                // The join is done by hand: ["PATH|a","PATH|b"] becomes "PATH|a;PATH|b". A null or
                // empty list returns null rather than "".
                string strRes = res[0];
                for (int i = 1; i < res.Count; ++i)
                {
                    strRes += ";";
                    strRes += res[i];
                }
                return strRes;
            }

            return null;
        }

        /// <summary>
        /// 剪切零件
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        public static bool ModelCutModel(string strModelPath)
        {
            if (_sviewDesignerFrame == null || strModelPath == null)
                return false;

            // Same path handling as ModelCopyModel; the frame decides what cutting means for the
            // listed parts.
            string[] lstPaths = Regex.Split(strModelPath, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < lstPaths.Length; i++)
            {
                data.Add(PathToLower(lstPaths[i]));
            }
            if (data.Count < 1)
                return false;

            return _sviewDesignerFrame.ModelCutModel(data);
        }

        /// <summary>
        /// 获取子零件信息
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        public static string ModelGetSubModel(string strModelPath)
        {
            if (_sviewDesignerFrame == null || strModelPath == null)
                return null;

            // The frame alone chooses the format of the returned child list.
            return _sviewDesignerFrame.ModelGetSubModel(PathToLower(strModelPath));
        }

        /// <summary>
        /// 获取零件颜色
        /// </summary>
        /// <param name="strPath">零件路径</param>
        /// <returns>Color形如0xFF8080</returns>
        public static string ModelGetColor(string strPath)
        {
            // Colour lookups go straight to the view control, not to the frame. An empty string
            // means no control, no model or no colour.
            if (_viewControl == null || strPath == null)
                return "";
            string strRes = "";

            string strPlcPath = PathToLower(strPath);
            // Host paths are relative, and models on the view control are addressed under the
            // fixed "M3D|MAIN|" root. "PATH|Body" therefore becomes "M3D|MAIN|PATH|body".
            string fullPath = "M3D|MAIN|" + strPlcPath;

            Color color = null;
            SModel model = _viewControl.GetModelByPath(fullPath);
            if (model != null)
                color = model.GetColor();
            if (color != null)
            {
                // Channels are 0..1 floats, packed into one integer as red*256*256*255 +
                // green*256*255 + blue*255. A channel equal to -1 counts as unset and adds 0. For
                // r=g=b=1 the sum is 16711680+65280+255 = 16777215, printed "0xFFFFFF"; r=1, g=0,
                // b=1 gives "0xFF00FF".
                float colorValue = 0.0f;
                if (color.m_r != -1.0f)
                {
                    colorValue += color.m_r * 256 * 256 * 255;
                }
                if (color.m_g != -1.0f)
                {
                    colorValue += color.m_g * 256 * 255;
                }
                if (color.m_b != -1.0f)
                {
                    colorValue += color.m_b * 255;
                }

                // X6 pads to six hex digits, so a colour with only b=1 prints as "0x0000FF". Alpha
                // is not part of the result.
                strRes = String.Format("{0:X6}", (int)colorValue);
                strRes = "0x" + strRes;
            }
            return strRes;
        }

        /// <summary>
        /// 获取零件透明度
        /// </summary>
        /// <param name="modelPath">零件路径</param>
        /// <returns>返回透明度</returns>
        public static float GetModelAlpha(string modelPath)
        {
            // Unlike ModelGetModelOpacity, every failure here returns 0, which looks the same as a
            // fully transparent model.
            if (_viewControl == null || modelPath == null)
                return 0.0f;
            float alpha = 0.0f;

            string strPlcPath = PathToLower(modelPath);
            string fullPath = "M3D|MAIN|" + strPlcPath;

            // The lookup uses the same root-prefixed, lowered path as ModelGetColor.
            SModel model = _viewControl.GetModelByPath(fullPath);
            if (model != null)
                alpha = model.GetAlpha();
            return alpha;
        }

        /// <summary>
        /// 将模型视图及其PMI、标注、剖面信息转为json
        /// </summary>
        /// <param name="strViewIDs">模型视图ID，多个ID之间用;分割</param>
        /// <returns>json串</returns>
        public static string ModelViewToJson(string strViewIDs)
        {
            // strViewIDs must not be null, because Regex.Split throws on null input.
            if (_viewControl == null)
                return "";
            // Empty entries, such as the one after a trailing ';', are skipped below. An entry
            // that is not an integer makes int.Parse throw out of the method.
            string[] lstIDs = Regex.Split(strViewIDs, ";", RegexOptions.IgnoreCase);
            if (lstIDs.Length == 0)
                return "";

            JObject json = new JObject();
            JArray views = new JArray();
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    // Model view IDs are int, unlike the ulong IDs used for notes and measures.
                    SModelView view = _viewControl.ModelViewManager.GetView(int.Parse(strId));
                    if (view != null)
                    {
                        // Each view object holds the view's id, name, usage type, whether it is
                        // the initial view, per-instance attributes and camera values. IDs with no
                        // matching view are left out.
                        JObject viewObject = ModelViewToJson(view);
                        if (viewObject != null)
                            views.Add(viewObject);
                    }
                }
            }
            // The result has four arrays. "views" holds full view objects, while "view_pmis",
            // "view_notes" and "view_sections" list only views with a non-empty list, e.g.
            // {"id":2,"pmis":[5,9]}.
            json.Add("views", views);
            // Each lambda picks one of the view's ID lists, so a single helper serves PMIs, notes
            // and sections.
            json.Add("view_pmis", ModelViewIdListToJson(lstIDs, "pmis", view => view.GetPMIList()));
            json.Add("view_notes", ModelViewIdListToJson(lstIDs, "notes", view => view.GetNoteList()));
            json.Add("view_sections", ModelViewIdListToJson(lstIDs, "sections", view => view.GetSectionList()));
            return json.ToString();
        }

        /// <summary>
        /// 将模型视图内的ID列表转为json数组，只包含列表非空的视图
        /// </summary>
        private static JArray ModelViewIdListToJson(string[] lstIDs, string listName, Func<SModelView, ArrayList> getList)
        {
            // The ID list is walked again on each call, so every view is looked up once per
            // exported category.
            JArray result = new JArray();
            foreach (string strId in lstIDs)
            {
                if (string.IsNullOrEmpty(strId))
                    continue;
                SModelView view = _viewControl.ModelViewManager.GetView(int.Parse(strId));
                if (view == null)
                    continue;
                ArrayList idList = getList(view);
                // A view with an empty list produces no entry at all, rather than an entry with an
                // empty array.
                if (idList.Count > 0)
                {
                    JObject viewObject = new JObject();
                    viewObject.Add("id", view.GetID());
                    JArray ids = new JArray();
                    // List elements are unboxed as int; an element of another type would make the
                    // cast throw.
                    foreach (int id in idList.ToArray())
                    {
                        ids.Add(id);
                    }
                    viewObject.Add(listName, ids);
                    result.Add(viewObject);
                }
            }
            return result;
        }

        /// <summary>
        /// 将用户标注转为json
        /// </summary>
        /// <param name="noteIDs">标注ID，多个ID之间用;分割</param>
        /// <returns>json串</returns>
        public static string NoteToJson(string noteIDs)
        {
            // noteIDs must not be null. Annotation IDs are parsed as ulong, unlike the int IDs
            // used for model views.
            if (_viewControl == null)
                return "";
            string[] lstIDs = Regex.Split(noteIDs, ";", RegexOptions.IgnoreCase);
            if (lstIDs.Length == 0)
                return "";

            JObject json = new JObject();
            JArray notes = new JArray();
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    // Unknown IDs come back null from the manager and are skipped, so the output
                    // lists only annotations that exist.
                    SAnnotation note = _viewControl.AnnotationManager.GetAnnotation(ulong.Parse(strId));
                    if (note != null)
                    {
                        JObject noteObject = NoteToJson(note);
                        if (noteObject != null)
                            notes.Add(noteObject);
                    }
                }
            }
            // Output shape: {"annotations":[ ... ]}, with one object per annotation found.
            json.Add("annotations", notes);
            return json.ToString();
        }

        /// <summary>
        /// 将测量转为json
        /// </summary>
        /// <param name="measureIDs">测量ID，多个ID之间用;分割</param>
        /// <returns>json串</returns>
        public static string ToMeasureJson(string measureIDs)
        {
            // Both the control and its measure manager must exist; otherwise the result is "".
            if (_viewControl == null || _viewControl.GetMeasureManager() == null)
                return "";
            string[] lstIDs = Regex.Split(measureIDs, ";", RegexOptions.IgnoreCase);
            if (lstIDs.Length == 0)
                return "";

            new MeasureWriter(_viewControl.GetMeasureManager(), _viewControl.ReadFilePath);
            JObject json = new JObject();
            JArray measures = new JArray();
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    // Measure IDs are ulong; a non-numeric entry throws from ulong.Parse and ends
                    // the method.
                    SMeasure measure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(strId));
                    if (measure != null)
                    {
                        JObject measureObject = GetSingleObject(measure);
                        if (measureObject != null)
                            measures.Add(measureObject);
                    }
                }
            }
            // Output shape: {"measures":[ ... ]}, each element built by GetSingleObject.
            json.Add("measures", measures);
            return json.ToString();
        }

        /// <summary>
        /// 将单个测量转为json对象
        /// </summary>
        /// <param name="sMeasure">测量</param>
        /// <returns>json对象</returns>
        public static JObject GetSingleObject(SMeasure sMeasure)
        {
            // Builds one measure object holding its create ID, numeric type, value text, text
            // position, lines, points and an attributes block. Null lines and points are skipped,
            // but sMeasure itself must not be null.
            JObject result = new JObject();
            result.Add("createID", new JValue(sMeasure.GetCreateID()));
            result.Add("type", new JValue((long)sMeasure.GetMeasureType()));
            result.Add("text", new JValue(sMeasure.GetMeasureValue()));
            Vector3 textPosition = sMeasure.GetTextPosition();
            // Vectors appear as plain [x, y, z] arrays everywhere in this output.
            result.Add("position", new JArray(textPosition.m_x, textPosition.m_y, textPosition.m_z));

            JArray lines = new JArray();
            // Each line object carries "name", "startPoint", "endPoint" and, when present,
            // "color".
            foreach (SLine line in sMeasure.GetLines())
            {
                if (line == null)
                    continue;
                JObject lineObject = new JObject();
                Vector3 startPoint = line.GetStartPoint();
                Vector3 endPoint = line.GetEndPoint();
                Color lineColor = line.GetColor();
                lineObject.Add("name", new JValue(line.GetName()));
                lineObject.Add("startPoint", new JArray(startPoint.m_x, startPoint.m_y, startPoint.m_z));
                lineObject.Add("endPoint", new JArray(endPoint.m_x, endPoint.m_y, endPoint.m_z));
                // A line's colour is optional. When present it is written as a [r, g, b, a] array
                // of floats, not as a hex string.
                if (lineColor != null)
                    lineObject.Add("color", new JArray(lineColor.m_r, lineColor.m_g, lineColor.m_b, lineColor.m_a));
                lines.Add(lineObject);
            }
            result.Add("lines", lines);

            JArray points = new JArray();
            foreach (SPoint point in sMeasure.GetPoints())
            {
                if (point == null)
                    continue;
                JObject pointObject = new JObject();
                Vector3 position = point.GetPoint();
                // The point's draw type is written as its numeric enum value, next to its size and
                // position.
                pointObject.Add("type", new JValue((long)point.GetDrawType()));
                pointObject.Add("size", new JValue(point.GetSize()));
                pointObject.Add("point", new JArray(position.m_x, position.m_y, position.m_z));
                points.Add(pointObject);
            }
            result.Add("points", points);

            // "guid", "createTime" and "author" are grouped under "attributes" instead of sitting
            // at the top level.
            JObject attributes = new JObject();
            attributes.Add("guid", new JValue(sMeasure.GetGUID()));
            // createTime is always written as an empty string.
            attributes.Add("createTime", new JValue(""));
            attributes.Add("author", new JValue(sMeasure.GetAuthor()));
            result.Add("attributes", attributes);
            return result;
        }

        /// <summary>
        /// Private overload used by NoteToJson(string). Returns null for a null annotation so the
        /// caller can skip it.
        /// </summary>
        private static JObject NoteToJson(SAnnotation note)
        {
            if (note == null)
                return null;

            JObject result = new JObject();
            // The create ID and the numeric annotation type identify the note for the reader of
            // this JSON.
            result.Add("createID", new JValue(note.GetCreateID()));
            result.Add("type", new JValue((long)note.GetAnnotationType()));
            result.Add("text", new JValue(note.GetText()));
            // The four flags are written as JSON booleans, taken from the getters as they stand.
            result.Add("leaderLine", new JValue(note.GetHaveLenderLine()));
            result.Add("envelope", new JValue(note.GetHaveEnvelope()));
            result.Add("stub", new JValue(note.GetHaveStub()));
            result.Add("fixed", new JValue(note.GetFixed()));
            // Frame and fill colours are optional and, like measure line colours, written as [r,
            // g, b, a] arrays.
            Color frameColor = note.GetFrameColor();
            if (frameColor != null)
                result.Add("frameColor", new JArray(frameColor.m_r, frameColor.m_g, frameColor.m_b, frameColor.m_a));
            Color fillColor = note.GetFillColor();
            if (fillColor != null)
                result.Add("fillColor", new JArray(fillColor.m_r, fillColor.m_g, fillColor.m_b, fillColor.m_a));
            Vector3 annotationPos = note.GetAnnotationPos();
            result.Add("annotationPos", new JArray(annotationPos.m_x, annotationPos.m_y, annotationPos.m_z));
            // "broadPos", a two-component position, is written only for fixed annotations; other
            // annotations have no such key.
            if (note.GetFixed())
            {
                Vector2 broadPos = note.GetBroadPos();
                result.Add("broadPos", new JArray(broadPos.m_x, broadPos.m_y));
            }
            Vector3 centerPos = note.GetCenterPos();
            // "centerPos" is always written, after the optional keys.
            result.Add("centerPos", new JArray(centerPos.m_x, centerPos.m_y, centerPos.m_z));
            return result;
        }

        /// <summary>
        /// 由json创建用户标注
        /// </summary>
        public static string NoteFromJson(string noteJson)
        {
            // Creating from JSON is entirely the frame's job; "" means there is no frame.
            if (_sviewDesignerFrame != null)
                return _sviewDesignerFrame.NoteFromJson(noteJson);
            return "";
        }

        /// <summary>
        /// 由json创建测量
        /// </summary>
        public static string FromMeasureJson(string measureJson)
        {
            // Same pattern for measures: the frame parses the JSON and creates the measure; ""
            // means no frame.
            if (_sviewDesignerFrame != null)
                return _sviewDesignerFrame.MeasureFromJson(measureJson);
            return "";
        }

        /// <summary>
        /// 设置模型向上的方向并恢复视图
        /// </summary>
        /// <param name="axis">方向轴</param>
        public static void SetUpDirection(short axis)
        {
            if (_viewControl == null)
                return;
            // The new direction is set before RestoreView runs, so the restored view uses the new
            // up axis.
            _viewControl.SetDefaultModelDirection(axis);
            _viewControl.RestoreView();
        }

        /// <summary>
        /// 聚焦零件
        /// </summary>
        /// <param name="plcPath">零件路径</param>
        public static void FocusModel(string plcPath)
        {
            if (_viewControl == null)
                return;
            // Same path normalisation as the colour getters. Unknown paths are ignored silently.
            string path = PathToLower(plcPath);
            string strPath = "M3D|MAIN|" + path;
            SModel model = _viewControl.GetModelByPath(strPath);
            if (model != null)
                _viewControl.FocusModel(model);
        }

        /// <summary>
        /// 设置鼠标滚轮缩放方向
        /// </summary>
        /// <param name="direction">方向</param>
        public static void SetWheelDirection(short direction)
        {
            if (_viewControl == null)
                return;
            // direction is forwarded unchanged, with no range check.
            _viewControl.SetWheelDirection(direction);
        }

        /// <summary>
        /// 由json创建热点
        /// </summary>
        public static string FromHotspotJson(string hotspotJson)
        {
            // JSON parsing and hotspot creation are done by the frame; "" means no frame.
            if (_sviewDesignerFrame != null)
                return _sviewDesignerFrame.HotspotFromJson(hotspotJson);
            return "";
        }

        /// <summary>
        /// 设置热点图片
        /// </summary>
        /// <param name="hotspotID">热点ID，多个ID之间用;分割</param>
        /// <param name="imagePath">图片路径</param>
        /// <returns>设置是否成功</returns>
        public static bool SetHotspotImage(string hotspotID, string imagePath)
        {
            // Returns true if at least one listed hotspot received the image. The file check runs
            // for each hotspot, so a missing image file changes nothing and returns false.
            if (_viewControl == null)
                return false;
            bool res = false;
            try
            {
                string[] lstIDs = Regex.Split(hotspotID, ";", RegexOptions.IgnoreCase);
                if (lstIDs.Length == 0)
                    return false;
                foreach (string strId in lstIDs)
                {
                    // Hotspot IDs are int here. Any exception, such as an empty entry failing
                    // Convert.ToInt32, ends the loop and returns false, even when earlier hotspots
                    // were already updated.
                    SHotSpot hotSpot = _viewControl.SHotSpotManager.GetHotspot(Convert.ToInt32(strId));
                    if (hotSpot != null && File.Exists(imagePath))
                    {
                        hotSpot.hotspotImage.SetImagePath(imagePath);
                        res = true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return res;
        }

        /// <summary>
        /// 由json创建模型视图
        /// </summary>
        public static string ModelViewFromJson(string modelviewJson)
        {
            // Model views are created from JSON by the frame; "" means no frame.
            if (_sviewDesignerFrame != null)
                return _sviewDesignerFrame.ModelViewFromJson(modelviewJson);
            return "";
        }

        /// <summary>
        /// Builds one model view object: "id", "name", "usageType", "isActivated" taken from
        /// IsInitView, "insAttributes" keyed by GetPlcPathDec(), and "camera" copied key by key.
        /// </summary>
        private static JObject ModelViewToJson(SModelView modelView)
        {
            if (modelView == null)
                return null;

            JObject result = new JObject();
            result.Add("id", new JValue((long)modelView.GetID()));
            result.Add("name", new JValue(modelView.GetName()));
            // The usage type is boxed to object, so JValue stores whatever type GetSvlUseType
            // returns.
            result.Add("usageType", new JValue((object)modelView.GetSvlUseType()));
            result.Add("isActivated", new JValue(modelView.IsInitView()));

            JObject insAttributes = new JObject();
            foreach (KeyValuePair<int, SInstanceAttribute> attributePair in modelView.GetInstanceAttributeDictionary())
            {
                JObject insObject = new JObject();
                // The int dictionary key is stored under "plcPath", while the enclosing key is the
                // text from GetPlcPathDec().
                insObject.Add("plcPath", attributePair.Key);
                insObject.Add("visible", attributePair.Value.IsVisible());
                Color color = attributePair.Value.GetColor();
                if (color != null)
                    insObject.Add("color", color.m_r + " " + color.m_g + " " + color.m_b + " " + color.m_a);
                Matrix4 matrix = attributePair.Value.GetPlaceMatrix();
                if (matrix != null)
                    insObject.Add("matix", matrix.Tostring());
                // If two instances give the same GetPlcPathDec() text, JObject.Add throws on the
                // duplicate key.
                insAttributes.Add(attributePair.Value.GetPlcPathDec(), insObject);
            }
            result.Add("insAttributes", insAttributes);

            JObject camera = new JObject();
            // Camera entries are string pairs copied into "camera" without conversion.
            foreach (KeyValuePair<string, string> cameraPair in modelView.GetCamera())
            {
                camera.Add(cameraPair.Key, cameraPair.Value);
            }
            result.Add("camera", camera);
            return result;
        }

        /// <summary>
        /// 获取几何数据的颜色
        /// </summary>
        /// <param name="shapeIDs">几何数据ID，多个ID之间用;分割</param>
        /// <returns>颜色值，多个颜色值之间用;分割</returns>
        public static string GetGeometryDataColor(string shapeIDs)
        {
            // Returns one slot per listed ID in input order, separated by ';'. A missing shape or
            // colour leaves its slot empty: for "1;2;3" with shape 2 missing, the result is
            // "0xFF0000;;0x00FF00".
            if (_viewControl == null)
                return "";
            string strRes = "";
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in list)
            {
                if (string.IsNullOrEmpty(strId))
                    continue;
                // Geometry IDs are parsed as ulong, and the manager's result is cast to SShape.
                SShape model = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(strId));
                if (model != null)
                {
                    Color color = model.GetColor();
                    if (color != null)
                    {
                        // Same packing as ModelGetColor: red*256*256*255 + green*256*255 +
                        // blue*255, with -1 channels skipped.
                        float colorValue = 0.0f;
                        if (color.m_r != -1.0f)
                        {
                            colorValue += color.m_r * 256 * 256 * 255;
                        }
                        if (color.m_g != -1.0f)
                        {
                            colorValue += color.m_g * 256 * 255;
                        }
                        if (color.m_b != -1.0f)
                        {
                            colorValue += color.m_b * 255;
                        }
                        strRes += "0x" + String.Format("{0:X6}", (int)colorValue);
                    }
                }
                // A separator is appended even when nothing was found, which keeps later colours
                // aligned with their IDs.
                strRes += ";";
            }
            // Only the final ';' is removed; empty slots inside the string stay.
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 获取零件透明度
        /// </summary>
        /// <param name="strPath">零件路径</param>
        /// <returns>透明度，失败时返回-1</returns>
        public static float ModelGetModelOpacity(string strPath)
        {
            // -1 means no control, a null path or an unknown model; otherwise the model's alpha is
            // returned as stored.
            if (_viewControl == null || strPath == null)
                return -1.0f;

            string path = PathToLower(strPath);
            string strModelPath = "M3D|MAIN|" + path;
            SModel sModel = _viewControl.GetModelByPath(strModelPath);
            if (sModel != null)
                return sModel.GetAlpha();
            else
                return -1.0f;
        }

        /// <summary>
        /// 设置零件材质
        /// </summary>
        /// <param name="strModelPaths">零件路径列表，零件路径之间用;隔开</param>
        /// <param name="strMaterialName">材质名称,当前设计器只支持默认的材质"DEFAULT"</param>
        /// <returns></returns>
        public static bool ModelSetModelMaterial(string strModelPaths, string strMaterialName)
        {
            // Returns false only when the control or an argument is missing; after that, the
            // frame's answer is returned.
            bool bRet = false;
            if (_viewControl == null || strModelPaths == null || strMaterialName == null)
                return bRet;
            // Empty entries pass through PathToLower and become "".
            string[] lstPaths = Regex.Split(strModelPaths, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < lstPaths.Length; i++)
            {
                data.Add(PathToLower(lstPaths[i]));
            }
            // The frame receives the full list of normalised paths and applies the material name
            // to them.
            return _sviewDesignerFrame.ModelSetModelMaterial(data, strMaterialName);
        }

        /// <summary>
        /// 反选零件
        /// </summary>
        /// <param name="strModelPaths">零件路径串，用;分割</param>
        public static void ModelReverseSelectModels(string strModelPaths)
        {
            if (strModelPaths == null)
                return;

            // Only null input is rejected. Every entry, including empty ones, is normalised and
            // passed on.
            string[] lstPaths = Regex.Split(strModelPaths, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < lstPaths.Length; i++)
            {
                data.Add(PathToLower(lstPaths[i]));
            }
            if (data.Count <= 0)
                return;

            // The frame decides how the listed models relate to the new selection.
            _sviewDesignerFrame.ModelReverseSelectModels(data);
        }
        #endregion

        #region 零件树相关
        /// <summary>
        /// 创建模型视图
        /// </summary>
        /// <param name="strViewType">视图类型：自定义（CUSTOM），爆炸（EXPLODE），方案（SCHEME）</param>
        /// <param name="strViewName">模型视图名称</param>
        /// <param name="bUndo">是否记录操作（UNDO && REDO）</param>
        public static void ModelViewCreateView(string strViewType, string strViewName, bool bUndo)
        {
            // A null type or name makes the call a no-op. The strings are not validated, so a type
            // other than CUSTOM, EXPLODE or SCHEME reaches the frame as given.
            if (strViewType == null || strViewName == null)
                return;

            _sviewDesignerFrame.ModelViewCreateView(strViewType, strViewName, bUndo);
        }

        /// <summary>
        /// 删除模型视图
        /// </summary>
        /// <param name="strViewIDs">模型视图ID，多个ID之间用;分割</param>
        /// <param name="bUndo">是否记录操作（UNDO && REDO）</param>
        public static void ModelViewDeleteView(string strViewIDs, bool bUndo)
        {
            if (strViewIDs == null)
                return;

            // View IDs are copied as strings without PathToLower, because they are numbers rather
            // than model paths.
            string[] lstIDs = Regex.Split(strViewIDs, ";", RegexOptions.IgnoreCase);
            List<string> data = new List<string>();
            for (int i = 0; i < lstIDs.Length; i++)
            {
                data.Add(lstIDs[i]);
            }
            if (data.Count <= 0)
                return;

            _sviewDesignerFrame.ModelViewDeleteView(data, bUndo);
        }

        /// <summary>
        /// 播放模型视图动画
        /// </summary>
        public static void ModelViewPlayView()
        {
            // Playback is started on the frame, which must already be set.
            _sviewDesignerFrame.ModelViewPlayView();
        }

        /// <summary>
        /// 停止播放模型视图动画
        /// </summary>
        public static void ModelViewStopView()
        {
            // Stops playback through the frame; a frame must already be set.
            _sviewDesignerFrame.ModelViewStopView();
        }

        /// <summary>
        /// Fits the camera to the whole scene through the frame. ModelFitZoom below does the same
        /// for one model after lowering its path.
        /// </summary>
        public static void ModelViewFitZoom()
        {
            _sviewDesignerFrame.ModelViewFitZoom();
        }

        /// <summary>
        /// Fits the camera to one model given by its host path; a frame must already be set.
        /// </summary>
        public static void ModelFitZoom(string strModelPath)
        {
            _sviewDesignerFrame.ModelFitZoom(PathToLower(strModelPath));
        }

        #endregion
        #region 选择对象操作
        /// <summary>
        /// 通过零件路径选择零件
        /// </summary>
        /// <param name="strPaths">零件路径，用;分割</param>
        /// <param name="bDeselectAll">取消所有零件选择</param>
        public static void SelectModelsBySvlPath(string strPaths, bool bDeselectAll)
        {
            // With bDeselectAll the selection is cleared first, so the listed models become the
            // only selected objects. Without it they are added to the current selection.
            if (_viewControl == null)
                return;
            if (bDeselectAll)
                _viewControl.Selector.Clear();
            // Empty entries are skipped and unknown paths are ignored without error. A null
            // strPaths throws from Regex.Split.
            string[] lstPaths = Regex.Split(strPaths, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    string path = PathToLower(lstPaths[i]);
                    string strPath = "M3D|MAIN|" + path;
                    SModel model = _viewControl.GetModelByPath(strPath);
                    if (model != null)
                        _viewControl.Selector.AddShape(model);
                }
            }
        }

        /// <summary>
        /// 选择Shape
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="objType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <returns></returns>
        public static void SelectShapes(string shapeIDs, short objType)
        {
            if (_viewControl == null)
                return;
            // Dispatches by object type: 1 notes, 2 measures, 3 PMI, 4 hotspots, 5 geometry data.
            // Type 0 (models) and any other value do nothing, and every branch adds to the current
            // selection instead of replacing it.
            switch (objType)
            {
                case 1:
                    {
                        SelectUserNotes(shapeIDs, false);
                        break;
                    }
                case 2:
                    {
                        SelectMeasure(shapeIDs, false);
                        break;
                    }
                case 3:
                    {
                        SelectPMI(shapeIDs, false);
                        break;
                    }
                case 4:
                    {
                        SelectHotspot(shapeIDs, false);
                        break;
                    }
                case 5:
                    {
                        SelectGeometryData(shapeIDs, false);
                        break;
                    }
            }
            return;
        }

        /// <summary>
        /// 设置对象颜色
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="shapeType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <param name="strColor">颜色值，如0x00ff00</param>
        public static void SetShapeColor(string shapeIDs, short shapeType, string strColor)
        {
            if (_viewControl == null)
                return;
            // FromHtml parses the colour text: "#00FF00" gives R=0, G=255, B=0, A=255, which
            // become 0, 1, 0, 1 after dividing by 255. Text it cannot parse throws to the caller.
            System.Drawing.Color parsedColor = System.Drawing.ColorTranslator.FromHtml(strColor);
            SyriNex.Color color = new SyriNex.Color();
            color.m_r = parsedColor.R / 255.0f;
            color.m_g = parsedColor.G / 255.0f;
            color.m_b = parsedColor.B / 255.0f;
            color.m_a = parsedColor.A / 255.0f;
            // Only user notes (1) and geometry data (5) can be recoloured here; other types leave
            // the scene unchanged.
            switch (shapeType)
            {
                case 1:
                    {
                        SetUserNoteColor(shapeIDs, color);
                        break;
                    }
                case 5:
                    {
                        SetGeometryData(shapeIDs, color);
                        break;
                    }
            }
            return;
        }

        /// <summary>
        /// 获取对象的颜色值
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="shapeType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <returns>颜色值，若返回多个颜色值，颜色值之间用;分割</returns>
        public static string GetShapeColor(string shapeIDs, short shapeType)
        {
            if (_viewControl == null)
                return "";
            string color = "";
            // Only geometry data (5) supports reading colour; every other type returns "".
            switch (shapeType)
            {
                case 5:
                    {
                        color = GetGeometryDataColor(shapeIDs);
                        break;
                    }
            }
            return color;
        }

        /// <summary>
        /// 设置对象可见性
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="shapeType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <param name="bVisible">是否可见</param>
        public static void SetShapeVisible(string shapeIDs, short shapeType, bool bVisible)
        {
            if (_viewControl == null)
                return;
            // Visibility can be set for types 1 to 5. Type 0 and unknown values are ignored.
            switch (shapeType)
            {
                case 1:
                    {
                        SetUserNoteVisible(shapeIDs, bVisible);
                        break;
                    }
                case 2:
                    {
                        SetMeasureVisible(shapeIDs, bVisible);
                        break;
                    }
                case 3:
                    {
                        SetPMIVisible(shapeIDs, bVisible);
                        break;
                    }
                case 4:
                    {
                        SetHotspotVisible(shapeIDs, bVisible);
                        break;
                    }
                case 5:
                    {
                        SetGeoGeometryDataVisible(shapeIDs, bVisible);
                        break;
                    }
            }
            return;
        }

        /// <summary>
        /// 设置半透明
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="shapeType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <param name="alpha">透明度值</param>
        public static void SetShapeAlpha(string shapeIDs, short shapeType, float alpha)
        {
            if (_viewControl == null)
                return;
            // Only geometry data (5) supports alpha; other types leave the scene unchanged.
            switch (shapeType)
            {
                case 5:
                    {
                        SetGeometryDataAlpha(shapeIDs, alpha);
                        break;
                    }
            }
            return;
        }

        /// <summary>
        /// Reads each shape's colour, replaces only its alpha and writes it back, so the RGB values
        /// stay the same. A shape whose colour is null would make the alpha assignment throw.
        /// </summary>
        public static void SetGeometryDataAlpha(string shapeIDs, float alpha)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    SShape model = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(list[i]));
                    if (model != null)
                    {
                        Color color = model.GetColor();
                        color.m_a = alpha;
                        model.SetColor(color);
                    }
                }
            }
        }

        /// <summary>
        /// 获取对象透明度
        /// </summary>
        /// <param name="shapeID">对象id，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="shapeTyp">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <returns>对象的透明度</returns>
        public static float GetShapeAlpha(string shapeID, short shapeTyp)
        {
            if (_viewControl == null)
                return 0.0f;
            float alpha = 0.0f;
            // Only geometry data (5) can report alpha; other types and a missing control return 0.
            switch (shapeTyp)
            {
                case 5:
                    {
                        alpha = GetGeoGeometryDataAlpha(shapeID);
                        break;
                    }
            }
            return alpha;
        }

        /// <summary>
        /// 设置摄影机状态
        /// </summary>
        /// <param name="cameraID">摄影机ID</param>
        /// <param name="cameraJson">包含摄影机信息的json数据</param>
        /// <returns>设置是否成功</returns>
        public static bool SetCameraState(short cameraID, string cameraJson)
        {
            try
            {
                // A null or empty JSON string leaves the camera untouched and still reports
                // success.
                if (!string.IsNullOrEmpty(cameraJson))
                {
                    // The JSON carries three strings: position "x y z", rotate "x y z w" and zoom
                    // "x y z".
                    CameraState state = JSONHelper.ParseFromJson<CameraState>(cameraJson);
                    string strPosition = state.position;
                    string strRotate = state.rotate;
                    string strZoom = state.zoom;
                    // Any part that is absent keeps the default values of the freshly created
                    // vector or quaternion and is still passed to SetCameraState.
                    Vector3 pPosition = new Vector3();
                    Vector3 pZoom = new Vector3();
                    Quaternion pRotate = new Quaternion();
                    if (strPosition != null)
                    {
                        // Components are split on single spaces, so "1 2 3" works. Two spaces in a
                        // row give an empty component, whose conversion throws and is reported as
                        // false.
                        string[] components = Regex.Split(strPosition, " ");
                        pPosition.m_x = (float)Convert.ToDouble(components[0]);
                        pPosition.m_y = (float)Convert.ToDouble(components[1]);
                        pPosition.m_z = (float)Convert.ToDouble(components[2]);
                    }
                    if (strZoom != null)
                    {
                        string[] components = Regex.Split(strZoom, " ");
                        pZoom.m_x = (float)Convert.ToDouble(components[0]);
                        pZoom.m_y = (float)Convert.ToDouble(components[1]);
                        pZoom.m_z = (float)Convert.ToDouble(components[2]);
                    }
                    if (strRotate != null)
                    {
                        // Rotation needs four components; a three-part rotate string throws on
                        // components[3] and returns false.
                        string[] components = Regex.Split(strRotate, " ");
                        pRotate.m_x = (float)Convert.ToDouble(components[0]);
                        pRotate.m_y = (float)Convert.ToDouble(components[1]);
                        pRotate.m_z = (float)Convert.ToDouble(components[2]);
                        pRotate.m_w = (float)Convert.ToDouble(components[3]);
                    }
                    // The control receives all three values together, after every string present
                    // has converted without error.
                    _viewControl.SetCameraState(pPosition, pRotate, pZoom, false);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取摄影机状态
        /// </summary>
        /// <param name="cameraID">摄影机ID</param>
        /// <returns>获取的摄影机信息的json串</returns>
        public static string GetCameraState(short cameraID)
        {
            // The control fills these three objects in place. They are then written as
            // space-separated strings in the layout SetCameraState reads back. The control must
            // already be set.
            Vector3 pPosition = new Vector3();
            Vector3 pZoom = new Vector3();
            Quaternion pRotate = new Quaternion();
            _viewControl.GetCameraStates(pPosition, pRotate, pZoom);
            CameraState state = new CameraState()
            {
                position = string.Format("{0} {1} {2}", pPosition.m_x, pPosition.m_y, pPosition.m_z),
                rotate = string.Format("{0} {1} {2} {3}", pRotate.m_x, pRotate.m_y, pRotate.m_z, pRotate.m_w),
                zoom = string.Format("{0} {1} {2}", pZoom.m_x, pZoom.m_y, pZoom.m_z)
            };
            // The state is serialised through JSONHelper using the CameraState members.
            return JSONHelper.GetJson<CameraState>(state);
        }

        /// <summary>
        /// 获取几何对象的透明度
        /// </summary>
        /// <param name="shapeID">对象id</param>
        /// <returns>几何数据的透明度</returns>
        public static float GetGeoGeometryDataAlpha(string shapeID)
        {
            if (_viewControl == null)
                return 0.0f;
            // The ID must be ulong text. A shape without a colour object would throw at
            // GetColor().m_a.
            SShape model = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(shapeID));
            if (model != null)
                return model.GetColor().m_a;
            else
                return 0.0f;
        }

        /// <summary>
        /// 获取对象可见性
        /// </summary>
        /// <param name="shapeID">对象id，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="shapeType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <returns>能否可见</returns>
        public static bool GetShapeVisible(string shapeID, short shapeType)
        {
            if (_viewControl == null)
                return false;
            bool visibilty = false;
            // Visibility queries are dispatched for types 1 to 5; type 0 and unknown types report
            // false.
            switch (shapeType)
            {
                case 1:
                    {
                        visibilty = GetUserNoteVisible(shapeID);
                        break;
                    }
                case 2:
                    {
                        visibilty = GetMeasureVisible(shapeID);
                        break;
                    }
                case 3:
                    {
                        visibilty = GetPMIVisible(shapeID);
                        break;
                    }
                case 4:
                    {
                        visibilty = GetHotspotVisible(shapeID);
                        break;
                    }
                case 5:
                    {
                        visibilty = GetGeoGeometryDataVisible(shapeID);
                        break;
                    }
            }
            return visibilty;
        }

        /// <summary>
        /// 获取几何数据是否可见
        /// </summary>
        /// <param name="shapeID">对象id</param>
        /// <returns>能否可见</returns>
        public static bool GetGeoGeometryDataVisible(string shapeID)
        {
            bool visible = false;
            if (_viewControl == null)
                return visible;
            // Geometry data is looked up directly by its ulong ID.
            SShape shape = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(shapeID));
            if (shape != null)
                visible = shape.Visible();
            return visible;
        }

        /// <summary>
        /// 获取热点是否可见
        /// </summary>
        /// <param name="shapeID">对象id</param>
        /// <returns>能否可见</returns>
        public static bool GetHotspotVisible(string shapeID)
        {
            bool visible = false;
            if (_viewControl == null)
                return visible;
            // Hotspots are matched by comparing their ID text with shapeID, so "07" does not match
            // hotspot 7.
            List<SHotSpot> hotspotList = _viewControl.SHotSpotManager.GetAllHotSpotList();
            if (hotspotList == null || hotspotList.Count == 0)
                return visible;
            // The scan stops at the first match; an unknown ID leaves the result false.
            foreach (SHotSpot hotspot in hotspotList)
            {
                String hotspotID = hotspot.GetID().ToString();
                if (hotspotID == shapeID)
                {
                    visible = hotspot.IsVisible();
                    break;
                }
            }
            return visible;
        }

        /// <summary>
        /// 获取PMI是否可见
        /// </summary>
        /// <param name="shapeID">对象id</param>
        /// <returns>能否可见</returns>
        public static bool GetPMIVisible(string shapeID)
        {
            bool visible = false;
            if (_viewControl == null)
                return visible;
            // PMIs are matched by ID text in the control's PMI list, the same way as hotspots; a
            // null list reports false.
            List<SPMIData> pmiList = _viewControl.GetPMIsData();
            if (pmiList == null)
                return visible;
            foreach (SPMIData pmiData in pmiList)
            {
                if (pmiData.GetID().ToString() == shapeID)
                {
                    visible = pmiData.Visible();
                    break;
                }
            }
            return visible;
        }

        /// <summary>
        /// 获取测量是否可见
        /// </summary>
        /// <param name="shapeID">对象id</param>
        /// <returns>能否可见</returns>
        public static bool GetMeasureVisible(string shapeID)
        {
            bool visible = false;
            if (_viewControl == null)
                return visible;
            // Measures are fetched by ulong ID; the measure manager must exist.
            SMeasure sMeasure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(shapeID));
            if (sMeasure != null)
                visible = sMeasure.Visible();
            return visible;
        }

        /// <summary>
        /// 获取用户标注是否可见
        /// </summary>
        /// <param name="shapeID">对象id</param>
        /// <returns>能否可见</returns>
        public static bool GetUserNoteVisible(string shapeID)
        {
            bool visible = false;
            // The view control must already be set, because this getter reads the annotation
            // manager directly.
            SAnnotation sAnnotation = (SAnnotation)_viewControl.AnnotationManager.GetAnnotation(ulong.Parse(shapeID));
            if (sAnnotation != null)
                visible = sAnnotation.Visible();
            return visible;
        }

        /// <summary>
        /// Shows or hides each listed geometry shape. Empty entries and unknown IDs are skipped.
        /// </summary>
        public static void SetGeoGeometryDataVisible(string shapeIDs, bool bVisible)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    SShape model = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(list[i]));
                    if (model != null)
                        model.SetVisible(bVisible);
                }
            }
        }

        /// <summary>
        /// Visibility is changed on each hotspot's image shape. The hotspot list is fetched again
        /// for every ID, and a null or empty list stops the loop at once.
        /// </summary>
        public static void SetHotspotVisible(string shapeIDs, bool bVisible)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int idx = 0; idx < list.Length; ++idx)
            {
                if (!string.IsNullOrEmpty(list[idx]))
                {
                    List<SHotSpot> hotspotList = _viewControl.SHotSpotManager.GetAllHotSpotList();
                    if (hotspotList == null || hotspotList.Count == 0)
                        break;
                    foreach (SHotSpot hotspot in hotspotList)
                    {
                        String hotspotID = hotspot.GetID().ToString();
                        // Matching uses the ID's text form, the same as in GetHotspotVisible.
                        if (hotspotID.Equals(list[idx]))
                        {
                            hotspot.hotspotImage.SetVisible(bVisible);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PMI visibility uses the same ID text match as GetPMIVisible; a null PMI list ends the
        /// loop.
        /// </summary>
        public static void SetPMIVisible(string shapeIDs, bool bVisible)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int idx = 0; idx < list.Length; ++idx)
            {
                if (!string.IsNullOrEmpty(list[idx]))
                {
                    List<SPMIData> pmiList = _viewControl.GetPMIsData();
                    if (pmiList == null)
                        break;
                    foreach (SPMIData pmiData in pmiList)
                    {
                        if (pmiData.GetID().ToString().Equals(list[idx]))
                        {
                            pmiData.SetVisible(bVisible);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Measures are found by ulong ID and toggled one by one; unknown IDs are skipped.
        /// </summary>
        public static void SetMeasureVisible(string shapeIDs, bool bVisible)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    SMeasure model = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(list[i]));
                    if (model != null)
                        model.SetVisible(bVisible);
                }
            }
        }

        /// <summary>
        /// Annotations are found by ulong ID and toggled one by one; unknown IDs are skipped.
        /// </summary>
        public static void SetUserNoteVisible(string shapeIDs, bool bVisible)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    SAnnotation model = (SAnnotation)_viewControl.AnnotationManager.GetAnnotation(ulong.Parse(list[i]));
                    if (model != null)
                        model.SetVisible(bVisible);
                }
            }
        }

        /// <summary>
        /// The same Color object is passed to every listed shape; empty entries and unknown IDs are
        /// skipped.
        /// </summary>
        public static void SetGeometryData(string shapeIDs, Color color)
        {
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    SShape model = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(list[i]));
                    if (model != null)
                        model.SetColor(color);
                }
            }
        }
        /// <summary>
        /// 设置用户标注颜色
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="color">颜色值</param>
        /// <returns></returns>
        public static void SetUserNoteColor(string shapeIDs, Color color)
        {
            // Same loop as SetGeometryData, applied to annotations found by ulong ID.
            if (_viewControl == null)
                return;
            string[] list = Regex.Split(shapeIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    SAnnotation model = (SAnnotation)_viewControl.AnnotationManager.GetAnnotation(ulong.Parse(list[i]));
                    if (model != null)
                        model.SetColor(color);
                }
            }
        }

        /// <summary>
        /// 设置测量的颜色值
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="scolorColor">颜色值</param>
        /// <returns></returns>
        public static void SetMeasureColor(string shapeIDs, Color scolorColor)
        {
            //不生效
        }

        public static void SetPMIColor(string shapeIDs, Color scolorColor)
        {
            //不生效
        }

        public static void SetHotspotColor(string shapeIDs, Color scolorColor)
        {
            //不生效
        }

        /// <summary>
        /// 取消选择对象
        /// </summary>
        /// <param name="shapeIDs">shapeIDs之间用，分割，当objType为3、5时，ID为int类型，其余为ulong类型</param>
        /// <param name="objType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <returns></returns>
        public static void DeselectShapes(string shapeIDs, short objType)
        {
            if (_viewControl == null)
                return;
            // Handles types 1 to 4. Any other value, 0 and 5 included, does nothing.
            switch (objType)
            {
                case 1:
                    {
                        DeselectUserNotes(shapeIDs);
                        break;
                    }
                case 2:
                    {
                        DeselectMeasure(shapeIDs);
                        break;
                    }
                case 3:
                    {
                        DeselectPMI(shapeIDs);
                        break;
                    }
                case 4:
                    {
                        DeselectHotspot(shapeIDs);
                        break;
                    }
            }
            return;
        }

        /// <summary>
        /// 获取选中对象
        /// </summary>
        /// <param name="objType">对象类型，即模型(0)/用户标注(1)/测量(2)/PMI(3)/热点(4)/几何数据(5)</param>
        /// <returns>选中的对象ID串，ID之间用，分割</returns>
        public static string GetSelectedShapes(short objType)
        {
            string strRes = "";
            // Has no control check of its own; each helper checks the control. Types 1 to 4 return
            // ';'-joined IDs, and anything else returns "".
            switch (objType)
            {
                case 1:
                    {
                        strRes = GetSelectedUserNotes();
                        break;
                    }
                case 2:
                    {
                        strRes = GetSelectedMeasure();
                        break;
                    }
                case 3:
                    {
                        strRes = GetSelectedPMI();
                        break;
                    }
                case 4:
                    {
                        strRes = GetSelectedHotspot();
                        break;
                    }
            }
            return strRes;
        }

        /// <summary>
        /// 切换预设观察角度
        /// </summary>
        /// <param name="viewType">0：前视图,1：后视图,2：左视图,3：右视图,4：顶视图,5：底视图,6：轴测视图</param>
        public static void SetPerspective(short viewType)
        {
            if (_viewControl == null)
                return;
            // viewType is passed through unchanged; the control maps 0..6 to the named views.
            _viewControl.SetPerspective(viewType);
        }

        /// <summary>
        /// 恢复视图
        /// </summary>
        public static void RestoreView()
        {
            if (_viewControl == null)
                return;
            // Restores the view through the control, not the frame.
            _viewControl.RestoreView();
        }

        /// <summary>
        /// 拾取模型
        /// </summary>
        /// <param name="x">逻辑坐标x</param>
        /// <param name="y">逻辑坐标y</param>
        /// <param name="pickType">0：拾取线，1：拾取面，2：拾取体</param>
        /// <returns>返回拾取的Shape对应的ID，ID之间用;分割</returns>
        public static string PickShape(short x, short y, short pickType)
        {
            if (_viewControl == null)
                return "";
            // x and y are passed to the control unchanged, and its ';'-joined ID string is
            // returned as is.
            return _viewControl.PickShape(x, y, pickType);
        }
        #endregion
        #region 属性相关
        /// <summary>
        /// 获取零件的属性列表
        /// </summary>
        /// <param name="strPlcPath">零件路径</param>
        /// <returns>零件属性，形式key:value</returns>
        public static string ModelGetProperties(string strPlcPath)
        {
            // Properties come from the user-defined attribute manager, keyed by the model's SVL
            // id, not from the model's own property set used by AddProperty.
            if (_viewControl == null)
                return "";
            string strPath = PathToLower(strPlcPath);
            string fullPath = "M3D|MAIN|" + strPath;

            SModel model = _viewControl.GetModelByPath(fullPath);
            if (model == null)
                return "";
            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (manager == null)
                return "";
            Dictionary<string, SUserDefinedAttribute> list = manager.GetInstanceAttributes(model.GetSVLId());
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (KeyValuePair<string, SUserDefinedAttribute> kv in list)
            {
                // Keys are attribute titles. Two attributes with the same title would make
                // Dictionary.Add throw.
                dic.Add(kv.Value.attributeTitle, kv.Value.attributeValue);
            }
            // Titles "Mass" and "Material" produce {"Mass":"2kg","Material":"Steel"}.
            return PropertiesToJson(dic);
        }

        /// <summary>
        /// 将属性转化为json的形式
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public static String PropertiesToJson(Dictionary<string, string> properties)
        {
            // A null dictionary gives ""; an empty one gives "{}".
            string jsonStr = "";
            if (properties == null)
                return jsonStr;

            JObject jObject = new JObject();
            foreach (KeyValuePair<string, string> kvp in properties)
            {
                // Keys are added in the dictionary's enumeration order, and a value may be null.
                jObject.Add(kvp.Key, kvp.Value);
            }
            jsonStr = jObject.ToString();
            return jsonStr;
        }

        /// <summary>
        /// 将json转成属性
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static Dictionary<string, string> PropertiesFromJson(string jsonStr)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            // jsonStr must not be null. "" returns an empty dictionary without parsing.
            if (jsonStr.Equals(""))
                return res;
            JObject jObject = JObject.Parse(jsonStr);
            // Walks the top-level properties in order through First and Next, ending when Next is
            // null. "{}" has no First and gives an empty result; text that is not a JSON object
            // throws from JObject.Parse.
            JProperty jproperty = (JProperty)jObject.First;
            while (jproperty != null)
            {
                string key = jproperty.Name;
                try
                {
                    // The explicit string cast accepts strings, numbers and booleans but throws
                    // for objects and arrays. Such entries, and JSON nulls, are skipped:
                    // {"a":"x","n":5,"o":{}} yields a=x and n=5.
                    String value = (String)jproperty.Value;
                    if (value == null)
                    {
                        jproperty = (JProperty)jproperty.Next;
                        continue;
                    }

                    res.Add(key, value);
                }
                catch (Exception)
                {
                    jproperty = (JProperty)jproperty.Next;
                    continue;
                }
                jproperty = (JProperty)jproperty.Next;
            }
            return res;
        }
        #endregion
        #region 场景相关
        /// <summary>
        /// 创建灯光
        /// </summary>
        /// <param name="strLightsJson">模型之间用;分割，为null的话默认隐藏所有灯光</param>
        /// <returns>灯光串，两个字符串之前用;分割</returns>
        public static string CreateLights(string strLightsJson)
        {
            string strRes = "";
            if (_sviewDesignerFrame == null)
                return strRes;
            // Light JSON is handled by the frame; "" means no frame.
            return _sviewDesignerFrame.CreateLights(strLightsJson);
        }

        /// <summary>
        /// 设置背景类型
        /// </summary>
        /// <param name="backgroundType">背景类型，按位组合(
        /// 1：纯颜色；2：图片；4：天空盒；16：水印)</param>
        public static void SetBackgroundType(short backgroundType)
        {
            if (_viewControl == null)
                return;
            // backgroundType is a bit mask: 0x01 colour, 0x02 image, 0x04 skybox, 0x10 watermark.
            // Each flag is explicitly set or cleared, so unset bits switch features off. 17 (0x11)
            // turns colour and watermark on and image and skybox off.
            if ((backgroundType & 0x01) > 0)
                _viewControl.SetBackgroundUseColor(true);
            else
                _viewControl.SetBackgroundUseColor(false);
            if ((backgroundType & 0x02) > 0)
                _viewControl.SetBackgroundUseImage(true);
            else
                _viewControl.SetBackgroundUseImage(false);
            if ((backgroundType & 0x04) > 0)
                _viewControl.SetBackgroundUseSkybox(true);
            else
                _viewControl.SetBackgroundUseSkybox(false);
            if ((backgroundType & 0x10) > 0)
                _viewControl.SetBackgroundUseWaterMark(true);
            else
                _viewControl.SetBackgroundUseWaterMark(false);
        }

        /// <summary>
        /// 获取背景类型
        /// </summary>
        /// <returns>背景类型，按位组合(
        /// 1：纯颜色；2：图片；4：天空盒；16：水印)</returns>
        public static short GetBackgroundType()
        {
            if (_viewControl == null)
                return 0;
            // Rebuilds the same mask from the four getters, the inverse of SetBackgroundType:
            // colour plus watermark gives 1 + 16 = 17.
            int res = 0;
            if (_viewControl.GetBackgroundUseColor())
                res += 1;
            if (_viewControl.GetBackgroundUseImage())
                res += 2;
            if (_viewControl.GetBackgroundUseSkybox())
                res += 4;
            if (_viewControl.GetBackgroundUseWaterMark())
                res += 16;

            // The sum is at most 23, so the cast to short keeps the value.
            return (short)res;
        }

        /// <summary>
        /// 设置背景色
        /// </summary>
        /// <param name="topColor">上部背景色</param>
        /// <param name="bottomColor">下部背景色</param>
        public static void SetBackgroundColor(string topColor, string bottomColor)
        {
            if (_viewControl == null)
                return;

            // Both strings go through ColorTranslator.FromHtml, so "#336699" and named colours are
            // accepted; text it cannot parse throws.
            System.Drawing.Color parsedTopColor = System.Drawing.ColorTranslator.FromHtml(topColor);
            System.Drawing.Color parsedBottomColor = System.Drawing.ColorTranslator.FromHtml(bottomColor);
            Color colorTop = new Color();
            Color colorBottom = new Color();
            // Only RGB is copied. Alpha is left at whatever the Color constructor sets, unlike
            // SetParameter, which copies alpha too.
            colorTop.m_r = parsedTopColor.R / 255.0f;
            colorTop.m_g = parsedTopColor.G / 255.0f;
            colorTop.m_b = parsedTopColor.B / 255.0f;
            colorBottom.m_r = parsedBottomColor.R / 255.0f;
            colorBottom.m_g = parsedBottomColor.G / 255.0f;
            colorBottom.m_b = parsedBottomColor.B / 255.0f;

            SViewDesignerParameters pPar = _viewControl?.GetDesignerParameters();
            pPar.UseBackImage = false; //使用纯色作为背景即可实现渐变效果，使用图像做渐变时请参考相关背景代码
            pPar.UseSkybox = false;
            // The colours are stored on the designer parameters; nothing here refreshes the view.
            pPar.BackgroudTopColor = colorTop;
            pPar.BackgroudBottomColor = colorBottom;
        }

        /// <summary>
        /// 获取背景颜色
        /// </summary>
        /// <returns>背景色串，0x000000;0x111111</returns>
        public static string GetBackgroundColor()
        {
            // Returns "0xRRGGBB;0xRRGGBB" with the top colour first. A null colour leaves its half
            // empty, e.g. ";0x000000".
            if (_viewControl == null)
                return "";
            string res = "";
            SViewDesignerParameters pPar = _viewControl?.GetDesignerParameters();
            string colorTop = "";
            Color topColor = pPar.BackgroudTopColor;
            if (topColor != null)
            {
                // Same packing as ModelGetColor: red*256*256*255 + green*256*255 + blue*255,
                // skipping -1 channels.
                float colorValue = 0.0f;
                if (topColor.m_r != -1.0f)
                {
                    colorValue += topColor.m_r * 256 * 256 * 255;
                }
                if (topColor.m_g != -1.0f)
                {
                    colorValue += topColor.m_g * 256 * 255;
                }
                if (topColor.m_b != -1.0f)
                {
                    colorValue += topColor.m_b * 255;
                }
                colorTop += String.Format("{0:X6}", (int)colorValue);
                colorTop = "0x" + colorTop;
            }
            string colorBottom = "";
            Color bottomColor = pPar.BackgroudBottomColor;
            if (bottomColor != null)
            {
                float colorValue = 0.0f;
                if (bottomColor.m_r != -1.0f)
                {
                    colorValue += bottomColor.m_r * 256 * 256 * 255;
                }
                if (bottomColor.m_g != -1.0f)
                {
                    colorValue += bottomColor.m_g * 256 * 255;
                }
                if (bottomColor.m_b != -1.0f)
                {
                    colorValue += bottomColor.m_b * 255;
                }
                colorBottom += String.Format("{0:X6}", (int)colorValue);
                colorBottom = "0x" + colorBottom;
            }
            // The separator is added even when one or both halves are empty, so the result always
            // contains one ';'.
            res = colorTop + ";" + colorBottom;
            return res;
        }

        /// <summary>
        /// 设置背景图片
        /// </summary>
        /// <param name="imagePath">图片路径</param>
        public static void SetBackgroundImage(string imagePath)
        {
            if (_viewControl == null)
                return;
            // Forward slashes are turned into backslashes before storing, so "D:/img/bg.png" is
            // stored as "D:\img\bg.png". A null imagePath throws here.
            imagePath = imagePath.Replace("/", "\\");
            SViewDesignerParameters pPar = _viewControl?.GetDesignerParameters();
            // Choosing an image switches the skybox off; the colour flag is left as it is.
            pPar.UseBackImage = true;
            pPar.UseSkybox = false;
            pPar.BackgroundImage = imagePath;
        }

        /// <summary>
        /// 获取设置的背景图路径
        /// </summary>
        /// <returns>背景图路径</returns>
        public static string GetBackgroundImage()
        {
            if (_viewControl == null)
                return "";
            // Returns the stored path as is, which after SetBackgroundImage contains backslashes.
            return _viewControl?.GetDesignerParameters().BackgroundImage;
        }

        /// <summary>
        /// 设置天空盒图片
        /// </summary>
        /// <param name="imagePaths">图片路径</param>
        public static void SetSkyboxImages(string imagePaths)
        {
            if (_viewControl == null)
                return;
            // Choosing a skybox switches image use off; imagePaths is stored without any change.
            SViewDesignerParameters pPar = _viewControl?.GetDesignerParameters();
            pPar.UseBackImage = false;
            pPar.UseSkybox = true;
            pPar.SkyboxName = imagePaths;
        }

        /// <summary>
        /// 获取设置的天空盒图片
        /// </summary>
        /// <returns>背景图路径</returns>
        public static string GetSkyboxImages()
        {
            if (_viewControl == null)
                return "";
            // Returns the value stored by SetSkyboxImages or by the "skyboxName" parameter.
            return _viewControl?.GetDesignerParameters().SkyboxName;
        }

        /// <summary>
        /// 设置背景水印文本
        /// </summary>
        /// <param name="strText">水印文本</param>
        /// <returns>设置是否成功</returns>
        public static bool SetBackgroundWaterMarkText(string strText)
        {
            if (_viewControl == null)
                return false;
            return false;
        }

        /// <summary>
        /// 设置摄影机是否可见
        /// </summary>
        /// <param name="strCameraName">摄影机名称，有多个摄影机时要用;分割开</param>
        /// <param name="bVisible">是否可见</param>
        /// <returns>是否设置成功</returns>
        public static bool SetCameraVisible(string strCameraName, bool bVisible)
        {
            // The camera manager must exist as well as the control.
            if (_viewControl == null || _viewControl.CameraManager == null)
                return false;

            bool bRes = false;
            // Returns true if any listed camera was found. Names are passed as they stand,
            // including the empty entry left by a trailing ';'.
            string[] lstPaths = Regex.Split(strCameraName, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                SCamera pCamera = _viewControl.CameraManager.GetCamera(lstPaths[i]);
                if (pCamera != null)
                {
                    pCamera.SetVisible(bVisible);
                    bRes = true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// 获取摄影机是否可见
        /// </summary>
        /// <param name="strCameraName">摄影机名称</param>
        /// <returns>是否可见标志</returns>
        public static bool GetCameraVisible(string strCameraName)
        {
            if (_viewControl == null || _viewControl.CameraManager == null)
                return false;

            bool bRes = false;
            // An unknown name reports false, the same as a hidden camera.
            SCamera pCamera = _viewControl.CameraManager.GetCamera(strCameraName);
            if (pCamera != null)
                bRes = pCamera.Visible();
            return bRes;
        }

        /// <summary>
        /// 删除测量
        /// </summary>
        /// <param name="strMeasureIDs">模型之间用;分割</param>
        /// <returns></returns>
        public static bool RemoveMeasure(string strMeasureIDs)
        {
            if (_viewControl == null || _viewControl.GetMeasureManager() == null)
                return false;
            bool bRes = false;
            // Returns true if at least one measure was removed; unknown IDs are skipped.
            string[] lstPaths = Regex.Split(strMeasureIDs, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    // The whole selection is cleared before each non-empty ID is processed, so
                    // every selected object, not only measures, ends up deselected.
                    _viewControl.Selector.Clear();
                    SMeasure pMeasure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(lstPaths[i]));
                    if (pMeasure != null)
                    {
                        // Removal goes through the measure manager, with no undo recording here.
                        _viewControl.GetMeasureManager().Remove(pMeasure);
                        bRes = true;
                    }
                }
            }
            return bRes;
        }

        public static bool SetBackgroundWaterMarkImage(string image)
        {
            if (_viewControl == null)
                return false;
            // The image is passed with 0 as the second argument, and true is returned without
            // checking the outcome.
            _viewControl.SetBackgroundWaterMark(image, 0);
            return true;
        }

        #endregion
        #region 系统相关接口
        /// <summary>
        /// 设置/取消全屏显示
        /// </summary>
        /// <param name="bFullScreen">全屏页标志</param>
        public static void FullScreen(bool bFullScreen)
        {
            // Full-screen switching belongs to the frame; nothing happens without one.
            if (_sviewDesignerFrame != null)
                _sviewDesignerFrame.SetFullScreen(bFullScreen);
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>
        /// <param name="type">库类型(1-M3D库，2-SVL库，0-SView版本)</param>
        /// <returns>版本信息</returns>
        public static string GetVersion(short type)
        {
            string version = "";
            try
            {
                // 0 returns SViewVersion; 1 and 2 read the FileVersion of M3D.dll or SVLLib.dll in
                // the application base directory. Other values give "", and any exception, such as
                // a missing DLL, also gives "".
                if (type == 0)
                {
                    version = SViewVersion;
                }
                else if (type == 1)
                {
                    version = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "\\M3D.dll").FileVersion;
                }
                else if (type == 2)
                {
                    version = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "\\SVLLib.dll").FileVersion;
                }
            }
            catch (Exception)
            {

            }
            return version;
        }

        /// <summary>
        /// 删除灯光
        /// </summary>
        /// <param name="strLightIds">灯光ID</param>
        /// <returns>设置是否成功</returns>
        public static bool RemoveLights(string strLightIds)
        {
            bool bRes = false;
            if (_sviewDesignerFrame == null)
                return bRes;
            // Light removal is delegated to the frame; false means no frame or the frame's own
            // failure.
            return _sviewDesignerFrame.RemoveLights(strLightIds);
        }

        //设置零件的相关属性
        public static void ModelSetProperties(string strPlcPath, string jsonStr)
        {
            // The parsed properties are written through SetProperties into the attribute manager.
            // Invalid JSON throws from JObject.Parse, and a null jsonStr throws inside
            // PropertiesFromJson.
            Dictionary<string, string> properties = PropertiesFromJson(jsonStr);
            if (properties != null)
                SetProperties(strPlcPath, properties);
        }

        /// <summary>
        /// 设置默认的鼠标操作风格
        /// </summary>
        /// <param name="mode">风格：0 Catia，1 SolidWorks，2 NX，3 CURA，4 3DSMAX</param>
        public static void SetOrbitMode(short mode)
        {
            if (_viewControl == null)
                return;
            // mode is forwarded unchanged; the designer parameters interpret it.
            _viewControl.GetDesignerParameters().SetDefaultOrbitMode(mode);
        }

        /// <summary>
        /// 判断模型是否是装配
        /// </summary>
        /// <param name="strPath">零件路径</param>
        /// <returns>判断结果</returns>
        public static bool ModelIsAssembly(string strPath)
        {
            if (_viewControl == null)
                return false;
            // An unknown path reports false rather than throwing.
            string lowerPath = PathToLower(strPath);
            string fullPath = "M3D|MAIN|" + lowerPath;
            SModel model = _viewControl.GetModelByPath(fullPath);
            if (model == null)
                return false;
            return model.IsAssembly();
        }

        /// <summary>
        /// 获取模型的父模型
        /// </summary>
        /// <param name="strPath">零件路径</param>
        /// <returns>模型父物体</returns>
        public static string ModelGetParent(string strPath)
        {
            if (_viewControl == null)
                return "";
            string lowerPath = PathToLower(strPath);
            string fullPath = "M3D|MAIN|" + lowerPath;
            SModel model = _viewControl.GetModelByPath(fullPath);
            if (model == null)
                return "";
            if (model.GetParent() == null)
                return "";
            // The parent's full path loses its "M3D|MAIN|" root, so "M3D|MAIN|PATH|a" becomes
            // "PATH|a". A model without a parent returns "".
            return model.GetParent().GetPath().Replace("M3D|MAIN|", "");
        }

        /// <summary>
        /// 获取模型名称
        /// </summary>
        /// <param name="strPath">零件路径</param>
        /// <returns>模型名称</returns>
        public static string ModelGetName(string strPath)
        {
            if (_viewControl == null)
                return "";
            string lowerPath = PathToLower(strPath);
            string fullPath = "M3D|MAIN|" + lowerPath;
            SModel model = _viewControl.GetModelByPath(fullPath);
            if (model == null)
                return "";
            // Returns the model's name in its stored case.
            return model.GetName();
        }

        /// <summary>
        /// 设置默认的模型视图
        /// </summary>
        /// <param name="modelviewID">模型视图ID</param>
        public static void SetDefaultModelView(long modelviewID)
        {
            if (_viewControl == null)
                return;
            // The long ID is narrowed to int for the lookup; unknown IDs are ignored.
            SModelView view = _viewControl.ModelViewManager.GetView((int)modelviewID);
            if (view != null)
                _viewControl.ModelViewManager.SetInitModelView(view);
        }

        /// <summary>
        /// 获取默认的模型视图
        /// </summary>
        /// <returns></returns>
        public static long GetDefaultModelView()
        {
            if (_viewControl == null)
                return 0;
            // 0 means there is no control or no initial view has been set.
            SModelView view = _viewControl.ModelViewManager.GetInitModelView();
            if (view != null)
                return view.GetID();
            return 0;
        }

        /// <summary>
        /// 获取模型视图内的PMI
        /// </summary>
        /// <param name="modelviewID">模型视图ID</param>
        /// <returns>PMI字符串，以;分割</returns>
        public static string ModelViewGetPMIs(long modelviewID)
        {
            string strRes = "";
            if (_viewControl == null)
                return "";
            SModelView view = _viewControl.ModelViewManager.GetView((int)modelviewID);
            if (view == null)
                return "";
            // IDs are read as Int32 and joined with ';', so [3, 8] gives "3;8" once the trailing
            // separator is trimmed below.
            ArrayList idList = view.GetPMIList();
            foreach (Int32 pmiID in idList)
            {
                strRes += pmiID.ToString();
                strRes += ";";
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 获取模型视图内的剖面
        /// </summary>
        /// <param name="modelviewID">模型视图ID</param>
        /// <returns>剖面字符串，以，分割</returns>
        public static string ModelViewGetClips(long modelviewID)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            SModelView view = _viewControl.ModelViewManager.GetView((int)modelviewID);
            if (view == null)
                return "";
            // Same joining as ModelViewGetPMIs, using the section list.
            ArrayList idList = view.GetSectionList();
            foreach (int sectionID in idList)
            {
                strRes += sectionID.ToString();
                strRes += ";";
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 获取模型视图内的标注
        /// </summary>
        /// <param name="modelviewID">模型视图ID</param>
        /// <returns>标注字符串，以，分割</returns>
        public static string ModelViewGetNotes(long modelviewID)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            SModelView view = _viewControl.ModelViewManager.GetView((int)modelviewID);
            if (view == null)
                return strRes;
            // Same joining, using the view's note list.
            ArrayList idList = view.GetNoteList();
            foreach (int noteID in idList)
            {
                strRes += noteID.ToString();
                strRes += ";";
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 获取模型视图内的零件列表
        /// </summary>
        /// <param name="modelviewID">模型视图ID</param>
        /// <returns>零件信息列表</returns>
        public static string ModelViewGetModels(long modelviewID)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            SModelView view = _viewControl.ModelViewManager.GetView((int)modelviewID);
            if (view == null)
                return strRes;
            // Lists each instance's GetPlcPathDec() text, joined with ';'; a view without
            // instances gives "".
            Dictionary<int, SInstanceAttribute> models = view.GetInstanceAttributeDictionary();
            if (models != null)
            {
                foreach (KeyValuePair<int, SInstanceAttribute> modelPair in models)
                {
                    strRes += modelPair.Value.GetPlcPathDec();
                    strRes += ";";
                }
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 获取模型上所有的PMI串
        /// </summary>
        /// <param name="strModelPath">模型路径</param>
        public static string GetModelAllPMIs(string strModelPath)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            // A non-empty path lists the PMIs of that one model. "" walks the whole tree from the
            // top model through GetModelPmis.
            if (strModelPath != "")
            {
                string lowerPath = PathToLower(strModelPath);
                string strPath = "M3D|MAIN|" + lowerPath;
                SModel pModel = _viewControl.GetModelByPath(strPath);
                if (pModel == null)
                {
                    return strRes;
                }

                // The model's ArrayList is copied into a typed array; an element that is not an
                // SPMIData would make ToArray throw.
                List<SPMIData> pmiList = new List<SPMIData>((SPMIData[])pModel.GetPMIList().ToArray(typeof(SPMIData)));
                foreach (SPMIData pmi in pmiList)
                {
                    strRes += pmi.GetID().ToString();
                    strRes += ";";
                }
            }
            else
            {
                GetModelPmis(_viewControl.GetTopModel(), ref strRes);
            }

            // Both branches leave a trailing ';', which is removed here.
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 获取模型上所有的标注串
        /// </summary>
        /// <param name="modelPath">模型路径</param>
        public static string ModelGetAllNotes(string modelPath)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            // Returns the create IDs of every annotation the manager holds, joined with ';'. The
            // list is copied to an array before the loop.
            List<SAnnotation> annos = _viewControl.AnnotationManager.Annotations;
            if (annos == null || annos.Count <= 0)
                return strRes;

            foreach (SAnnotation anno in annos.ToArray())
            {
                if (anno != null)
                {
                    strRes += anno.GetCreateID().ToString();
                    strRes += ";";
                }
            }

            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// 创建热点
        /// </summary>
        /// <param name="locationX">左上角的位置x</param>
        /// <param name="locationY">左上角的位置y</param>
        /// <param name="name">名称</param>
        /// <param name="des">描述</param>
        /// <returns>创建的热点ID</returns>
        public static string HotSpotCreate(string locationX, string locationY, string name, string des)
        {
            // Coordinates arrive as strings and reach the frame unchanged; "" means no frame.
            if (_sviewDesignerFrame != null)
                return _sviewDesignerFrame.HotSpotCreate(locationX, locationY, name, des);
            return "";
        }

        /// <summary>
        /// 删除热点
        /// </summary>
        /// <param name="hotspotID">热点ID</param>
        /// <returns>删除是否成功</returns>
        public static bool HotSpotRemove(string hotspotID)
        {
            // false means either no frame or a failure reported by the frame.
            if (_sviewDesignerFrame != null)
                return _sviewDesignerFrame.HotSpotRemove(hotspotID);
            return false;
        }

        /// <summary>
        /// 设置热点的绑定视图信息
        /// </summary>
        /// <param name="hotspotID">热点ID</param>
        /// <param name="modelviewID">模型视图ID</param>
        /// <returns>设置是否成功</returns>
        public static bool HotspotSetModelView(string hotspotID, string modelviewID)
        {
            bool res = false;
            if (_viewControl == null)
                return res;
            try
            {
                // Both IDs must be integer text; a conversion error is swallowed and reported as
                // false.
                int id = Convert.ToInt32(hotspotID);
                SHotSpot hotSpot = _viewControl.SHotSpotManager.GetHotspot(id);
                if (hotSpot == null)
                    return res;
                // Only the binding is stored on the hotspot; nothing checks that the view exists.
                hotSpot.modelViewID = Convert.ToInt32(modelviewID);
                res = true;
            }
            catch (Exception)
            {

            }

            return res;
        }

        /// <summary>
        /// 设置热点的绑定动画信息
        /// </summary>
        /// <param name="hotspotID">热点ID</param>
        /// <param name="processID">动画进程ID</param>
        /// <param name="stepID">动画步骤ID</param>
        /// <returns>设置是否成功</returns>
        public static bool HotspotSetAnimation(string hotspotID, long processID, long stepID)
        {
            bool res = false;
            if (_viewControl == null)
                return res;
            try
            {
                int id = Convert.ToInt32(hotspotID);
                SHotSpot hotSpot = _viewControl.SHotSpotManager.GetHotspot(id);
                if (hotSpot == null)
                    return res;
                // The long IDs are narrowed to int.
                hotSpot.AnimationProcessID = (int)processID;
                hotSpot.AnimationStepID = (int)stepID;
                res = true;
            }
            catch (Exception)
            {

            }
            return res;
        }

        /// <summary>
        /// 设置热点的绑定语音信息
        /// </summary>
        /// <param name="hotspotID">热点ID</param>
        /// <param name="voiceFilePath">语音文件路径</param>
        /// <returns>设置是否成功</returns>
        public static bool HotspotSetVoice(string hotspotID, string voiceFilePath)
        {
            bool res = false;
            if (_viewControl == null)
                return res;
            try
            {
                // Slashes are normalised first, so the file name can be taken after the last
                // backslash: "D:/voice/a.wav" becomes "D:\voice\a.wav", with the name "a.wav".
                voiceFilePath = voiceFilePath.Replace("/", "\\");
                int id = Convert.ToInt32(hotspotID);
                SHotSpot hotSpot = _viewControl.SHotSpotManager.GetHotspot(id);
                if (hotSpot == null)
                    return res;
                //复制文件到文件夹下
                string resPath = _viewControl.ReadFilePath.Substring(0, _viewControl.ReadFilePath.LastIndexOf('.')) + "_hotspotres";
                // The voice file is copied into a folder beside the scene file: for ReadFilePath
                // "C:\m\part.svlx" the folder is "C:\m\part_hotspotres", created when absent. A
                // ReadFilePath without '.' makes Substring throw, which the outer catch turns into
                // false.
                if (!Directory.Exists(resPath))
                    Directory.CreateDirectory(resPath);
                int separatorIndex = voiceFilePath.LastIndexOf('\\');
                string resFileName = voiceFilePath.Substring(separatorIndex + 1);
                string newFilePath = resPath + "\\" + resFileName;
                try
                {
                    // Overwriting is allowed, so two voices with the same file name share one
                    // copy. An I/O error returns false before the hotspot is changed.
                    File.Copy(voiceFilePath, newFilePath, true);//目的文件如果已存在，将其覆盖
                }
                catch (IOException)
                {
                    return res;
                }
                // The hotspot stores only the bare file name, without the folder.
                hotSpot.voiceFileName = resFileName;
                res = true;
            }
            catch (Exception)
            {

            }

            return res;
        }

        /// <summary>
        /// Depth-first recursion: appends "id;" for each PMI of the model, then visits each child
        /// in order. The caller trims the final ';'. Children are cast to SModel, so the child list
        /// must hold models only.
        /// </summary>
        public static void GetModelPmis(SModel model, ref string strPMIs)
        {
            if (model == null)
                return;

            List<SPMIData> pmiList = new List<SPMIData>((SPMIData[])model.GetPMIList().ToArray(typeof(SPMIData)));

            foreach (SPMIData pmi in pmiList)
            {
                strPMIs += pmi.GetID().ToString();
                strPMIs += ";";
            }

            if (model.GetChildren() == null)
                return;

            foreach (object child in model.GetChildren())
                GetModelPmis((SModel)child, ref strPMIs);
        }

        /// <summary>
        /// 通过零件路径撤选零件
        /// </summary>
        /// <param name="plcPaths">零件路径；使用;进行路径分割</param>
        public static void DeselectModels(string plcPaths)
        {
            if (_viewControl == null)
                return;
            // Each listed model is removed from the selection; empty entries and unknown paths are
            // skipped. plcPaths must not be null.
            string[] lstPaths = Regex.Split(plcPaths, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    string path = PathToLower(lstPaths[i]);
                    string strPath = "M3D|MAIN|" + path;
                    SModel model = _viewControl.GetModelByPath(strPath);
                    if (model != null)
                    {
                        _viewControl.Selector.RemoveShape(model);
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前选中的零件路径，多个路径用;分割
        /// </summary>
        public static string GetSelectModels()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            // Only SModel entries are reported; notes, measures and other selected shapes are
            // skipped. Paths come back without the "M3D|MAIN|" root, e.g. "PATH|a;PATH|b".
            List<SShape> pShapeList = _viewControl.Selector.GetShapes();
            for (int i = 0; i < pShapeList.Count; ++i)
            {
                SModel model = pShapeList[i] as SModel;
                if (model != null)
                {
                    if (strRes != "")
                        strRes += ";";
                    string tempPath = model.GetPath();
                    tempPath = tempPath.Replace("M3D|MAIN|", "");
                    strRes += tempPath;
                }
            }
            return strRes;
        }

        /// <summary>
        /// 对指定零件设置颜色
        /// </summary>
        /// <param name="strPaths">零件路径，用;分割</param>
        /// <param name="strColor">颜色字符串，形如0x112233，或者标准的16进制格式</param>
        public static void SetModelColor(string strPaths, string strColor)
        {
            if (_viewControl == null)
                return;
            // Each path is normalised, looked up and recoloured through the private overload. The
            // view is refreshed once at the end rather than per model.
            string[] lstPaths = Regex.Split(strPaths, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    string path = PathToLower(lstPaths[i]);
                    string strPath = "M3D|MAIN|" + path;
                    SModel model = _viewControl.GetModelByPath(strPath);
                    if (model != null)
                    {
                        SetModelColor(model, strColor);
                    }
                }
            }
            _viewControl.Refresh();
        }

        /// <summary>
        /// Normalises a host path: everything up to and including the character after the first
        /// "PATH" is kept, and the rest is lower-cased. "PATH|Frame|Bolt" becomes
        /// "PATH|frame|bolt". Null, "" and strings without "PATH" all give "", which callers turn
        /// into the bare root "M3D|MAIN|".
        /// </summary>
        public static string PathToLower(string strPath)
        {
            string res = "";
            if (strPath == null || strPath == "")
                return res;
            // The search for "PATH" is case-sensitive, so "path|a" also gives "".
            int idx = strPath.IndexOf("PATH");
            if (idx == -1)
                return res;
            // Text before "PATH" keeps its case: "X_PATH|AB" becomes "X_PATH|ab".
            res = strPath.Substring(0, idx + 5);
            res += strPath.Substring(idx + 5).ToLower();
            return res;
        }


        /// <summary>
        /// 设置零件透明度
        /// </summary>
        /// <param name="modelPaths">零件路径，若多个用;分割</param>
        /// <param name="alpha">透明度0-1之间：0表示完全透明，1表示完全不透明</param>
        public static void SetModelAlpha(string modelPaths, float alpha)
        {
            // alpha is applied as given to every listed model, with no clamping here. The view is
            // refreshed once after the loop.
            if (_viewControl == null)
                return;
            string[] lstPaths = Regex.Split(modelPaths, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    string path = PathToLower(lstPaths[i]);
                    string strPath = "M3D|MAIN|" + path;
                    SModel model = _viewControl.GetModelByPath(strPath);
                    if (model != null)
                        model.SetAlpha(alpha);
                }
            }
            _viewControl.Refresh();
        }

        /// <summary>
        /// 设置零件的颜色
        /// </summary>
        /// <param name="model">模型指针</param>
        /// <param name="strColor">要设置的颜色，如"0xff0000"</param>
        private static void SetModelColor(SModel model, string strColor)
        {
            // Converts colour text with ColorTranslator.FromHtml into 0..1 channels, alpha
            // included; "#FF0000" gives 1, 0, 0, 1. Text FromHtml cannot parse throws to the
            // caller.
            if (model == null)
                return;
            System.Drawing.Color parsedColor = System.Drawing.ColorTranslator.FromHtml(strColor);
            Color color = new Color();
            color.m_r = parsedColor.R / 255.0f;
            color.m_g = parsedColor.G / 255.0f;
            color.m_b = parsedColor.B / 255.0f;
            color.m_a = parsedColor.A / 255.0f;
            model.SetColor(color);
        }



        /// <summary>
        /// 获取零件的局部坐标系
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        /// <returns>坐标系，形式为XYZ，即"x y z"</returns>
        public static string GetRelativeCoordinate(string strModelPath)
        {
            // Only the path is normalised here; the frame computes and formats the coordinates. A
            // frame must already be set.
            strModelPath = PathToLower(strModelPath);
            return _sviewDesignerFrame.GetRelativeCoordinate(strModelPath);
        }

        /// <summary>
        /// 获取零件的世界坐标系
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        /// <returns>坐标系，形式为XYZ，即"x y z"</returns>
        public static string GetWorldCoordinate(string strModelPath)
        {
            // Same as GetRelativeCoordinate, asking the frame for world coordinates.
            strModelPath = PathToLower(strModelPath);
            return _sviewDesignerFrame.GetWorldCoordinate(strModelPath);
        }

        /// <summary>
        /// 获取零件的局部坐标系下的包围盒大小
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        /// <returns>包围盒大小，形式为最大最小顶点，即x1,y1,z1,x2,y2,z2</returns>
        public static string GetRelativeBoundingBox(string strModelPath)
        {
            // The frame formats the box as two corner points; the path is lowered first.
            strModelPath = PathToLower(strModelPath);
            return _sviewDesignerFrame.GetRelativeBoundingBox(strModelPath);
        }

        /// <summary>
        /// 获取零件的世界坐标系下的包围盒大小
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        /// <returns>包围盒大小，形式为最大最小顶点，即x1,y1,z1,x2,y2,z2</returns>
        public static string GetWorldBoundingBox(string strModelPath)
        {
            // World-space variant of GetRelativeBoundingBox, with the same requirements.
            strModelPath = PathToLower(strModelPath);
            return _sviewDesignerFrame.GetWorldBoundingBox(strModelPath);
        }


        public static string GetBoundingBox(string modelPath)
        {
            // Same delegation as the two bounding-box getters above; a frame must already be set.
            modelPath = PathToLower(modelPath);
            return _sviewDesignerFrame.GetBoundingBox(modelPath);
        }

        /// <summary>
        /// 根据零件名称查询零件路径
        /// </summary>
        /// <param name="strModelName">零件名称</param>
        /// <returns>零件路径</returns>
        public static string GetPathByName(string strModelName)
        {
            // The name is passed as given, without any case change; a frame must already be set.
            return _sviewDesignerFrame.GetPathByName(strModelName);
        }

        /// <summary>
        /// 设置零件显示或者隐藏
        /// </summary>
        /// <param name="strPaths">零件的plc路径，多个用;分割</param>
        /// <param name="bShow">true表示显示，false表示隐藏</param>
        public static void SetModelVisible(string strPaths, bool bShow)
        {
            if (_sviewDesignerFrame == null)
                return;
            // Paths go to the frame raw, without PathToLower, and the view is refreshed afterwards
            // through the cached control.
            _sviewDesignerFrame.SetModelVisible(strPaths, bShow);
            _viewControl.Refresh();
        }

        /// <summary>
        /// 获取模型是否可见
        /// </summary>
        /// <param name="strModelPath">零件路径</param>
        /// <returns></returns>
        public static bool GetModelVisible(string strModelPath)
        {
            bool ret = false;
            if (_viewControl == null)
                return ret;
            string strPath = "";
            // Accepts paths with or without the "M3D|MAIN|" root: anything nine characters or
            // shorter, or not starting with the root, gets it added. No PathToLower is applied, so
            // the path is used in its given case. A null strModelPath throws.
            if (strModelPath.Length <= 9 || strModelPath.Substring(0, 9) != "M3D|MAIN|")
                strPath = "M3D|MAIN|" + strModelPath;
            else
                strPath = strModelPath;
            SModel model = _viewControl.GetModelByPath(strPath);
            if (model != null)
                ret = model.Visible();
            return ret;
        }

        /// <summary>
        /// 获取场景中模型视图列表
        /// </summary>
        /// <returns>模型视图ID与名称以,连接，各视图之间以;分割</returns>
        public static string GetModelViewList()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            // Output pairs "id,name" joined with ';', e.g. "1,Front;2,Exploded"; null views are
            // skipped.
            List<SModelView> pViewList = _viewControl.ModelViewManager.GetViews();
            for (int i = 0; i < pViewList.Count; ++i)
            {
                SModelView modelView = pViewList[i];
                if (modelView != null)
                {
                    if (strRes != "")
                        strRes += ";";
                    strRes += modelView.GetID().ToString();
                    strRes += ",";
                    strRes += modelView.GetName();
                }
            }
            return strRes;
        }

        /// <summary>
        /// 按照模型视图ID播放模型视图动画
        /// </summary>
        /// <param name="viewID">模型视图ID</param>
        public static void SetModelViewByID(long viewID)
        {
            if (_viewControl == null)
                return;
            // viewID is narrowed to int, and the view is shown through the control.
            _viewControl.ShowModelView((int)viewID, true);
        }

        /// <summary>
        /// 根据自定义插件的名词运行指定的自定义插件
        /// </summary>
        /// <param name="strCmdName">自定义插件的名称</param>
        /// <returns>返回整数，-1标识插件未找到，</returns>
        public static int RunCommand(string strCmdName)
        {
            if (_sviewDesignerFrame == null)
                return -1;
            // -1 covers both a missing frame and a missing plugin manager; otherwise the plugin
            // manager's result is returned.
            if (_sviewDesignerFrame.pluginManager == null)
                return -1;

            return _sviewDesignerFrame.pluginManager.ExecuteCmd(strCmdName);
        }

        #region 外部参数调用同名插件
        /// <summary>
        /// Overload that passes externParameters to the named command, with the same -1 results
        /// when the frame or plugin manager is missing.
        /// </summary>
        public static int RunCommand(string strCmdName, Dictionary<string, Object> externParameters)
        {
            if (_sviewDesignerFrame == null)
                return -1;
            if (_sviewDesignerFrame.pluginManager == null)
                return -1;
            return _sviewDesignerFrame.pluginManager.ExecuteCmd(strCmdName, externParameters);
        }

        #endregion
        /// <summary>
        /// 获取模型视图的ID
        /// </summary>
        /// <returns>模型视图的ID</returns>
        public static int GetModelViewID()
        {
            int nRes = 0;
            if (_viewControl == null)
                return nRes;
            // 0 means no control or no current model view, which cannot be told apart from a view
            // whose ID is 0.
            SModelView pModelView = _viewControl.GetCurrentModelView();
            if (pModelView != null)
                nRes = pModelView.GetID();
            return nRes;
        }

        /// <summary>
        /// 显示默认模型视图状态
        /// </summary>
        public static void ShowDefaultView()
        {
            if (_viewControl == null)
                return;

            // Shows the initial model view with the same control call SetModelViewByID uses;
            // nothing happens when no initial view is set.
            SModelView pView = _viewControl.ModelViewManager.GetInitModelView();
            if (pView == null)
                return;

            _viewControl.ShowModelView(pView.GetID(), true);
        }

        /// <summary>
        /// 插入子零件，指定路径
        /// </summary>
        /// <param name="strFilePath">插入零件的路径</param>
        /// <param name="strPlcID">插入零件的父路径</param>
        /// <returns>插入零件的路径</returns>
        public static string AddModel(string strFilePath, string strPlcID)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            // The file's user-defined attributes are read before the parent lookup, so they are
            // read even when the parent turns out to be missing.
            SUserDefinedAttributeReader reader = new SUserDefinedAttributeReader(strFilePath, true);
            reader.ReadFile();

            string path = PathToLower(strPlcID);
            string strPath = "M3D|MAIN|" + path;
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return strRes;

            // Returns the new model's path without the root. If AddTo returns null, GetPath
            // throws.
            strRes = _viewControl.ModelManager.AddTo(strFilePath, pModel).GetPath().Replace("M3D|MAIN|", "");
            return strRes;
        }

        /// <summary>
        /// 删除零件
        /// </summary>
        /// <param name="ids">零件路径，多个零件用;分割</param>
        public static void DeleteModelByIds(string ids)
        {
            if (_viewControl == null)
                return;
            // Models are gathered first and deleted in one call at the end.
            List<SModel> models = new List<SModel>();
            string[] list = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < list.Length; ++i)
            {
                string strModelPath = "";
                // The path is lowered first, then prefixed with the root unless it already starts
                // with it. Entries without "PATH" become "" and so turn into "M3D|MAIN|".
                var path = PathToLower(list[i]);
                if (path.Length <= 9 || path.Substring(0, 9) != "M3D|MAIN|")
                    strModelPath = "M3D|MAIN|" + path;
                else
                    strModelPath = path;
                SModel model = _viewControl.GetModelByPath(strModelPath);
                if (model != null)
                {
                    models.Add(model);
                }
            }
            // Delete receives the list even when nothing was found.
            _viewControl.ModelManager.Delete(models);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="modelPath">附加属性的零件路径</param>
        /// <param name="propertyName">属性的名称</param>
        /// <param name="propertyValue">属性的取值</param>
        /// <param name="bEdit">若属性存在，是否重新编辑属性</param>
        /// <returns>添加是否成功</returns>
        public static bool AddProperty(string modelPath, string propertyName, string propertyValue, bool bEdit)
        {
            bool bRes = false;
            if (_viewControl == null)
                return bRes;
            string path = PathToLower(modelPath);
            string strPath = "M3D|MAIN|" + path;
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return bRes;
            // Values go into the model's own property set: EditProperty when bEdit is true,
            // AddProperty otherwise. Success is reported as soon as the call is made.
            if (pModel.GetProperties() == null)
                return bRes;
            if (bEdit)
                pModel.GetProperties().EditProperty(propertyName, propertyValue);
            else
                pModel.GetProperties().AddProperty(propertyName, propertyValue);
            bRes = true;
            return bRes;
        }

        /// <summary>
        /// Stores the value through the user-defined attribute manager, keyed by the model's SVL
        /// id, the same store ModelGetProperties reads.
        /// </summary>
        public static bool SetProperty(string modelPath, string propertyName, string propertyValue)
        {
            bool bRes = false;
            if (_viewControl == null)
                return bRes;
            string path = PathToLower(modelPath);
            string strPath = "M3D|MAIN|" + path;
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return bRes;
            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (manager == null)
                return bRes;
            manager.AddInstanceAttribute(pModel.GetSVLId(), propertyName, propertyValue);
            bRes = true;
            return bRes;
        }

        /// <summary>
        /// Applies each pair with the same manager call as SetProperty; the model and the manager
        /// are looked up only once.
        /// </summary>
        public static void SetProperties(string modelPath, Dictionary<string, string> properties)
        {
            if (_viewControl == null || properties == null)
                return;
            string path = PathToLower(modelPath);
            string strPath = "M3D|MAIN|" + path;
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return;

            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (manager == null)
                return;
            foreach (KeyValuePair<string, string> kv in properties)
            {
                manager.AddInstanceAttribute(pModel.GetSVLId(), kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="modelPath">删除属性的零件路径</param>
        /// <param name="propertyName">属性的名称</param>
        /// <returns>是否删除成功</returns>
        public static bool DeleteProperty(string modelPath, string propertyName)
        {
            bool bRes = false;
            if (_viewControl == null)
                return bRes;
            string path = PathToLower(modelPath);
            string strPath = "M3D|MAIN|" + path;
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return bRes;
            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (manager == null)
                return bRes;
            // Returns true once the manager call is made, whether or not the property existed.
            manager.DeleteInstanceAttribute(pModel.GetSVLId(), propertyName);
            bRes = true;
            return bRes;
        }

        /// <summary>
        /// 获取属性取值
        /// </summary>
        /// <param name="modelPath">查询属性的零件路径</param>
        /// <param name="propertyName">属性的名称</param>
        /// <returns>查询的值，无此属性时返回""</returns>
        public static string GetPropertyValueByPropertyName(string modelPath, string propertyName)
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            string path = PathToLower(modelPath);
            string strPath = "M3D|MAIN|" + path;
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return strRes;
            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (manager == null)
                return strRes;
            // The manager's result is returned unchanged, including its answer for a missing
            // attribute.
            strRes = manager.GetInstanceAttribute(pModel.GetSVLId(), propertyName);
            return strRes;
        }

        /// <summary>
        /// Renders the view control into a width-by-height PNG at 96 DPI. An existing file is
        /// deleted when bConver is true; otherwise the call returns false and leaves the file
        /// alone.
        /// </summary>
        public static bool CreateSnap(string filePath, string type, bool bConver, int width, int height)
        {
            bool bRes = false;
            if (_viewControl == null)
                return bRes;

            //若存在，先删除文件
            if (File.Exists(filePath))
            {
                if (bConver)
                    File.Delete(filePath);
                else
                    return bRes;
            }

            // Pbgra32 is the pixel format RenderTargetBitmap works with.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            bitmap.Render(_viewControl);
            PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(bitmap));
            // The using block closes the stream before the existence check below.
            using (Stream fileStream = File.Create(filePath))
            {
                pngEncoder.Save(fileStream);
            }


            // Success means only that the file exists after writing.
            if (File.Exists(filePath))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 播放步骤
        /// </summary>
        /// <param name="nPlayMode">播放的模式</param>
        /// <param name="bReverse">是否反向播放</param>
        public static void PlayStep(int nPlayMode, bool bReverse)
        {
            // Requires the control and its animation manager; if the step manager is null, nothing
            // plays.
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;

            AnimationDesignerCLI.CLIAnimationPlayMode nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_ALL;
            // Mode numbers map to play modes: 0 and 5 play all, 1 plays from the current process,
            // 2 and 6 play one process, 3 a process manager, 4 random. Modes 2 and 3 first focus
            // the current process manager and 6 does not; any other number keeps PLAY_MODE_ALL.
            switch (nPlayMode)
            {
                case 0:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_ALL;
                    break;
                case 1:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_FROM_CURPROCESS;
                    break;
                case 2:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_PROCESS;
                    pAniStepManager.SetFocusProcessManager(pAniStepManager.GetCurrentCLIProcessManager());
                    break;
                case 3:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_PROCESSMANAGER;
                    pAniStepManager.SetFocusProcessManager(pAniStepManager.GetCurrentCLIProcessManager());
                    break;
                case 4:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_RANDOM;
                    break;
                case 5:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_ALL;
                    break;
                case 6:
                    nAniPlayMode = AnimationDesignerCLI.CLIAnimationPlayMode.PLAY_MODE_PROCESS;
                    break;
            }
            // bReverse is forwarded unchanged after the mode has been chosen.
            pAniStepManager.PlayAnimation(nAniPlayMode, bReverse, true);
        }

        /// <summary>
        /// 动画暂停
        /// </summary>
        public static void AnimationPause()
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;

            // Pauses through the step manager; AnimationContinue resumes.
            pAniStepManager.PauseAnimation();
        }

        /// <summary>
        /// 动画继续
        /// </summary>
        public static void AnimationContinue()
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;

            // Resumes through the same step manager that AnimationPause used.
            pAniStepManager.Continue();
        }

        public static void AnimationSetParameter(string strParName, string strParValue)
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;
            // Only "Repeat" and "Speed" are recognised; other names are ignored.
            if (strParName == "Repeat")
            {
                bool bRepeat = false;
                // Repeat is on only for the exact text "True"; "true" or "1" switch it off.
                if (strParValue == "True") bRepeat = true;
                pAniStepManager.SetContinuousPlay(bRepeat);
            }
            else if (strParName == "Speed")
            {
                try
                {
                    // Speed text that Convert.ToSingle cannot parse is ignored, and the previous
                    // speed stays.
                    float fSpeedLevel = Convert.ToSingle(strParValue);
                    pAniStepManager.SetPlaySpeed(fSpeedLevel);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 回退动画
        /// </summary>
        public static void AnimationRewind()
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;

            // Rewind reuses the manager's current play mode and direction.
            pAniStepManager.Rewind(pAniStepManager.GetPlayMode(), pAniStepManager.IsReversePlay());
        }

        /// <summary>
        /// 是否正在播放动画
        /// </summary>
        /// <returns>播放标志</returns>
        public static bool AnimationIsPlaying()
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return false;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return false;

            // Reports the step manager's playing state; false when the control, animation manager
            // or step manager is missing.
            return pAniStepManager.IsPlaying();
        }

        /// <summary>
        /// 是否有动画
        /// </summary>
        /// <returns>是否有动画标志</returns>
        public static bool AnimationExistAnimation()
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return false;

            AnimationDesignerCLI.CCLIAnimationStepManager pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return false;

            // false also covers a missing control, animation manager or step manager.
            return pAniStepManager.HasAnimation();
        }

        /// <summary>
        /// 设置当前流程
        /// </summary>
        /// <param name="stepID">流程ID</param>
        /// <returns></returns>
        public static bool SetCurStep(string stepID)
        {
            bool bRes = false;
            if (_sviewDesignerFrame == null)
                return bRes;
            // Returns true whenever a frame exists; the frame's handling of stepID is not checked.
            _sviewDesignerFrame.SetCurStep(stepID);
            bRes = true;
            return bRes;
        }

        /// <summary>
        /// 获取当前流程ID
        /// </summary>
        /// <returns>流程ID进程与子流程ID用|进行分割</returns>
        public static string GetCurStep()
        {
            // Returns "managerID|processID", the format UpdateCurStep expects, or "" when any
            // level is missing. The control and its animation manager must exist.
            var pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return "";

            var pProcessManager = pAniStepManager.GetCurrentCLIProcessManager();
            if (pProcessManager == null)
                return "";

            var pCurProcess = pProcessManager.GetCurrentProcess();
            if (pCurProcess == null)
                return "";
            return "" + pProcessManager.GetID().ToString() + "|" + pCurProcess.GetID().ToString();
        }

        #region WalkThroughInfo

        /// <summary>
        /// Holds the model up-direction saved by SetWalkThroughParameters or
        /// GetWalkThroughParameters, so CancelWalkThrough can restore it. It is 0 until one of them
        /// has run.
        /// </summary>
        private static int defaultModelDirection;

        //一共三个参数walkspeed、camerafov、direction
        public static void SetWalkThroughParameters(string jsonPar)
        {
            if (_viewControl == null)
                return;

            // The current direction is saved before anything below changes it.
            defaultModelDirection = _viewControl.GetParameters().DefaultModelDirection;
            // The three values are strings parsed with float.Parse and int.Parse. A missing or
            // malformed value throws out of the method after the direction has been saved.
            WalkthroughState walkthroughState = JSONHelper.ParseFromJson<WalkthroughState>(jsonPar);
            float walkspeed = float.Parse(walkthroughState.WalkSpeed);
            float camerafov = float.Parse(walkthroughState.CameraFov);
            int direction = int.Parse(walkthroughState.UpDirection);
            // The manager is taken before the mode switch and is used for both speed setters.
            WalkThroughManager pManager = _viewControl.GetWalkThroughManager();
            //开启漫游模式之后会有视角稍微偏转的bug,js传递过来的全部设置为WalkThroughType.WT_WALKTHROUGH
            _viewControl.SetWalkThrough(0);
            // Walk-through has already been entered with mode 0; SetWalkThroughSpeed and
            // SetBrideyeSpeed then get the same value.
            pManager.SetWalkThroughSpeed(walkspeed);
            pManager.SetBrideyeSpeed(walkspeed);
            _viewControl.SetCameraFov(camerafov);
            // A negative direction keeps the current model up-direction.
            if (direction >= 0)
            {
                _viewControl.SetDefaultModelDirection(direction);
            }
        }

        public static void SetParameter(string parName, string parValue)
        {
            if (_viewControl == null)
                return;

            // Sets one designer parameter by name. The value text is converted to int, bool or
            // float as the name requires. Unknown names are ignored, and conversion errors are
            // swallowed, so a bad value leaves the parameter unchanged.
            SViewDesignerParameters pPar = _viewControl.GetDesignerParameters();
            if (pPar == null)
                return;

            try
            {
                int iValue = 0;
                bool bValue = false;
                string strValue = "";
                float fValue = 0;
                if (parName == "language")
                {
                    // language and defaultlayout are static members of SViewDesignerParameters,
                    // shared by every instance.
                    iValue = Convert.ToInt32(parValue);
                    SViewDesignerParameters.strLanguage = iValue;
                }
                else if (parName == "drawDataBufferType")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.DrawBufferType = iValue;
                }
                else if (parName == "GLES")
                {
                    strValue = parValue;
                    // GLES is written both to the static SViewParameters value and to this
                    // control's designer parameters.
                    SViewParameters.OpenGlesVersion = int.Parse(strValue);
                    pPar.OpenGlesVersion = int.Parse(strValue);
                }
                else if (parName == "exampleFile")
                {
                    // Convert.ToBoolean accepts "True" or "false" in any case but throws for "1"
                    // or "0", and that error is swallowed.
                    bValue = Convert.ToBoolean(parValue);
                    pPar.bExampleFile = bValue;
                }
                else if (parName == "isPreview")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPreview = bValue;
                }
                else if (parName == "defaultlayout")
                {
                    bValue = Convert.ToBoolean(parValue);
                    SViewDesignerParameters.Defaultlayout = bValue;
                }
                else if (parName == "coordinate")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.Coordinate = bValue;
                }
                else if (parName == "browseframe")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.Browseframe = bValue;
                }
                else if (parName == "showBoundingBox")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.ShowBoundingBox = bValue;
                }
                else if (parName == "renderMode")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.RenderMode = iValue;
                }
                else if (parName == "antialiasing")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.Antialiasing = iValue;
                }
                else if (parName == "playSpeed")
                {
                    fValue = (float)Convert.ToDouble(parValue);
                    pPar.PlaySpeed = fValue;
                }
                else if (parName == "isPlayScene")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPlayScene = bValue;
                }
                else if (parName == "isPlayShowHide")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPlayShowHide = bValue;
                }
                else if (parName == "isPlayColor")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPlayColor = bValue;
                }
                else if (parName == "isPlayPic")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPlayPic = bValue;
                }
                else if (parName == "isPlayClipPlane")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPlayClipPlane = bValue;
                }
                else if (parName == "isPlayPosRot")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsPlayPosRot = bValue;
                }
                else if (parName == "isClearClipPlane")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsClearClipPlane = bValue;
                }
                else if (parName == "autoKeyFrameLength")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.AutoKeyFrameLength = iValue;
                }
                else if (parName == "isAutoSave")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsAutoSave = bValue;
                }
                else if (parName == "isShowTrochoid")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsShowTrochoid = bValue;
                }
                else if (parName == "username")
                {
                    strValue = parValue;
                    pPar.Username = strValue;
                }
                else if (parName == "department")
                {
                    strValue = parValue;
                    pPar.Department = strValue;
                }
                else if (parName == "role")
                {
                    strValue = parValue;
                    pPar.Role = strValue;
                }
                else if (parName == "removeMode")//裁剪
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.RemoveMode = iValue;
                }
                else if (parName == "removeSize")//裁剪大小
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.RemoveSize = iValue;
                }
                else if (parName == "isMultiSelect")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsMultiSelect = bValue;
                }
                else if (parName == "loadExternInfo")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.LoadExternInfo = bValue;
                }
                else if (parName == "loadBoundaryLine")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.LoadBoundaryLine = bValue;
                }
                else if (parName == "loadPMI")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.LoadPMI = bValue;
                }
                else if (parName == "loadView")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.LoadView = bValue;
                }
                else if (parName == "isAutoLoadChildAnimation")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsAutoLoadChildAnimation = bValue;
                }
                else if (parName == "isSAAutoRecordInsState")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.IsSAAutoRecordInsState = bValue;
                }
                else if (parName == "useCullFace")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.UseCullFace = iValue;
                }
                else if (parName == "backgroundTopColor")
                {
                    strValue = parValue;
                    // Colours go through ColorTranslator.FromHtml, e.g. "#336699", and alpha is
                    // copied too, unlike SetBackgroundColor.
                    System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(strValue);
                    Color mcolor = new Color();
                    mcolor.m_r = color.R / 255.0f;
                    mcolor.m_g = color.G / 255.0f;
                    mcolor.m_b = color.B / 255.0f;
                    mcolor.m_a = color.A / 255.0f;
                    pPar.BackgroudTopColor = mcolor;
                }
                else if (parName == "backgroundBottomColor")
                {
                    strValue = parValue;
                    System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(strValue);
                    Color mcolor = new Color();
                    mcolor.m_r = color.R / 255.0f;
                    mcolor.m_g = color.G / 255.0f;
                    mcolor.m_b = color.B / 255.0f;
                    mcolor.m_a = color.A / 255.0f;
                    pPar.BackgroudBottomColor = mcolor;
                }
                else if (parName == "useBackImage")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.UseBackImage = bValue;
                }
                else if (parName == "backgroundImage")
                {
                    strValue = parValue;
                    pPar.BackgroundImage = strValue;
                }
                else if (parName == "useSkybox")
                {
                    bValue = Convert.ToBoolean(parValue);
                    pPar.UseSkybox = bValue;
                }
                else if (parName == "skyboxName")
                {
                    strValue = parValue;
                    pPar.SkyboxName = strValue;
                }
                else if (parName == "fieldSize")
                {
                    fValue = (float)Convert.ToDouble(parValue);
                    pPar.FieldSize = fValue;
                }
                else if (parName == "defaultSpecularity")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.DefaultSpecularity = iValue;
                }
                else if (parName == "selectionEffect")
                {
                    iValue = Convert.ToInt32(parValue);
                    pPar.SelectionEffect = iValue;
                }
            }
            catch (Exception)
            {

            }
        }

        public static void SetParameters(string parJson)
        {
            if (_viewControl == null)
                return;

            // Applies several parameters from one JSON object, using the same names as
            // SetParameter. Keys are applied in the order listed below, and an error stops
            // processing, so keys handled before the failing one stay applied.
            SViewDesignerParameters pPar = _viewControl.GetDesignerParameters();
            if (pPar == null)
                return;

            try
            {
                JObject json = JObject.Parse(parJson);
                if (json == null)
                    return;
                int iValue = 0;
                bool bValue = false;
                string strValue = "";
                float fValue = 0;
                if (json["language"] != null)
                {
                    // Values are converted with JToken explicit casts; a value of the wrong kind
                    // throws and ends processing.
                    iValue = (int)json["language"];
                    SViewDesignerParameters.strLanguage = iValue;
                }
                if (json["drawDataBufferType"] != null)
                {
                    iValue = (int)json["drawDataBufferType"];
                    pPar.DrawBufferType = iValue;
                }
                if (json["GLES"] != null)
                {
                    // GLES is read as a string and then parsed, so both "3" and 3 are accepted.
                    strValue = (string)json["GLES"];
                    SViewParameters.OpenGlesVersion = int.Parse(strValue);
                    pPar.OpenGlesVersion = int.Parse(strValue);
                }
                if (json["exampleFile"] != null)
                {
                    bValue = (bool)json["exampleFile"];
                    pPar.bExampleFile = bValue;
                }
                if (json["isPreview"] != null)
                {
                    bValue = (bool)json["isPreview"];
                    pPar.IsPreview = bValue;
                }
                if (json["defaultlayout"] != null)
                {
                    bValue = (bool)json["defaultlayout"];
                    SViewDesignerParameters.Defaultlayout = bValue;
                }
                if (json["coordinate"] != null)
                {
                    bValue = (bool)json["coordinate"];
                    pPar.Coordinate = bValue;
                }
                if (json["browseframe"] != null)
                {
                    bValue = (bool)json["browseframe"];
                    pPar.Browseframe = bValue;
                }
                if (json["showBoundingBox"] != null)
                {
                    bValue = (bool)json["showBoundingBox"];
                    pPar.ShowBoundingBox = bValue;
                }
                if (json["renderMode"] != null)
                {
                    iValue = (int)json["renderMode"];
                    pPar.RenderMode = iValue;
                }
                if (json["antialiasing"] != null)
                {
                    iValue = (int)json["antialiasing"];
                    pPar.Antialiasing = iValue;
                }
                if (json["playSpeed"] != null)
                {
                    fValue = (float)json["playSpeed"];
                    pPar.PlaySpeed = fValue;
                }
                if (json["isPlayScene"] != null)
                {
                    bValue = (bool)json["isPlayScene"];
                    pPar.IsPlayScene = bValue;
                }
                if (json["isPlayShowHide"] != null)
                {
                    bValue = (bool)json["isPlayShowHide"];
                    pPar.IsPlayShowHide = bValue;
                }
                if (json["isPlayColor"] != null)
                {
                    bValue = (bool)json["isPlayColor"];
                    pPar.IsPlayColor = bValue;
                }
                if (json["isPlayPic"] != null)
                {
                    bValue = (bool)json["isPlayPic"];
                    pPar.IsPlayPic = bValue;
                }
                if (json["isPlayClipPlane"] != null)
                {
                    bValue = (bool)json["isPlayClipPlane"];
                    pPar.IsPlayClipPlane = bValue;
                }
                if (json["isPlayPosRot"] != null)
                {
                    bValue = (bool)json["isPlayPosRot"];
                    pPar.IsPlayPosRot = bValue;
                }
                if (json["isClearClipPlane"] != null)
                {
                    bValue = (bool)json["isClearClipPlane"];
                    pPar.IsClearClipPlane = bValue;
                }
                if (json["autoKeyFrameLength"] != null)
                {
                    iValue = (int)json["autoKeyFrameLength"];
                    pPar.AutoKeyFrameLength = iValue;
                }
                if (json["isAutoSave"] != null)
                {
                    bValue = (bool)json["isAutoSave"];
                    pPar.IsAutoSave = bValue;
                }
                if (json["isShowTrochoid"] != null)
                {
                    bValue = (bool)json["isShowTrochoid"];
                    pPar.IsShowTrochoid = bValue;
                }
                if (json["username"] != null)
                {
                    strValue = (string)json["username"];
                    pPar.Username = strValue;
                }
                if (json["department"] != null)
                {
                    strValue = (string)json["department"];
                    pPar.Department = strValue;
                }
                if (json["role"] != null)
                {
                    strValue = (string)json["role"];
                    pPar.Role = strValue;
                }
                if (json["removeMode"] != null)//裁剪
                {
                    iValue = (int)json["removeMode"];
                    pPar.RemoveMode = iValue;
                }
                if (json["removeSize"] != null)//裁剪大小
                {
                    iValue = (int)json["removeSize"];
                    pPar.RemoveSize = iValue;
                }
                if (json["isMultiSelect"] != null)
                {
                    bValue = (bool)json["isMultiSelect"];
                    pPar.IsMultiSelect = bValue;
                }
                if (json["loadExternInfo"] != null)
                {
                    bValue = (bool)json["loadExternInfo"];
                    pPar.LoadExternInfo = bValue;
                }
                if (json["loadBoundaryLine"] != null)
                {
                    bValue = (bool)json["loadBoundaryLine"];
                    pPar.LoadBoundaryLine = bValue;
                }
                if (json["loadPMI"] != null)
                {
                    bValue = (bool)json["loadPMI"];
                    pPar.LoadPMI = bValue;
                }
                if (json["loadView"] != null)
                {
                    bValue = (bool)json["loadView"];
                    pPar.LoadView = bValue;
                }
                if (json["isAutoLoadChildAnimation"] != null)
                {
                    bValue = (bool)json["isAutoLoadChildAnimation"];
                    pPar.IsAutoLoadChildAnimation = bValue;
                }
                if (json["isSAAutoRecordInsState"] != null)
                {
                    bValue = (bool)json["isSAAutoRecordInsState"];
                    pPar.IsSAAutoRecordInsState = bValue;
                }
                if (json["useCullFace"] != null)
                {
                    iValue = (int)json["useCullFace"];
                    pPar.UseCullFace = iValue;
                }
                if (json["backgroundTopColor"] != null)
                {
                    strValue = (string)json["backgroundTopColor"];
                    System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(strValue);
                    Color mcolor = new Color();
                    mcolor.m_r = color.R / 255.0f;
                    mcolor.m_g = color.G / 255.0f;
                    mcolor.m_b = color.B / 255.0f;
                    mcolor.m_a = color.A / 255.0f;
                    pPar.BackgroudTopColor = mcolor;
                }
                if (json["backgroundBottomColor"] != null)
                {
                    strValue = (string)json["backgroundBottomColor"];
                    System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(strValue);
                    Color mcolor = new Color();
                    mcolor.m_r = color.R / 255.0f;
                    mcolor.m_g = color.G / 255.0f;
                    mcolor.m_b = color.B / 255.0f;
                    mcolor.m_a = color.A / 255.0f;
                    pPar.BackgroudBottomColor = mcolor;
                }
                if (json["useBackImage"] != null)
                {
                    bValue = (bool)json["useBackImage"];
                    pPar.UseBackImage = bValue;
                }
                if (json["backgroundImage"] != null)
                {
                    strValue = (string)json["backgroundImage"];
                    pPar.BackgroundImage = strValue;
                }
                if (json["useSkybox"] != null)
                {
                    bValue = (bool)json["useSkybox"];
                    pPar.UseSkybox = bValue;
                }
                if (json["skyboxName"] != null)
                {
                    strValue = (string)json["skyboxName"];
                    pPar.SkyboxName = strValue;
                }
                if (json["fieldSize"] != null)
                {
                    fValue = (float)json["fieldSize"];
                    pPar.FieldSize = fValue;
                }
                if (json["defaultSpecularity"] != null)
                {
                    iValue = (int)json["defaultSpecularity"];
                    pPar.DefaultSpecularity = iValue;
                }
                if (json["selectionEffect"] != null)
                {
                    iValue = (int)json["selectionEffect"];
                    pPar.SelectionEffect = iValue;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Serialises the parameters readable through GetParameter, backgroundTransparent included,
        /// with flags as JSON booleans.
        /// </summary>
        public static string GetParameters()
        {
            if (_viewControl == null)
                return "";
            SViewDesignerParameters pPar = _viewControl.GetDesignerParameters();
            if (pPar == null)
                return "";

            JObject json = new JObject();
            json.Add("language", SViewDesignerParameters.strLanguage);
            json.Add("drawDataBufferType", pPar.DrawBufferType);
            json.Add("GLES", pPar.OpenGlesVersion);
            json.Add("exampleFile", pPar.bExampleFile);
            json.Add("isPreview", pPar.IsPreview);
            json.Add("defaultlayout", SViewDesignerParameters.Defaultlayout);
            json.Add("coordinate", pPar.Coordinate);
            json.Add("browseframe", pPar.Browseframe);
            json.Add("showBoundingBox", pPar.ShowBoundingBox);
            json.Add("renderMode", pPar.RenderMode);
            json.Add("antialiasing", pPar.Antialiasing);
            json.Add("playSpeed", pPar.PlaySpeed);
            json.Add("isPlayScene", pPar.IsPlayScene);
            json.Add("isPlayShowHide", pPar.IsPlayShowHide);
            json.Add("isPlayColor", pPar.IsPlayColor);
            json.Add("isPlayPic", pPar.IsPlayPic);
            json.Add("isPlayClipPlane", pPar.IsPlayClipPlane);
            json.Add("isPlayPosRot", pPar.IsPlayPosRot);
            json.Add("isClearClipPlane", pPar.IsClearClipPlane);
            json.Add("autoKeyFrameLength", pPar.AutoKeyFrameLength);
            json.Add("isAutoSave", pPar.IsAutoSave);
            json.Add("isShowTrochoid", pPar.IsShowTrochoid);
            json.Add("username", pPar.Username);
            json.Add("department", pPar.Department);
            json.Add("role", pPar.Role);
            json.Add("removeMode", pPar.RemoveMode);
            json.Add("removeSize", pPar.RemoveSize);
            json.Add("isMultiSelect", pPar.IsMultiSelect);
            json.Add("loadExternInfo", pPar.LoadExternInfo);
            json.Add("loadBoundaryLine", pPar.LoadBoundaryLine);
            json.Add("loadPMI", pPar.LoadPMI);
            json.Add("loadView", pPar.LoadView);
            json.Add("isAutoLoadChildAnimation", pPar.IsAutoLoadChildAnimation);
            json.Add("isSAAutoRecordInsState", pPar.IsSAAutoRecordInsState);
            json.Add("useCullFace", pPar.UseCullFace);
            // Colours are written as the text produced by the Color type's own Tostring().
            json.Add("backgroundTopColor", pPar.BackgroudTopColor.Tostring());
            json.Add("backgroundBottomColor", pPar.BackgroudBottomColor.Tostring());
            json.Add("useBackImage", pPar.UseBackImage);
            json.Add("backgroundImage", pPar.BackgroundImage);
            json.Add("useSkybox", pPar.UseSkybox);
            json.Add("skyboxName", pPar.SkyboxName);
            json.Add("fieldSize", pPar.FieldSize);
            json.Add("defaultSpecularity", pPar.DefaultSpecularity);
            json.Add("selectionEffect", pPar.SelectionEffect);
            json.Add("backgroundTransparent", pPar.BackgroundTransparent);
            return json.ToString();
        }

        /// <summary>
        /// Returns one parameter as text; flags become "1" or "0", not "true" or "false". Unknown
        /// names give "".
        /// </summary>
        public static string GetParameter(string strParName)
        {
            if (_viewControl == null)
                return "";

            SViewDesignerParameters pPar = _viewControl.GetDesignerParameters();
            if (pPar == null)
                return "";
            string strValue = "";
            switch (strParName)
            {
                case "language":
                    strValue = SViewDesignerParameters.strLanguage.ToString();
                    break;
                case "drawDataBufferType":
                    strValue = pPar.DrawBufferType.ToString();
                    break;
                case "GLES":
                    strValue = pPar.OpenGlesVersion.ToString();
                    break;
                case "exampleFile":
                    strValue = pPar.bExampleFile ? "1" : "0";
                    break;
                case "isPreview":
                    strValue = pPar.IsPreview ? "1" : "0";
                    break;
                case "defaultlayout":
                    strValue = SViewDesignerParameters.Defaultlayout ? "1" : "0";
                    break;
                case "coordinate":
                    strValue = pPar.Coordinate ? "1" : "0";
                    break;
                case "browseframe":
                    strValue = pPar.Browseframe ? "1" : "0";
                    break;
                case "showBoundingBox":
                    strValue = pPar.ShowBoundingBox ? "1" : "0";
                    break;
                case "renderMode":
                    strValue = pPar.RenderMode.ToString();
                    break;
                case "antialiasing":
                    strValue = pPar.Antialiasing.ToString();
                    break;
                case "isPlayScene":
                    strValue = pPar.IsPlayScene ? "1" : "0";
                    break;
                case "playSpeed":
                    strValue = pPar.PlaySpeed.ToString();
                    break;
                case "isPlayShowHide":
                    strValue = pPar.IsPlayShowHide ? "1" : "0";
                    break;
                case "isPlayColor":
                    strValue = pPar.IsPlayColor ? "1" : "0";
                    break;
                case "isPlayPic":
                    strValue = pPar.IsPlayPic ? "1" : "0";
                    break;
                case "isPlayClipPlane":
                    strValue = pPar.IsPlayClipPlane ? "1" : "0";
                    break;
                case "isPlayPosRot":
                    strValue = pPar.IsPlayPosRot ? "1" : "0";
                    break;
                case "isClearClipPlane":
                    strValue = pPar.IsClearClipPlane ? "1" : "0";
                    break;
                case "autoKeyFrameLength":
                    strValue = pPar.AutoKeyFrameLength.ToString();
                    break;
                case "isAutoSave":
                    strValue = pPar.IsAutoSave ? "1" : "0";
                    break;
                case "isShowTrochoid":
                    strValue = pPar.IsShowTrochoid ? "1" : "0";
                    break;
                case "username":
                    strValue = pPar.Username;
                    break;
                case "department":
                    strValue = pPar.Department;
                    break;
                case "role":
                    strValue = pPar.Role;
                    break;
                case "removeMode":
                    strValue = pPar.RemoveMode.ToString();
                    break;
                case "removeSize":
                    strValue = pPar.RemoveSize.ToString();
                    break;
                case "isMultiSelect":
                    strValue = pPar.IsMultiSelect ? "1" : "0";
                    break;
                case "loadExternInfo":
                    strValue = pPar.LoadExternInfo ? "1" : "0";
                    break;
                case "loadBoundaryLine":
                    strValue = pPar.LoadBoundaryLine ? "1" : "0";
                    break;
                case "loadPMI":
                    strValue = pPar.LoadPMI ? "1" : "0";
                    break;
                case "loadView":
                    strValue = pPar.LoadView ? "1" : "0";
                    break;
                case "isAutoLoadChildAnimation":
                    strValue = pPar.IsAutoLoadChildAnimation ? "1" : "0";
                    break;
                case "isSAAutoRecordInsState":
                    strValue = pPar.IsSAAutoRecordInsState ? "1" : "0";
                    break;
                case "useCullFace":
                    strValue = pPar.UseCullFace.ToString();
                    break;
                case "backgroundTopColor":
                    strValue = pPar.BackgroudTopColor.Tostring();
                    break;
                case "backgroundBottomColor":
                    strValue = pPar.BackgroudBottomColor.Tostring();
                    break;
                case "useBackImage":
                    strValue = pPar.UseBackImage ? "1" : "0";
                    break;
                case "backgroundImage":
                    strValue = pPar.BackgroundImage;
                    break;
                case "useSkybox":
                    strValue = pPar.UseSkybox ? "1" : "0";
                    break;
                case "skyboxName":
                    strValue = pPar.SkyboxName;
                    break;
                case "fieldSize":
                    strValue = pPar.FieldSize.ToString();
                    break;
                case "defaultSpecularity":
                    strValue = pPar.DefaultSpecularity.ToString();
                    break;
                case "selectionEffect":
                    strValue = pPar.SelectionEffect.ToString();
                    break;
                case "backgroundTransparent":
                    strValue = pPar.BackgroundTransparent ? "1" : "0";
                    break;
            }
            return strValue;
        }
        #endregion

        #region MsgBox

        /// <summary>
        /// 弹出消息窗口
        /// </summary>
        /// <param name="type">1消息窗口，2警告窗口，3错误窗口，4Yes/No尝试，5Yes/No/Cancel尝试</param>
        /// <param name="title">消息窗口的标题</param>
        /// <param name="msg">消息窗口的内容</param>
        /// <returns>点击按钮的编号，1.Yes或者Ok，0关闭，2选择No</returns>
        public static string ShowMsgBox(short type, string title, string msg)
        {
            // Shows a WPF MessageBox and maps the result to text: "1" for OK or Yes, "2" for No,
            // "3" for Cancel, "0" otherwise. Types 1 and 3 both show a plain box, and an unknown
            // type shows nothing and returns "0".
            string res = "";

            MessageBoxResult result = MessageBoxResult.None;
            if (type == 1)
            {
                result = MessageBox.Show(msg, title);
            }
            else if (type == 2)
            {
                result = MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (type == 3)
            {
                result = MessageBox.Show(msg, title);
            }
            else if (type == 4)
            {
                result = MessageBox.Show(msg, title, MessageBoxButton.YesNo, MessageBoxImage.Question);
            }
            else if (type == 5)
            {
                result = MessageBox.Show(msg, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            }

            if (result == MessageBoxResult.No)
                res = "2";
            else if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                res = "1";
            else if (result == MessageBoxResult.Cancel)
                res = "3";
            else
                res = "0";
            return res;
        }

        #endregion
        #region SVLX

        /// <summary>
        /// 获取SVLX文件中的文件流
        /// </summary>
        /// <param name="extName">文件后缀名</param>
        /// <returns>返回获取到的数据</returns>
        public static string SVLGetFile(string extName)
        {
            if (_viewControl == null)
                return "";
            // Each call builds a fresh SVLXWriter, so no writer state carries over between these
            // four methods.
            SVLXWriter writer = new SVLXWriter(_viewControl);
            return writer.GetFileData(extName);
        }
        /// <summary>
        /// Adds a file through a new writer; false when there is no control.
        /// </summary>
        public static bool SVLAddFile(string strFilePath)
        {
            if (_viewControl == null)
                return false;
            SVLXWriter writer = new SVLXWriter(_viewControl);
            return writer.AddFile(strFilePath);
        }
        /// <summary>
        /// Reports whether an entry with the given extension is found.
        /// </summary>
        public static bool SVLFindFile(string extName)
        {
            if (_viewControl == null)
                return false;
            SVLXWriter writer = new SVLXWriter(_viewControl);
            return writer.FindFile(extName);
        }
        /// <summary>
        /// Removes the entry for the given extension through a new writer.
        /// </summary>
        public static bool SVLRemoveFile(string strExtName)
        {
            if (_viewControl == null)
                return false;
            SVLXWriter writer = new SVLXWriter(_viewControl);
            return writer.RemoveFile(strExtName);
        }

        /// <summary>
        /// Parsed from and written to JSON by the walk-through methods; all three values are
        /// strings such as "2.5".
        /// </summary>
        public class WalkthroughState
        {
            [DataMember]
            public string WalkSpeed { get; set; }
            [DataMember]
            public string CameraFov { get; set; }
            [DataMember]
            public string UpDirection { get; set; }
        }

        /// <summary>
        /// Camera state exchanged with the host as JSON. Each member holds space-separated numbers:
        /// three for position and zoom, four for rotate.
        /// </summary>
        public class CameraState
        {
            [DataMember]
            public string position { get; set; }
            [DataMember]
            public string rotate { get; set; }
            [DataMember]
            public string zoom { get; set; }
        }
        #endregion
        #region BOM

        /// <summary>
        /// Designer identity exchanged by SetUserInfo and GetUserInfo, matching the Username,
        /// Department and Role designer parameters.
        /// </summary>
        public class UserInfo
        {
            [DataMember]
            public string username { get; set; }
            [DataMember]
            public string department { get; set; }
            [DataMember]
            public string role { get; set; }
        }
        #endregion
        #region 用户设置
        /// <summary>
        /// 设置设计者的信息
        /// </summary>
        /// <param name="strJson">设计者信息json</param>
        public static void SetUserInfo(string strJson)
        {
            if (_viewControl == null)
                return;

            // A null parse result is ignored; otherwise all three fields are copied as parsed,
            // nulls included.
            UserInfo selected = JSONHelper.ParseFromJson<UserInfo>(strJson);
            if (selected == null)
                return;

            var pPar = _viewControl.GetDesignerParameters();
            pPar.Username = selected.username;
            pPar.Department = selected.department;
            pPar.Role = selected.role;
        }
        #endregion
        public static string GetWalkThroughParameters()
        {
            if (_viewControl == null)
                return "";

            // Reading these values also saves the current up-direction and switches on
            // walk-through mode 0, so the call changes the view as well as reporting it.
            defaultModelDirection = _viewControl.GetParameters().DefaultModelDirection;
            //借个函数开启一下默认第一人称模式
            _viewControl.SetWalkThrough(0);
            float walkSpeed = _viewControl.GetWalkThroughManager().GetWalkThroughSpeed();
            float cameraFov = _viewControl.GetCameraFov();
            int upDirection = _viewControl.GetWalkThroughDirection();
            // Speed, field of view and up direction are returned as strings, matching what
            // SetWalkThroughParameters parses.
            return JSONHelper.GetJson<WalkthroughState>(new WalkthroughState()
            {
                WalkSpeed = string.Format("{0}", walkSpeed),
                CameraFov = string.Format("{0}", cameraFov),
                UpDirection = string.Format("{0}", upDirection)
            });
        }

        /// <summary>
        /// 获取设计者的信息
        /// </summary>
        /// <returns>设计者信息json</returns>
        public static string GetUserInfo()
        {
            string res = "";
            if (_viewControl == null)
                return res;

            // Returns "" without a control or parameters; otherwise the three identity fields as
            // JSON.
            var pPar = _viewControl.GetDesignerParameters();
            if (pPar == null)
                return res;
            return JSONHelper.GetJson<UserInfo>(new UserInfo()
            {
                username = pPar.Username,
                department = pPar.Department,
                role = pPar.Role
            });
        }

        /// <summary>
        /// 关掉漫游效果，恢复到之前的观察风格
        /// </summary>
        public static void CancelWalkThrough()
        {
            if (_viewControl == null)
                return;
            // Restores the up-direction saved by the last Set/GetWalkThroughParameters call,
            // leaves walk-through with mode 1 and sets projection type 0. Without an earlier save,
            // the stored value is 0.
            _viewControl.GetParameters().DefaultModelDirection = defaultModelDirection;
            _viewControl.SetWalkThrough(1);
            _viewControl.SetCameraProjectionType(0);
        }

        #endregion
        #region 动画操作
        /// <summary>
        /// 回放当前步骤
        /// </summary>
        /// <param name="bReverse">是否反向</param>
        public static void PlayCurStep(bool bReverse)
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            var pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;

            // Replays only the current process: its behaviour action is rewound and then
            // continued, in that order, so playback starts from its beginning.
            var pStep = pAniStepManager.GetCurrentCLIProcess();
            if (pStep != null)
            {
                var pBehaviorAction = pStep.GetBehaviorAction();
                if (pBehaviorAction != null)
                {
                    pBehaviorAction.Rewind();
                    pBehaviorAction.Continue();
                }
            }
        }

        /// <summary>
        /// 根据ID更新当前步骤
        /// </summary>
        /// <param name="stepID">当前步骤ID</param>
        public static void UpdateCurStep(string stepID)
        {
            if (_viewControl == null || _viewControl.SAManager == null)
                return;

            var pAniStepManager = _viewControl.SAManager.GetAnimationStepManager();
            if (pAniStepManager == null)
                return;

            // stepID has the form "managerID|processID", e.g. "3|7". The pipe sits in a character
            // class because a bare "|" in a regex means alternation. Fewer than two parts or a
            // negative ID does nothing; non-numeric text throws.
            string[] lstIDs = Regex.Split(stepID, "[|]", RegexOptions.IgnoreCase);
            if (lstIDs.Length < 2)
                return;

            int nProcessManagerID = int.Parse(lstIDs[0]);
            int nProcessID = int.Parse(lstIDs[1]);
            if (nProcessManagerID < 0 || nProcessID < 0)
                return;

            AnimationManager pAnimMgr = _viewControl.GetAnimationManager();
            if (pAnimMgr == null) return;

			// Any playing animation is stopped before the update, even when the manager or process
			// ID turns out to be unknown.
			pAniStepManager.StopAnimation();

            AnimationDesignerCLI.CCLIProcessManager pProcessManager = pAniStepManager.GetCLIProcessManagerByID(nProcessManagerID);
            if (pProcessManager == null)
                return;

            var pChildStep = pProcessManager.GetProcessByID(nProcessID);
            if (pChildStep != null)
                pAnimMgr.UpdateStepTargetList(pChildStep);
        }

        /// <summary>
        /// 删除步骤
        /// </summary>
        /// <param name="stepID">流程ID</param>
        public static void AnimationRemoveStep(string stepID)
        {
            // Requires the control and its animation manager, then lets the frame remove the step.
            if (_viewControl == null || _viewControl.SAManager == null)
                return;
            if (_sviewDesignerFrame != null)
                _sviewDesignerFrame.AnimationRemoveStep(stepID);
        }

        public static string CreateStep(string aniName, bool bRecCamState, bool bRecInsState, bool bRecOnlySelectedInsState)
        {
            // The name and three recording flags go to the frame, which returns the new step's
            // text; "" means no frame.
            string strRes = "";
            if (_sviewDesignerFrame == null)
                return strRes;
            return _sviewDesignerFrame.CreateStep(aniName, bRecCamState, bRecInsState, bRecOnlySelectedInsState);
        }
        #endregion
        #region 选择PMI
        /// <summary>
        /// 获取当前选中的PMI
        /// </summary>
        /// <returns>返回选中的PMI的json字符串</returns>
        public static string GetSelectPMI()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            // Collects selected measures as "id:value" pairs joined with ';', e.g.
            // "4:12.5mm;9:30". Other selected shapes are skipped.
            int nCount = 0;
            List<SShape> pShapeList = _viewControl.Selector.GetShapes();
            for (int i = 0; i < pShapeList.Count; ++i)
            {
                SMeasure measure = pShapeList[i] as SMeasure;
                if (measure != null)
                {
                    if (nCount != 0)
                        strRes += ";";
                    strRes += measure.GetID();
                    strRes += ":";
                    strRes += measure.GetMeasureValue();
                    nCount++;
                }
            }
            return strRes;
        }

        /// <summary>
        /// 选中PMI
        /// </summary>
        /// <param name="ids">PMI的ID串，多个id用;分割</param>
        /// <param name="bDeselectAll">是否清除已有选择</param>
        public static void SelectPMI(string ids, bool bDeselectAll)
        {
            if (_viewControl == null)
                return;
            // PMIs are matched by ID text in the control's PMI list, which is fetched again for
            // each ID; a null list ends the loop. Matches are added to the selection.
            if (bDeselectAll)
                _viewControl.Selector.Clear();
            string[] strIDLists = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDLists)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    List<SPMIData> pmiList = _viewControl.GetPMIsData();
                    if (pmiList == null)
                        break;

                    foreach (SPMIData pmiData in pmiList)
                    {
                        if (pmiData.GetID().ToString() == strId)
                        {
                            _viewControl.Selector.AddShape(pmiData);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取消指定的PMI
        /// </summary>
        /// <param name="ids">PMI的ID串，多个id用;分割</param>
        public static void DeselectPMI(string ids)
        {
            if (_viewControl == null)
                return;
            // Same matching as SelectPMI, removing each match from the selection.
            string[] strIDLists = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDLists)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    List<SPMIData> pmiList = _viewControl.GetPMIsData();
                    if (pmiList == null)
                        break;

                    foreach (SPMIData pmiData in pmiList)
                    {
                        if (pmiData.GetID().ToString() == strId)
                        {
                            _viewControl.Selector.RemoveShape(pmiData);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前选中PMI
        /// </summary>
        /// <returns>选中的PMI值之间用;分割</returns>
        public static string GetSelectedPMI()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            // Checks only the PMIs attached directly to the top model against the selection and
            // joins their IDs with ';'.
            SPMIData[] pmisArray = (SPMIData[])_viewControl.GetTopModel().GetPMIList().ToArray(typeof(SPMIData));
            foreach (SPMIData PmiTemp in pmisArray)
            {
                if (PmiTemp != null && SelectorIsContainShape(PmiTemp))
                {
                    strRes += PmiTemp.GetID();
                    strRes += ";";
                }
            }

            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }

        /// <summary>
        /// Membership is decided by equal GetID() values on a copy of the selector's list, not by
        /// reference.
        /// </summary>
        public static bool SelectorIsContainShape(SShape shape)
        {
            if (shape == null)
                return false;
            var list = _viewControl.Selector.GetShapes().ToArray();
            bool bFind = false;
            foreach (var pShape in list)
            {
                if (pShape.GetID() == shape.GetID())
                {
                    bFind = true;
                    break;
                }
            }

            return bFind;
        }
        #endregion
        #region 选择热点
        /// <summary>
        /// 选中热点
        /// </summary>
        /// <param name="hotspotIDs">热点ID，多个id用;分割</param>
        /// <param name="bDeselectAll">是否清除已有选择</param>
        public static void SelectHotspot(string hotspotIDs, bool bDeselectAll)
        {
            if (_viewControl == null)
                return;
            // Hotspots are selected through their image shape, and a hotspot already selected is
            // not added again.
            if (bDeselectAll)
                _viewControl.Selector.Clear();
            string[] lstIDs = Regex.Split(hotspotIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    List<SHotSpot> hotspotList = _viewControl.SHotSpotManager.GetAllHotSpotList();
                    if (hotspotList == null || hotspotList.Count == 0)
                        break;

                    foreach (SHotSpot hotspotTemp in hotspotList)
                    {
                        if (hotspotTemp.GetID().ToString() == strId && !_viewControl.Selector.ShapeContain(hotspotTemp.hotspotImage))
                        {
                            _viewControl.Selector.AddShape(hotspotTemp.hotspotImage);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 取消指定的热点
        /// </summary>
        /// <param name="hotspotIDs">热点的ID串，多个id用;分割</param>
        public static void DeselectHotspot(string hotspotIDs)
        {
            if (_viewControl == null)
                return;
            // Only hotspots whose image is currently selected are removed.
            string[] lstIDs = Regex.Split(hotspotIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    List<SHotSpot> hotspotList = _viewControl.SHotSpotManager.GetAllHotSpotList();
                    if (hotspotList == null || hotspotList.Count == 0)
                        break;
                    foreach (SHotSpot hotspotTemp in hotspotList)
                    {
                        if (hotspotTemp.GetID().ToString() == strId && _viewControl.Selector.ShapeContain(hotspotTemp.hotspotImage))
                        {
                            _viewControl.Selector.RemoveShape(hotspotTemp.hotspotImage);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前选中热点
        /// </summary>
        /// <returns>选中热点ID，多个id用;分割</returns>
        public static string GetSelectedHotspot()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            // Reports each hotspot whose image is selected, joined with ';'; a null list gives "".
            List<SHotSpot> hotspotList = _viewControl.SHotSpotManager.GetAllHotSpotList();
            if (hotspotList == null)
                return strRes;
            SHotSpot[] hotspotArr = hotspotList.ToArray();
            foreach (var hotspot in hotspotArr)
            {
                if (hotspot != null && _viewControl.Selector.ShapeContain(hotspot.hotspotImage))
                {
                    strRes += hotspot.GetID();
                    strRes += ";";
                }
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }
        #endregion
        #region 选择几何数据
        /// <summary>
        /// 选中几何数据
        /// </summary>
        /// <param name="geoIDs">几何数据的ID，多个id用;分割</param>
        /// <param name="bDeselectAll">是否清除已有选择</param>
        public static void SelectGeometryData(string geoIDs, bool bDeselectAll)
        {
            if (_viewControl == null)
                return;
            // A geometry shape is added only if it is not yet selected, so repeated IDs do not
            // create duplicate entries.
            if (bDeselectAll)
                _viewControl.Selector.Clear();

            string[] lstIDs = Regex.Split(geoIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    SShape pShape = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(strId));
                    if (pShape != null && !_viewControl.Selector.ShapeContain(pShape))
                        _viewControl.Selector.AddShape(pShape);
                }
            }
        }

        /// <summary>
        /// 撤选几何数据
        /// </summary>
        /// <param name="geoIDs">几何数据的ID，多个id用;分割</param>
        public static void DeselectGeometryData(string geoIDs)
        {
            if (_viewControl == null)
                return;
            // Each listed geometry shape is removed only when it is currently selected.
            string[] lstIDs = Regex.Split(geoIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    SShape pShape = (SShape)_viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(strId));
                    if (pShape != null && _viewControl.Selector.ShapeContain(pShape))
                        _viewControl.Selector.RemoveShape(pShape);
                }
            }
        }
        #endregion
        #region 选择测量
        /// <summary>
        /// 选中测量
        /// </summary>
        /// <param name="ids">多个id用;分割</param>
        /// <param name="bDeselectAll">是否清除已有选择</param>
        public static void SelectMeasure(string ids, bool bDeselectAll)
        {
            if (_viewControl == null)
                return;
            // Measures follow the same add-once rule as geometry shapes.
            if (bDeselectAll)
                _viewControl.Selector.Clear();
            string[] lstIDs = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    SMeasure pMeasure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(strId));
                    if (pMeasure != null && !_viewControl.Selector.ShapeContain(pMeasure))
                        _viewControl.Selector.AddShape(pMeasure);
                }
            }
        }
        /// <summary>
        /// 取消选中的测量
        /// </summary>
        /// <param name="ids">多个id用;分割</param>
        public static void DeselectMeasure(string ids)
        {
            if (_viewControl == null)
                return;
            // Only measures that are currently selected are removed.
            string[] lstIDs = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    SMeasure pMeasure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(strId));
                    if (pMeasure != null && _viewControl.Selector.ShapeContain(pMeasure))
                        _viewControl.Selector.RemoveShape(pMeasure);
                }
            }
        }

        /// <summary>
        /// 获取选中测量值
        /// </summary>
        /// <returns>多个测量值之间用;分割</returns>
        public static string GetSelectedMeasure()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            // Walks a copy of all measures and returns the create IDs of the selected ones, joined
            // with ';'. GetSelectPMI reports GetID() instead.
            SMeasure[] measures = _viewControl.GetMeasureManager().GetMeasures().ToArray();

            foreach (var measure in measures)
            {
                if (measure != null && _viewControl.Selector.ShapeContain(measure))
                {
                    strRes += measure.GetCreateID();
                    strRes += ";";
                }
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }
        #endregion
        #region PMI

        /// <summary>
        /// 显示隐藏指定PMI
        /// </summary>
        /// <param name="ids">PMIID之间用;分割</param>
        /// <param name="bShow">显示隐藏PMI</param>
        public static void SetPMIsVisibity(string ids, bool bShow)
        {
            if (_viewControl == null)
                return;
            // IDs are looked up in the measure manager, so this shows or hides measures; the view
            // refreshes once after the loop.
            string[] lstIDs = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in lstIDs)
            {
                if (!string.IsNullOrEmpty(strId))
                {
                    //显示隐藏指定PMI
                    SMeasure pMeasure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(strId));
                    if (pMeasure != null)
                        pMeasure.SetVisible(bShow);
                }
            }
            _viewControl.Refresh();
        }

        /// <summary>
        /// 显示隐藏所有PMI
        /// </summary>
        /// <param name="bShow">显示隐藏PMI</param>
        public static void ShowHideAllPMI(bool bShow)
        {
            if (_viewControl == null)
                return;
            // Every measure in the manager is shown or hidden, followed by a single refresh.
            List<SMeasure> pMeasureList = _viewControl.GetMeasureManager().GetMeasures();
            for (int i = 0; i < pMeasureList.Count; ++i)
            {
                SMeasure measure = pMeasureList[i];
                if (measure != null)
                {
                    measure.SetVisible(bShow);
                }
            }
            _viewControl.Refresh();
        }
        #endregion
        #region 用户标注
        /// <summary>
        /// 获取选择的用户标注
        /// </summary>
        /// <returns>用户标注串，两个之间用;分割</returns>
        public static string GetSelectUserNotes()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            // Returns "id:text" for each selected annotation, joined with ';', e.g. "3:Check
            // weld".
            int nCount = 0;
            List<SShape> pShapeList = _viewControl.Selector.GetShapes();
            for (int i = 0; i < pShapeList.Count; ++i)
            {
                SAnnotation note = pShapeList[i] as SAnnotation;
                if (note != null)
                {
                    if (nCount != 0)
                        strRes += ";";
                    strRes += note.GetID();
                    strRes += ":";
                    strRes += note.GetText();
                    nCount++;
                }
            }
            return strRes;
        }

        /// <summary>
        /// 选中指定的用户标注
        /// </summary>
        /// <param name="ids">标注ID之间用;分割</param>
        /// <param name="bDeselectAll">是否清除已有选中</param>
        public static void SelectUserNotes(string ids, bool bDeselectAll)
        {
            if (_viewControl == null)
                return;
            // With bDeselectAll the selection is cleared first; annotations already selected are
            // not added again.
            if (bDeselectAll)
                _viewControl.Selector.Clear();

            string[] lstIds = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string id in lstIds)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    SAnnotation pUserNode = (SAnnotation)_viewControl.AnnotationManager.GetAnnotation(ulong.Parse(id));
                    if (pUserNode != null && !_viewControl.Selector.ShapeContain(pUserNode))
                        _viewControl.Selector.AddShape(pUserNode);
                }
            }
        }

        /// <summary>
        /// 取消指定用户标注的选中
        /// </summary>
        /// <param name="ids">标注ID之间用;分割</param>
        public static void DeselectUserNotes(string ids)
        {
            if (_viewControl == null)
                return;
            // Only annotations that are currently selected are removed.
            string[] lstIds = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string id in lstIds)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    SAnnotation pUserNode = (SAnnotation)_viewControl.AnnotationManager.GetAnnotation(ulong.Parse(id));
                    if (pUserNode != null && _viewControl.Selector.ShapeContain(pUserNode))
                        _viewControl.Selector.RemoveShape(pUserNode);
                }
            }
        }

        /// <summary>
        /// 获取选中的用户标注
        /// </summary>
        /// <returns>选中的用户批注的值，用;分割</returns>
        public static string GetSelectedUserNotes()
        {
            string strRes = "";
            if (_viewControl == null)
                return strRes;
            // Returns the create IDs of selected annotations in the manager's order.
            SAnnotation[] annotations = _viewControl.AnnotationManager.Annotations.ToArray();
            foreach (var annotation in annotations)
            {
                if (annotation != null && _viewControl.Selector.ShapeContain(annotation))
                {
                    strRes += annotation.GetCreateID();
                    strRes += ";";
                }
            }
            if (strRes != "" && strRes.LastIndexOf(';') == strRes.Length - 1)
                strRes = strRes.Substring(0, strRes.Length - 1);
            return strRes;
        }


        /// <summary>
        /// 删除用户标注
        /// </summary>
        /// <param name="ids">标注ID，多个标注用;分割</param>
        /// <param name="bUndo">是否可撤销</param>
        public static bool DeleteNote(string ids, bool bUndo)
        {
            // Needs both the control and the frame; deletion and undo recording are done by the
            // frame.
            if (_viewControl == null || _sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.DeleteNote(ids, bUndo);
        }

        /// <summary>
        /// 删除测量
        /// </summary>
        /// <param name="ids">测量ID，多个测量用;分割</param>
        /// <returns>成功或者失败</returns>
        public static bool DeleteMeasure(string ids)
        {
            // ids is passed as the raw ';'-separated text.
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.DeleteMeasure(ids);
        }

        /// <summary>
        /// Forwards the new text, both colours and the undo flag to the frame; false without a
        /// frame.
        /// </summary>
        public static bool EditNote(int id, String text, Color frameColor, Color fillColor, bool bUndo)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.EditNote(id, text, frameColor, fillColor, bUndo);
        }
        #endregion
        #region 视图相关接口
        /// <summary>
        /// 按名称显示或隐藏零件，隐藏所有零件，只显示其中一个零件
        /// </summary>
        /// <param name="objName">零件名称，多个零件用;分割</param>
        /// <param name="bShow">显隐状态</param>
        public static void ShowByName(string objName, bool bShow)
        {
            if (_viewControl == null)
                return;

            // Names are compared without regard to case against every model from GetAllModels, and
            // every match changes, not only the first. Models whose name does not match keep their
            // current visibility.
            object[] nameArray = Regex.Split(objName, ";", RegexOptions.IgnoreCase);
            List<SModel> models = _viewControl.ModelManager.GetAllModels();
            foreach (string name in nameArray)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    for (int i = 0; i < models.Count; ++i)
                    {
                        if (name.ToLower() == models[i].GetName().ToLower())
                        {
                            models[i].SetVisible(bShow);
                        }
                    }
                }
            }

            // A single refresh follows all changes.
            _viewControl.Refresh();
        }

        /// <summary>
        /// 刷新视图
        /// </summary>
        public static void RefreshView()
        {
            // Does nothing before a control is set.
            if (_viewControl != null)
                _viewControl.Refresh();
        }
        #endregion
        #region 标注相关接口

        /// <summary>
        /// 获取PMI信息
        /// </summary>
        /// <param name="name">类型串，多个之间用;分割(NOTE，COMPONENT，COMPONENT_SN，NODE)</param>
        /// <returns>三元组串，三元组之间用;分割，机内码:pmi类型:pmi内容</returns>
        public static string GetPMIInfo(string name)
        {
            // "" collects everything: measures first, then base, component-name and order
            // annotations, each non-empty part joined with ';'. "PMI" returns only measures.
            // "COMPONENT", "COMPONENT_SN" and "NOTE" select one annotation type, and any other
            // text queries type -1. Entries look like "id:text".
            string strRes = "";
            if (name == "")
            {
                strRes += GetMeasureInfo();
                string annotationInfo = GetAnnotationInfo(SAnnotation.ANNOTATION_TYPE_BASE);
                if (annotationInfo != "")
                    strRes = strRes + ";" + annotationInfo;
                annotationInfo = GetAnnotationInfo(SAnnotation.ANNOTATION_TYPE_COMPONENTNAME);
                if (annotationInfo != "")
                    strRes = strRes + ";" + annotationInfo;
                annotationInfo = GetAnnotationInfo(SAnnotation.ANNOTATION_TYPE_ORDER);
                if (annotationInfo != "")
                    strRes = strRes + ";" + annotationInfo;
            }
            else
            {
                if (name == "PMI")
                {
                    strRes += GetMeasureInfo();
                }
                else
                {
                    int annoType = -1;
                    if (name == "COMPONENT")
                        annoType = SAnnotation.ANNOTATION_TYPE_COMPONENTNAME;
                    else if (name == "COMPONENT_SN")
                        annoType = SAnnotation.ANNOTATION_TYPE_ORDER;
                    else if (name == "NOTE")
                        annoType = SAnnotation.ANNOTATION_TYPE_BASE;
                    if (strRes != "")
                        strRes += ";";
                    strRes += GetAnnotationInfo(annoType);
                }
            }
            return strRes;
        }

        /// <summary>
        /// 获取测量信息
        /// </summary>
        /// <returns>测量信息，条目之间用，分割，机内码:pmi类型:pmi内容</returns>
        public static string GetMeasureInfo()
        {
            string strRes = "";
            // Measures are listed as "id:value" in the manager's order; the control must already
            // be set.
            List<SMeasure> pMeasureList = _viewControl.GetMeasureManager().GetMeasures();
            for (int i = 0; i < pMeasureList.Count; ++i)
            {
                if (i != 0)
                    strRes += ";";
                strRes += pMeasureList[i].GetID();
                strRes += ":";
                strRes += pMeasureList[i].GetMeasureValue();
            }
            return strRes;
        }

        /// <summary>
        /// 获取标注信息
        /// </summary>
        /// <returns>标注信息，条目之间用，分割，机内码:pmi类型:pmi内容</returns>
        public static string GetAnnotationInfo(int nType)
        {
            string strRes = "";

            List<SAnnotation> pAnnotationList = new List<SAnnotation>();
            // The manager fills the list by reference with annotations of type nType, which are
            // then written as "id:text".
            _viewControl.AnnotationManager.GetAnnotationByType(nType, ref pAnnotationList);
            for (int i = 0; i < pAnnotationList.Count; ++i)
            {
                if (i != 0)
                    strRes += ";";
                strRes += pAnnotationList[i].GetID();
                strRes += ":";
                strRes += pAnnotationList[i].GetText();
            }
            return strRes;
        }
        #endregion


        /// <summary>
        /// 获取pmi是否可见的状态
        /// </summary>
        /// <param name="pmiID">一个或多个pmi id，多个时用;分割</param>
        /// <returns>pmiid,true;pmiid,false</returns>
        public static string GetPMIStateById(string pmiID)
        {
            // Reports "id,true" or "id,false" for each ID, joined with ';', e.g.
            // "12,true;40,false". Measures are tried first, then annotations with the same ID; IDs
            // found in neither are left out, and empty entries are skipped.
            string strRes = "";
            if (_viewControl == null)
                return strRes;

            string[] ids = Regex.Split(pmiID, ";", RegexOptions.IgnoreCase);
            string visible = "false";
            for (int i = 0; i < ids.Length; i++)
            {
                visible = "false";
                if (string.IsNullOrEmpty(ids[i]))
                    continue;

                // ulong.Parse throws on a non-numeric ID and ends the method.
                SMeasure pMeasure = _viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(ids[i]));
                if (pMeasure != null)
                {
                    if (pMeasure.Visible())
                    {
                        visible = "true";
                    }
                    if (strRes != "")
                        strRes += ";";
                    strRes = strRes + ids[i] + "," + visible;
                }
                else
                {
                    var pNote = _viewControl.AnnotationManager.GetAnnotation(ulong.Parse(ids[i]));
                    if (pNote != null)
                    {
                        if (pNote.Visible())
                        {
                            visible = "true";
                        }

                        if (strRes != "")
                            strRes += ";";
                        strRes = strRes + ids[i] + "," + visible;
                    }
                }
            }

            return strRes;
        }


        #region BOM
        /// <summary>
        /// 导出bom json
        /// </summary>
        /// <returns>返回BOM的json文件</returns>
        public static string ExportBOM()
        {
            if (_viewControl == null)
                return "";
            SModel top = _viewControl.GetTopModel();
            if (top == null)
                return "";
            // Output shape: {"bom":{topPath:{...}}}, where topPath has the "M3D|MAIN|" root
            // removed.
            JObject jsonObject = new JObject();
            JObject bomObj = ModelToJson(top);
            JObject nodeObject = new JObject();
            //去除M3D|MAIN|
            string topPath = top.GetPath();
            topPath = topPath.Replace("M3D|MAIN|", "");
            nodeObject.Add(topPath, bomObj);
            jsonObject.Add("bom", nodeObject);
            return jsonObject.ToString();
        }

        /// <summary>
        /// Builds one model's node recursively: "parentID" (root-relative parent path, "" for the
        /// top), "name", "PropertyList" from the model's own properties, then one key per child
        /// named by the child's root-relative path.
        /// </summary>
        private static JObject ModelToJson(SModel model)
        {
            if (model == null)
                return null;

            JObject result = new JObject();
            string parentID = "";
            if (model.GetParent() != null)
            {
                parentID = model.GetParent().GetPath();
                //去除M3D | MAIN |
                parentID = parentID.Replace("M3D|MAIN|", "");
            }


            result.Add("parentID", parentID);
            result.Add("name", model.GetName());
            JObject propertyListObject = new JObject();
            SProperties properties = model.GetProperties();
            if (properties != null)
            {
                Dictionary<string, string> attributes = properties.GetAllProperties();
                if (attributes != null && attributes.Count > 0)
                {
                    foreach (KeyValuePair<string, string> property in attributes)
                    {
                        propertyListObject.Add(property.Key, property.Value);
                    }
                }
            }
            result.Add("PropertyList", propertyListObject);

            if (model.GetChildren() != null && model.GetChildren().ToArray().Length != 0)
            {
                // Children are copied into a typed SModel array; a child of another type would
                // make ToArray throw.
                SModel[] children = (SModel[])(model.GetChildren().ToArray(typeof(SModel)));
                for (int i = 0; i < children.Length; ++i)
                {
                    JObject childObject = ModelToJson(children[i]);
                    if (childObject != null)
                    {
                        string childpath = children[i].GetPath();
                        //去除M3D | MAIN |
                        childpath = childpath.Replace("M3D|MAIN|", "");
                        result.Add(childpath, childObject);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a model subtree as XML. The top model becomes a "PBom" element with ParentID "0",
        /// and every other model an "Item". Each element gets ID, ParentID, Name and PlaceID
        /// attributes, a PropertyList child, then its children's elements in order.
        /// </summary>
        public static void MakeChildElement(System.Xml.XmlDocument doc, System.Xml.XmlElement parentEle, SModel model)
        {
            if (model == null)
                return;
            string id = model.GetPath();
            //去除M3D | MAIN |
            id = id.Replace("M3D|MAIN|", "");
            string parentID = "0";
            SModel parentModel = model.GetParent();
            // An "Item" element is always created and is replaced by "PBom" when the model has no
            // parent.
            System.Xml.XmlElement modelElement = doc.CreateElement("Item");
            if (parentModel != null)
            {
                parentID = parentModel.GetPath();
                //去除M3D | MAIN |
                parentID = parentID.Replace("M3D|MAIN|", "");
            }
            else
            {
                modelElement = doc.CreateElement("PBom");
            }
            string name = model.GetName();
            // PlaceID is the model's SVL id as text.
            string placeID = model.GetSVLId().ToString();
            System.Xml.XmlAttribute attr = doc.CreateAttribute("ID");
            attr.Value = id; modelElement.Attributes.Append(attr);
            attr = doc.CreateAttribute("ParentID"); attr.Value = parentID;
            modelElement.Attributes.Append(attr);
            attr = doc.CreateAttribute("Name"); attr.Value = name; modelElement.Attributes.Append(attr);
            attr = doc.CreateAttribute("PlaceID"); attr.Value = placeID; modelElement.Attributes.Append(attr);
            MakePropertyElement(doc, modelElement, model);
            if (model.GetChildren() != null && model.GetChildren().ToArray().Length != 0)
            {
                SModel[] children = (SModel[])(model.GetChildren().ToArray(typeof(SModel)));
                for (int i = 0; i < children.Length; ++i)
                {
                    MakeChildElement(doc, modelElement, children[i]);
                }
            }
            // The element is attached only after its whole subtree is built. With no parent
            // element it becomes the document root, which an XmlDocument accepts only once.
            if (parentEle == null)
                doc.AppendChild(modelElement);
            else
                parentEle.AppendChild(modelElement);
        }

        /// <summary>
        /// Adds a "PropertyList" element with one "Property" child per name/value pair, e.g.
        /// &lt;Property Name="Mass" Value="2kg"/&gt;. The list is added even when it is empty.
        /// </summary>
        public static void MakePropertyElement(System.Xml.XmlDocument doc, System.Xml.XmlElement parentEle, SModel model)
        {
            System.Xml.XmlElement propertyListElement = doc.CreateElement("PropertyList");
            SProperties properties = model.GetProperties();
            if (properties != null)
            {
                Dictionary<string, string> attributes = properties.GetAllProperties();
                if (attributes != null && attributes.Count > 0)
                {
                    foreach (KeyValuePair<string, string> property in attributes)
                    {
                        System.Xml.XmlElement propertyElement = doc.CreateElement("Property");
                        System.Xml.XmlAttribute nameAttribute = doc.CreateAttribute("Name"); nameAttribute.Value = property.Key;
                        propertyElement.Attributes.Append(nameAttribute);
                        System.Xml.XmlAttribute valueAttribute = doc.CreateAttribute("Value"); valueAttribute.Value = property.Value;
                        propertyElement.Attributes.Append(valueAttribute);
                        propertyListElement.AppendChild(propertyElement);
                    }
                }
            }
            parentEle.AppendChild(propertyListElement);
        }

        #endregion


        #region 标注画线
        /// <summary>
        /// Creation from the action object is delegated to the frame; this and the following
        /// creators return false without a frame.
        /// </summary>
        public static bool CreateNote(SActionAnnotation jsonActionAnnotation, bool bUndo)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.CreateNote(jsonActionAnnotation, bUndo);
        }
        public static bool CreateHotspot(SActionHotspot jsonActionHotspot)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // Hotspot creation follows the same delegation as CreateNote.
            return _sviewDesignerFrame.CreateHotspot(jsonActionHotspot);
        }

        public static bool CreatePoint(SActionPoint jsonActionPoint)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.CreatePoint(jsonActionPoint);
        }

        public static bool CreateLine(SActionLine jsonActionLine)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.CreateLine(jsonActionLine);
        }
        public static bool CreatePolyline(SActionPolyline jsonActionPolyline)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.CreatePolyline(jsonActionPolyline);
        }
        public static bool CreateCurve(SActionCurve curve)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.CreateCurve(curve);
        }
        #endregion

        #region 保存功能
        /// <summary>
        /// 保存模型视图 
        /// </summary>
        /// <param name="strFileName">视图文件名</param>
        /// <returns>保存是否成功</returns>
        public static bool SaveModelView(string strFileName)
        {
            // Splits off the folder of the loaded scene file, so "C:\m\part.svl" gives "C:\m". The
            // control must already be set.
            string filePath = _viewControl.ReadFilePath;
            int idx = filePath.LastIndexOf('\\');
            if (idx == -1)
                idx = filePath.LastIndexOf('/');

            filePath = filePath.Substring(0, idx);
            string fileFolder = "";
            string fileName = "";
            // Decides whether strFileName names a file: it does when its last '.' comes after its
            // last slash or backslash. "D:\out\scene.svlx" counts as a file; "D:\out\" and
            // "D:\out.d\sub" do not.
            idx = strFileName.LastIndexOf('.') > Math.Max(strFileName.LastIndexOf('\\'), strFileName.LastIndexOf('/')) ? 0 : -1;
            if (idx != -1)
            {
                // File case: the folder and the base name are split out, so "D:\out\scene.svlx"
                // gives "D:\out" and "scene". A name without any slash returns false.
                idx = strFileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = strFileName.LastIndexOf('/');

                if (idx == -1)
                    return false;
                fileFolder = strFileName.Substring(0, idx);
                fileName = strFileName.Substring(idx + 1);
                fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }
            else
            {
                // Folder case: a trailing slash is dropped and the base name is taken from the
                // loaded scene file, so "D:\out\" with scene "C:\m\part.svl" gives "D:\out" and
                // "part".
                if (strFileName[strFileName.Length - 1] == '\\' || strFileName[strFileName.Length - 1] == '/')
                    fileFolder = strFileName.Substring(0, strFileName.Length - 1);
                else
                    fileFolder = strFileName;
                fileName = _viewControl.ReadFilePath;
                idx = fileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = fileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileName = fileName.Substring(idx + 1);
                if (fileName.LastIndexOf('.') != -1)
                    fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }

            // The target is always "<folder>\<name>.svlx", and the whole scene is saved there.
            fileFolder = fileFolder + "\\" + fileName + ".svlx";

            // SaveFile with "" saves the whole scene, not only the model views.
            return SaveFile("", fileFolder);
        }

        /// <summary>
        /// 保存热点
        /// </summary>
        /// <param name="strFileName">热点文件名</param>
        /// <returns>保存是否成功</returns>
        public static bool SaveHotspot(string strFileName)
        {
            if (_viewControl == null)
                return false;
            // Folder and name are derived with the same rules as in SaveModelView.
            string filePath = _viewControl.ReadFilePath;
            int idx = filePath.LastIndexOf('\\');
            if (idx == -1)
                idx = filePath.LastIndexOf('/');

            filePath = filePath.Substring(0, idx);
            string fileFolder = "";
            string fileName = "";
            idx = strFileName.LastIndexOf('.') > Math.Max(strFileName.LastIndexOf('\\'), strFileName.LastIndexOf('/')) ? 0 : -1;
            if (idx != -1)
            {
                idx = strFileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = strFileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileFolder = strFileName.Substring(0, idx);
                fileName = strFileName.Substring(idx + 1);
                fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }
            else
            {
                if (strFileName[strFileName.Length - 1] == '\\' || strFileName[strFileName.Length - 1] == '/')
                    fileFolder = strFileName.Substring(0, strFileName.Length - 1);
                else
                    fileFolder = strFileName;
                fileName = _viewControl.ReadFilePath;
                idx = fileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = fileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileName = fileName.Substring(idx + 1);
                if (fileName.LastIndexOf('.') != -1)
                    fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }

            // When the target folder is the loaded file's folder, only hotspot data is written to
            // "<folder>\<name>.svlx" by SHotspotWriter, and a nonzero writer result means failure.
            // Any other folder gets a full scene save. The comparison is an exact string match, so
            // "C:\m" and "c:\m" count as different.
            if (filePath == fileFolder)
            {
                //写了一个hotspot的svlx格式的保存数据方式
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                if (new SHotspotWriter(_viewControl.SHotSpotManager, fileFolder, _viewControl.ReadFilePath).WriteHotspotFile() != 0)
                    return false;
            }
            else
            {
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                return SaveFile("", fileFolder);
            }
            return true;
        }

        /// <summary>
        /// 保存标注
        /// </summary>
        /// <param name="strFileName">标注文件名</param>
        /// <returns>保存是否成功</returns>
        public static bool SaveNote(string strFileName)
        {
            if (_viewControl == null)
                return false;
            // Folder and name follow the same rules as SaveModelView.
            string filePath = _viewControl.ReadFilePath;
            int idx = filePath.LastIndexOf('\\');
            if (idx == -1)
                idx = filePath.LastIndexOf('/');

            filePath = filePath.Substring(0, idx);
            string fileFolder = "";
            string fileName = "";
            idx = strFileName.LastIndexOf('.') > Math.Max(strFileName.LastIndexOf('\\'), strFileName.LastIndexOf('/')) ? 0 : -1;
            if (idx != -1)
            {
                idx = strFileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = strFileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileFolder = strFileName.Substring(0, idx);
                fileName = strFileName.Substring(idx + 1);
                fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }
            else
            {
                if (strFileName[strFileName.Length - 1] == '\\' || strFileName[strFileName.Length - 1] == '/')
                    fileFolder = strFileName.Substring(0, strFileName.Length - 1);
                else
                    fileFolder = strFileName;
                fileName = _viewControl.ReadFilePath;
                idx = fileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = fileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileName = fileName.Substring(idx + 1);
                if (fileName.LastIndexOf('.') != -1)
                    fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }

            // Same rule as SaveHotspot, with SAnnotationWriter writing only the notes into the
            // loaded file's folder.
            if (filePath == fileFolder)
            {
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                if (new SAnnotationWriter(_viewControl.AnnotationManager, fileFolder).WriteAnnotationFile() != 0)
                    return false;

            }
            else
            {
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                return SaveFile("", fileFolder);
            }
            return true;
        }

        /// <summary>
        /// 保存测量
        /// </summary>
        /// <param name="strFileName">测量文件名</param>
        /// <returns>保存是否成功</returns>
        public static bool SaveMeasure(string strFileName)
        {
            if (_viewControl == null)
                return false;
            // Folder and name follow the same rules as SaveModelView.
            string filePath = _viewControl.ReadFilePath;
            int idx = filePath.LastIndexOf('\\');
            if (idx == -1)
                idx = filePath.LastIndexOf('/');

            filePath = filePath.Substring(0, idx);
            string fileFolder = "";
            string fileName = "";
            idx = strFileName.LastIndexOf('.') > Math.Max(strFileName.LastIndexOf('\\'), strFileName.LastIndexOf('/')) ? 0 : -1;
            if (idx != -1)
            {
                idx = strFileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = strFileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileFolder = strFileName.Substring(0, idx);
                fileName = strFileName.Substring(idx + 1);
                fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }
            else
            {
                if (strFileName[strFileName.Length - 1] == '\\' || strFileName[strFileName.Length - 1] == '/')
                    fileFolder = strFileName.Substring(0, strFileName.Length - 1);
                else
                    fileFolder = strFileName;
                fileName = _viewControl.ReadFilePath;
                idx = fileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = fileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileName = fileName.Substring(idx + 1);
                if (fileName.LastIndexOf('.') != -1)
                    fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }

            if (filePath == fileFolder)
            {
                // Same folder rule: in the loaded file's folder only measures are written, and 0
                // is the writer's success code.
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                //写了一个measure的svlx格式的保存数据方式
                if (new MeasureWriter(_viewControl.GetMeasureManager(), fileFolder).WriteMeasureFile() != 0)
                    return false;

            }
            else
            {
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                return SaveFile("", fileFolder);
            }
            return true;
        }

        public static bool SaveLight(string strFileName)
        {
            if (_viewControl == null)
                return false;
            // Same folder and name rules as the other save methods.
            string filePath = _viewControl.ReadFilePath;
            int idx = filePath.LastIndexOf('\\');
            if (idx == -1)
                idx = filePath.LastIndexOf('/');

            filePath = filePath.Substring(0, idx);
            string fileFolder = "";
            string fileName = "";
            idx = strFileName.LastIndexOf('.') > Math.Max(strFileName.LastIndexOf('\\'), strFileName.LastIndexOf('/')) ? 0 : -1;
            if (idx != -1)
            {
                idx = strFileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = strFileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileFolder = strFileName.Substring(0, idx);
                fileName = strFileName.Substring(idx + 1);
                fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }
            else
            {
                if (strFileName[strFileName.Length - 1] == '\\' || strFileName[strFileName.Length - 1] == '/')
                    fileFolder = strFileName.Substring(0, strFileName.Length - 1);
                else
                    fileFolder = strFileName;
                fileName = _viewControl.ReadFilePath;
                idx = fileName.LastIndexOf('\\');
                if (idx == -1)
                    idx = fileName.LastIndexOf('/');
                if (idx == -1)
                    return false;
                fileName = fileName.Substring(idx + 1);
                if (fileName.LastIndexOf('.') != -1)
                    fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }

            if (filePath == fileFolder)
            {
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                // In the loaded file's folder only lights are written by SLightWriter; 0 means
                // success.
                if (new SLightWriter(_viewControl.LightManager, fileFolder).WriteLightFile() != 0)
                    return false;
            }
            else
            {
                fileFolder = fileFolder + "\\" + fileName + ".svlx";
                return SaveFile("", fileFolder);
            }
            return true;
        }
        #endregion
        #region 导入导出接口
        public static bool ExportFile(int type, string filePath)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // type and path are forwarded unchanged; the frame defines what type means.
            return _sviewDesignerFrame.ExportFile(type, filePath);
        }

        public static bool ImportFile(int type, string filePath)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // Import counterpart of ExportFile, with the same false-without-frame rule.
            return _sviewDesignerFrame.ImportFile(type, filePath);
        }
        #endregion

        public static bool MergePart(string modelPath, string name, bool bMergeBody, bool bMergeFace, bool bEliminateBorderLine)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // The path and flags reach the frame unchanged, without PathToLower.
            return _sviewDesignerFrame.MergePart(modelPath, name, bMergeBody, bMergeFace, bEliminateBorderLine);
        }

        public static bool DecomposePart(string modelPath)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // Also forwards the raw path, without PathToLower.
            return _sviewDesignerFrame.DecomposePart(modelPath);
        }

        public static bool CreateClipPlane(string name, Vector3 direction, Vector3 position, bool bShowClipPlane, bool bShowCutPlane)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // The vectors are passed as given; CreateClip below builds them from JSON.
            return _sviewDesignerFrame.CreateClipPlane(name, direction, position, bShowClipPlane, bShowCutPlane);
        }

        public static bool DeleteClipPlane(ArrayList clipIDList)
        {
            // A null ID list is rejected before reaching the frame.
            if (_sviewDesignerFrame == null || clipIDList == null)
                return false;
            return _sviewDesignerFrame.DeleteClipPlane(clipIDList);
        }

        public static bool RestoreModelColor(string modelPath)
        {
            bool res = false;
            // Restores each listed model's colour and returns true if at least one model was
            // found. The control must already be set.
            string[] lstPaths = Regex.Split(modelPath, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    string path = PathToLower(lstPaths[i]);
                    string strPath = "M3D|MAIN|" + path;
                    SModel model = _viewControl.GetModelByPath(strPath);
                    if (model != null)
                    {
                        model.RestoreColor();
                        res = true;
                    }
                }
            }
            return res;
        }


        public static bool SelectShape(float x, float y, short type)
        {
            if (_viewControl == null)
                return false;
            // Selection at screen coordinates uses the control's current PickGeoType; true is
            // returned whenever a control exists.
            _viewControl.SelectShape(x, y, type, _viewControl.PickGeoType);
            return true;
        }

        #region 窗体拖动
        public static bool Clip(string clipJson)
        {
            // Expects {"direction":int,"position":number} plus optional "showClipPlane",
            // "showCutPlane" and "reverseClip" booleans that default to false. Missing required
            // keys, bad JSON or bad values all give false.
            if (_viewControl == null)
                return false;
            try
            {
                JObject json = JObject.Parse(clipJson);
                if (json == null)
                    return false;
                if (json["direction"] == null)
                    return false;
                int direction = Convert.ToInt32(json["direction"]);
                if (json["position"] == null)
                    return false;
                float position = (float)Convert.ToDouble(json["position"]);
                bool bShowClipPlane = false;
                bool bShowCutPlane = false;
                bool bReverseClip = false;
                if (json["showClipPlane"] != null)
                    bShowClipPlane = (bool)json["showClipPlane"];
                if (json["showCutPlane"] != null)
                    bShowCutPlane = (bool)json["showCutPlane"];
                if (json["reverseClip"] != null)
                    bReverseClip = (bool)json["reverseClip"];
                _viewControl.SetClipPlane(direction, position, bShowClipPlane, bShowCutPlane, bReverseClip);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool MultiClip(string clipJson)
        {
            if (_viewControl == null)
                return false;
            try
            {
                JObject json = JObject.Parse(clipJson);
                if (json == null)
                    return false;
                // All six direction and position values are optional and default to 0. They are
                // read as integers, so fractional positions are not kept.
                int dx = 0;
                int dy = 0;
                int dz = 0;
                if (json["directionX"] != null)
                    dx = (int)json["directionX"];
                if (json["directionY"] != null)
                    dy = (int)json["directionY"];
                if (json["directionZ"] != null)
                    dz = (int)json["directionZ"];
                int px = 0;
                int py = 0;
                int pz = 0;
                if (json["positionX"] != null)
                    px = (int)json["positionX"];
                if (json["positionY"] != null)
                    py = (int)json["positionY"];
                if (json["positionZ"] != null)
                    pz = (int)json["positionZ"];
                bool bShowClipPlane = false;
                bool bShowCutPlane = false;
                bool bReverseClip = false;
                if (json["showClipPlane"] != null)
                    bShowClipPlane = (bool)json["showClipPlane"];
                if (json["showCutPlane"] != null)
                    bShowCutPlane = (bool)json["showCutPlane"];
                if (json["reverseClip"] != null)
                    bReverseClip = (bool)json["reverseClip"];
                // The three flags default to false when their keys are absent.
                _viewControl.SetMultiClipPlane(dx, dy, dz, px, py, pz, bShowClipPlane, bShowCutPlane, bReverseClip);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取模型世界坐标
        /// </summary>
        /// <param name="strModelPath">模型路径串</param>
        /// <returns>世界坐标，{"positionX":px,"positionY",py,"positionZ",pz}</returns>
        public static string GetModelWorldPosition(string strModelPath)
        {
            // Returns {"positionX":..,"positionY":..,"positionZ":..} for the first listed model
            // that exists and has a position; later entries are ignored. "" when none qualifies.
            string strRes = "";

            if (_viewControl == null)
                return strRes;

            string[] lstPaths = Regex.Split(strModelPath, ";", RegexOptions.IgnoreCase);
            for (int i = 0; i < lstPaths.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lstPaths[i]))
                {
                    string strPath = "M3D|MAIN|" + PathToLower(lstPaths[i]);
                    SModel pModel = _viewControl.GetModelByPath(strPath);
                    if (pModel != null)
                    {
                        Vector3 worldPosition = pModel.GetWorldPosition();
                        if (worldPosition != null)
                        {
                            JObject json = new JObject();
                            json.Add("positionX", worldPosition.m_x);
                            json.Add("positionY", worldPosition.m_y);
                            json.Add("positionZ", worldPosition.m_z);
                            strRes = json.ToString();
                            break;
                        }
                    }
                }
            }
            return strRes;
        }

        public static bool SetModelWorldPosition(string strModelPath, string posStr)
        {
            if (_viewControl == null)
                return false;
            // Only the first path is used. posStr is split on ',' and needs at least three
            // numbers, e.g. "1.5,2,-3"; extra values are ignored, and non-numeric ones throw.
            string[] lstPaths = Regex.Split(strModelPath, ";", RegexOptions.IgnoreCase);
            if (lstPaths == null || lstPaths.Length == 0)
                return false;
            string[] pos = Regex.Split(posStr, ",", RegexOptions.IgnoreCase);
            if (pos == null || pos.Length < 3)
                return false;

            string strPath = "M3D|MAIN|" + PathToLower(lstPaths[0]);
            SModel pModel = _viewControl.GetModelByPath(strPath);
            if (pModel == null)
                return false;

            Vector3 worldPosition = new Vector3();
            worldPosition.m_x = (float)Convert.ToDouble(pos[0]);
            worldPosition.m_y = (float)Convert.ToDouble(pos[1]);
            worldPosition.m_z = (float)Convert.ToDouble(pos[2]);
            pModel.SetWorldPosition(worldPosition);
            return true;
        }

        public static bool SetPlayScene(bool bPlayScene)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // These playback flags are set through the frame, which returns the result; false
            // without a frame.
            return _sviewDesignerFrame.SetPlayScene(bPlayScene);
        }

        public static bool SetPlayPosition(bool bPlayPosition)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.SetPlayPosition(bPlayPosition);
        }

        public static bool SetPlayVisibility(bool bPlayVisibility)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.SetPlayVisibility(bPlayVisibility);
        }

        public static bool SetPlayColor(bool bPlayColor)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.SetPlayColor(bPlayColor);
        }

        public static bool SetPlayImage(bool bPlayImage)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.SetPlayImage(bPlayImage);
        }

        public static bool SetPlayClip(bool bPlayClip)
        {
            if (_sviewDesignerFrame == null)
                return false;
            return _sviewDesignerFrame.SetPlayClip(bPlayClip);
        }

        public static bool SetDrawMode(int drawMode)
        {
            if (_sviewDesignerFrame == null)
                return false;
            // drawMode is forwarded unchanged.
            return _sviewDesignerFrame.SetDrawMode(drawMode);
        }

        public static bool SetMultiSelect(bool bMultiSelect)
        {
            // Each of these setters writes one parameter and returns true once the control and the
            // parameter object exist. Some write the designer parameters, others the general
            // parameters from GetParameters().
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            _viewControl.GetDesignerParameters().IsMultiSelect = bMultiSelect;
            return true;
        }

        public static bool SetShowFPS(bool bShowFPS)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            // The show-FPS flag is stored in Browseframe, the field SetParameter("browseframe",
            // ...) also sets.
            _viewControl.GetDesignerParameters().Browseframe = bShowFPS;
            return true;
        }

        public static bool SetMergeFace(bool bMergeFace)
        {
            if (_viewControl == null || _viewControl.GetParameters() == null)
                return false;
            // Merge-face is set through a method instead of a property assignment.
            _viewControl.GetParameters().SetMergeFace(bMergeFace);
            return true;
        }

        public static bool SetHighPerformanceMode(bool bHighPerformanceMode)
        {
            if (_viewControl == null || _viewControl.GetParameters() == null)
                return false;
            _viewControl.GetParameters().IsHighPerformanceView = bHighPerformanceMode;
            return true;
        }

        public static bool SetUseLOD(bool bUseLOD)
        {
            if (_viewControl == null || _viewControl.GetParameters() == null)
                return false;
            _viewControl.GetParameters().IsUseLod = bUseLOD;
            return true;
        }

        public static bool SetCullerStyle(int cullerStyle)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            // Culler style and size map to RemoveMode and RemoveSize, the same fields as
            // "removeMode" and "removeSize" in SetParameter.
            _viewControl.GetDesignerParameters().RemoveMode = cullerStyle;
            return true;
        }

        public static bool SetCullerSize(int cullerSize)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            _viewControl.GetDesignerParameters().RemoveSize = cullerSize;
            return true;
        }

        public static bool SetMeasureUnit(int measureUnit)
        {
            if (_viewControl == null || _viewControl.GetParameters() == null)
                return false;
            // measureUnit is stored in the general parameters unchanged.
            _viewControl.GetParameters().MeasureUnit = measureUnit;
            return true;
        }

        public static bool SetShowPMI(bool bShowPMI)
        {
            if (_viewControl == null || _viewControl.GetParameters() == null)
                return false;
            _viewControl.GetParameters().IsShowPmi = bShowPMI;
            return true;
        }

        public static bool SetGLESVersion(int GLESVersion)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            // Only the designer parameters change here, whereas SetParameter("GLES") also updates
            // the static SViewParameters value.
            _viewControl.GetDesignerParameters().OpenGlesVersion = GLESVersion;
            return true;
        }

        public static bool SetShowAxis(bool bShowAxis)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            _viewControl.GetDesignerParameters().Coordinate = bShowAxis;
            return true;
        }

        public static bool SetShowAxisSymbol(bool bShowAxisSymbol)
        {
            if (_viewControl == null || _viewControl.GetParameters() == null)
                return false;
            _viewControl.GetParameters().IsShowAxisText = bShowAxisSymbol;
            return true;
        }

        public static bool SetShowHotSpot(bool bShowHotspot)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            // The hotspot display flag is written to the general parameters.
            _viewControl.GetParameters().ShowHotSpot = bShowHotspot;
            return true;
        }

        public static bool SetHighlightStyle(int highlightStyle)
        {
            if (_viewControl == null || _viewControl.GetDesignerParameters() == null)
                return false;
            // The highlight style is stored as SelectionEffect.
            _viewControl.GetDesignerParameters().SelectionEffect = highlightStyle;
            return true;
        }

        public static bool RandomColor()
        {
            if (_sviewDesignerFrame == null)
                return false;
            // Random colouring is done by the frame.
            return _sviewDesignerFrame.RandomColor();
        }

        public static bool CreateClip(string clipJson)
        {
            // Expects an optional "Name", optional three-element "direction" and "position"
            // arrays, and optional "showClipPlane" and "showCutPlane" booleans. A missing vector
            // is passed on as null. A null clipJson throws at Equals before the try, and JSON
            // errors give false.
            if (_sviewDesignerFrame == null || clipJson.Equals(""))
                return false;
            try
            {
                string strName = "";
                JObject json = JObject.Parse(clipJson);
                if (json["Name"] != null)
                    strName = (string)json["Name"];
                Vector3 direction = null;
                Vector3 position = null;
                if (json["direction"] != null)
                {
                    // An array with fewer than three elements throws and ends in false.
                    JArray directionArray = (JArray)json["direction"];
                    direction = new Vector3();
                    direction.m_x = (float)directionArray[0];
                    direction.m_y = (float)directionArray[1];
                    direction.m_z = (float)directionArray[2];
                }
                if (json["position"] != null)
                {
                    JArray positionArray = (JArray)json["position"];
                    position = new Vector3();
                    position.m_x = (float)positionArray[0];
                    position.m_y = (float)positionArray[1];
                    position.m_z = (float)positionArray[2];
                }

                bool bShowClipPlane = false;
                bool bShowCutPlane = false;
                if (json["showClipPlane"] != null)
                    bShowClipPlane = (bool)json["showClipPlane"];
                if (json["showCutPlane"] != null)
                    bShowCutPlane = (bool)json["showCutPlane"];
                return _sviewDesignerFrame.CreateClipPlane(strName, direction, position, bShowClipPlane, bShowCutPlane);
            }
            catch (Exception)
            {

            }
            return false;
        }

        #endregion
    }
}
