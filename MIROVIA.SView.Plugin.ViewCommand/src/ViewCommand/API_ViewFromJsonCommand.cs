/*
 * Creates user views from a JSON document of the form {"views": [...]}. Each entry may carry a
 * name, an activation flag, camera properties, per-instance attributes keyed by path, and lists of
 * note and PMI IDs. Each view is built empty, filled, added and made current, then given a PNG
 * snapshot, its own undo step, and entries on the ViewPage and TeamworkPage panes. The IDs of the
 * created views are joined with semicolons into Result. A failure inside one entry rolls back that
 * entry's ID and view, while a failure at document level ends the run without notice.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 根据json创建视图
    /// </summary>
    public class API_ViewFromJsonCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl _viewControl = null;

        /// <summary>
        /// Must be set through ViewJson before execution. The empty default fails to parse, the
        /// catch absorbs the error, and no views are made.
        /// </summary>
        private string viewJson = "";
        /// <summary>
        /// Accumulates text of the form id;id;... while entries are processed, and the final
        /// semicolon is trimmed at the end.
        /// </summary>
        private string strRetId = "";
        #endregion

        #region Interface Parameter
        public string ViewJson
        {
            set { viewJson = value; }
        }

        public string Result
        {
            get { return strRetId; }
        }
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            _viewControl = GetManager().GetSView();

            ViewFromJson();
            Close();
        }

        private void ViewFromJson()
        {
            // Without a control or view manager, nothing is parsed and Result stays empty.
            if (_viewControl == null || _viewControl.ModelViewManager == null)
            {
                return;
            }
            try
            {
                JObject rootNode = JObject.Parse(viewJson);
                if (rootNode == null)
                {
                    return;
                }
                JArray viewList = (JArray)rootNode["views"];
                if (viewList == null)
                {
                    return;
                }
                // Each element is cast to JObject. A non-object element throws, and the outer
                // catch then ends the loop, keeps the views already made, and skips the trim
                // below.
                foreach (JObject viewObj in viewList)
                {
                    ViewFromJson(viewObj);
                }
                // Removes a single trailing semicolon, so "12;15;" becomes "12;15". The Length - 1
                // check ensures only a final separator is cut.
                if (strRetId != "" && strRetId.LastIndexOf(';') == strRetId.Length - 1)
                {
                    strRetId = strRetId.Substring(0, strRetId.Length - 1);
                }
            }
            catch (Exception)
            {

            }
        }
        private void ViewFromJson(JObject viewObj)
        {
            if (viewObj == null)
            {
                return;
            }
            // The length before this entry lets the catch cut strRetId back, dropping this entry's
            // "id;" if a later step throws.
            int retIdLength = strRetId.Length;
            SModelView newView = null;
            try
            {
                string viewName = "";
                if (viewObj["name"] != null)
                {
                    viewName = (string)viewObj["name"];
                }
                // Starts from an empty user view, and camera and data parts are switched on below
                // only when the JSON supplies them. A missing name gives an empty name.
                newView = _viewControl.ModelViewManager.CreateEmptyView(SModelViewType.UserView, viewName);
                if (newView == null)
                {
                    return;
                }
                // The ID is appended as soon as the view exists, before it is filled, which is why
                // the catch has to trim it again on failure.
                strRetId += newView.GetID();
                strRetId += ";";

                //是否激活
                if (viewObj["isActivated"] != null)
                {
                    bool isActivated = (bool)viewObj["isActivated"];
                    newView.SetIsInitView(isActivated);
                }
//视图摄像机
                JObject cameraObj = (JObject)viewObj["camera"];
                if (cameraObj != null)
                {
                    newView.SetUpCamera(true);
                    
                    // Walks the properties with First and Next, where Next is null after the last
                    // one. Each value is passed on as its ToString text, which for a nested object
                    // is its JSON. An empty camera object hands SetCamera an empty dictionary.
                    JProperty cameraProp = (JProperty)cameraObj.First;
                    Dictionary<string, string> cameraDic = new Dictionary<string, string>();
                    while (cameraProp != null)
                    {
                        string propName = cameraProp.Name;
                        string propValue = cameraProp.Value.ToString();
                        cameraDic.Add(propName, propValue);
                        cameraProp = (JProperty)cameraProp.Next;
                    }

                    newView.SetCamera(cameraDic);
                }
//实例属性列表
                JObject insObj = (JObject)viewObj["insAttributes"];
                // Each property of insAttributes describes one instance. Its name becomes the
                // "path" entry, and its value must be an object supplying optional plcPath,
                // visible, matix and color fields.
                if (insObj != null)
                {
                    JProperty insProp = (JProperty)insObj.First;
                    while (insProp != null)
                    {
                        Dictionary<string, string> attributeMap = new Dictionary<string, string>();
                        string propName = insProp.Name;
                        attributeMap.Add("path", propName);

                        JObject insAttribute = (JObject)insProp.Value;
                        // The JSON field plcPath is passed on under the key plcPathID.
                        if (insAttribute["plcPath"] != null)
                        {
                            string tempValue = insAttribute["plcPath"].ToString();
                            attributeMap.Add("plcPathID", tempValue);
                        }
                        if (insAttribute["visible"] != null)
                        {
                            string tempValue = insAttribute["visible"].ToString();
                            attributeMap.Add("visible", tempValue);
                        }
                        // The JSON key read here is matix, while the map key passed on is matrix.
                        if (insAttribute["matix"] != null)
                        {
                            string tempValue = insAttribute["matix"].ToString();
                            attributeMap.Add("matrix", tempValue);
                        }
                        if (insAttribute["color"] != null)
                        {
                            string tempValue = insAttribute["color"].ToString();
                            attributeMap.Add("color", tempValue);
                        }

                        // Each instance gets a fresh map, so only the fields present in its JSON
                        // reach AddInstanceAttribute.
                        newView.AddInstanceAttribute(attributeMap);

                        insProp = (JProperty)insProp.Next;
                    }
                    // Data-model use is switched on once, after all instances are added, and only
                    // when insAttributes is present.
                    newView.SetUpDataModel(true);
                }
//注释Id列表
                JArray noteList = (JArray)viewObj["notes"];
                if (noteList != null)
                {
                    foreach (var id in noteList)
                    {
                        JValue noteObj = (JValue)id;
                        // IDs are read through their text with Convert.ToInt32, so "5" and 5 both
                        // work. A value such as 5.5 or non-numeric text throws, which rolls back
                        // the whole entry.
                        newView.AddNoteId(Convert.ToInt32(noteObj.ToString()));
                    }
                }
//pmi id列表
                JArray pmiList = (JArray)viewObj["pmis"];
                if (pmiList != null)
                {

                    foreach (var id in pmiList)
                    {
                        JValue pmiObj = (JValue)id;
                        newView.AddPMIId(Convert.ToInt32(pmiObj.ToString()));
                    }
                }

                // The view is added and made current before the snapshot is taken, so the capture
                // happens after this switch.
                _viewControl.ModelViewManager.Add(newView);
                _viewControl.SetCurrentModelView(newView);

//保存截图
                string dir = _viewControl.ReadFilePath;
                string screenshotPath = _viewControl.GetSViewDesignerTempPath() + "\\ViewImages";
                if (!Directory.Exists(screenshotPath))
                {
                    Directory.CreateDirectory(screenshotPath);
                }
                string screenshotFile = screenshotPath + "\\" + "View_" + newView.GetID().ToString() + ".png";
                SaveScreenShot(screenshotFile);

                // Unlike API_SCreateViewCommand, each entry here is always recorded as its own
                // undo step, with no switch to turn this off.
                CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
                unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_CreateView") + "-" + newView.GetName());
                unDoRecorder.CreateModelView(newView, _viewControl.GetTopModel());
                unDoRecorder.EndRecord(true);

                EditObjectToPane("ViewPage", "", "", newView, (int)SPaneEditType.ADD, true);
                EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_CustomView"), "", newView, (int)SPaneEditType.ADD, true);
            }
            catch (Exception)
            {
                // Trims this entry's ID off Result and removes the partly built view from the
                // manager.
                strRetId = strRetId.Substring(0, retIdLength);
                _viewControl.ModelViewManager.RemoveView(newView);
            }
        }

        /// <summary>
        /// Renders the control at 96 DPI into a Pbgra32 bitmap of its truncated Width by Height and
        /// writes it as PNG, replacing any earlier file. Returns whether the file exists
        /// afterwards, or false without rendering when no control is set.
        /// </summary>
        private bool SaveScreenShot(string filePath)
        {
            if (_viewControl == null)
            {
                return false;
            }
//生成截图
            int pixelWidth = (int)_viewControl.Width;
            int pixelHeight = (int)_viewControl.Height;

            RenderTargetBitmap rtb = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(_viewControl);

//保存图片
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            using (Stream stream = File.Create(filePath))
            {
                encoder.Save(stream);
            }

//判断文件是否存在
            if (File.Exists(filePath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
