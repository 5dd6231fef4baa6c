/*
 * Reads a view file into memory, parses it as JSON and rebuilds model views in the view manager.
 * Nothing is read unless the path ends in "view", and without that stream nothing is decoded.
 * Inside the JSON, "model_views" is read first: it collects the view ids listed for the top
 * model's prototype id into modelViewDictionary. Only "views" entries whose ids were collected are
 * then built and added, all under a single undo record. The "view_pmis", "view_notes",
 * "view_signs" and "view_sections" lists come last, because they attach ids to views that must
 * already be in the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnDoCLI;

namespace MIROVIA.SView.Base.ModelView
{
    /// <summary>
    /// SModelViewReader类用于读取视图文件
    /// </summary>
    public class SModelViewReader
    {
        private SModelViewManager _modelViewManager;
        private string _viewFile;
        /// <summary>
        /// Holds the whole file content. It stays null when the extension is not "view", and
        /// DecodeModelViewArray takes null as the signal to skip decoding.
        /// </summary>
        private MemoryStream _modelViewStream=null;//视图的整个流
        /// <summary>
        /// Keys are the view ids listed for the top model in "model_views", each stored with a null
        /// value. DecodeModelView uses the keys only as a filter. Add throws on a repeated id.
        /// </summary>
        public Dictionary<ulong, SModelView> modelViewDictionary = new Dictionary<ulong, SModelView>();
        public SModelViewReader(SModelViewManager modelViewManager, string fileName)
        {
            _modelViewManager = modelViewManager;
            _viewFile = fileName;
        }

        /// <summary> 读模型视图数据 </summary>
        public int ReadModelViewFile()
        {
            int result = 0;
            // Compares the text after the last '.' exactly and case-sensitively: "C:\m\a.view"
            // gives "view", but "a.VIEW" does not match. A path with no '.' gives LastIndexOf =
            // -1, so the whole path is compared.
            if (_viewFile.Substring(_viewFile.LastIndexOf('.')+1)=="view")
            {              
                _modelViewStream = new MemoryStream();
                // The whole file is copied into a buffer and then into the memory stream. This
                // leaves the stream positioned at its end.
                FileStream fileStream = new FileStream(_viewFile, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);               
                _modelViewStream.Write(buffer, 0, (int)fileStream.Length);               
                fileStream.Close();
            }           
            DecodeModelViewArray();
            // Always returns 0; failures surface as exceptions from the file or JSON calls.
            return result;
        }
               
        private int DecodeModelViewArray()
        {
            int result = 0;              //如果没有Stream，那么它就是以前的那种视图数据，返回
            if (_modelViewStream == null)
            {
                return result;
            }

            // Rewinds because the write in ReadModelViewFile left the position at the end. Without
            // this, ReadToEnd would return an empty string.
            _modelViewStream.Seek(0, SeekOrigin.Begin);
            string fileText = new StreamReader(_modelViewStream).ReadToEnd();
            DecodeModelViewFromJson(fileText);
            return result;
        }

        /// <summary> 解析Json类型的字符串。
        /// </summary>
        public void DecodeModelViewFromJson(string json)
        {
            // JObject.Parse throws if the text is not valid JSON or if its root is not an object.
            JObject rootObject = JObject.Parse(json);

            if (rootObject["version"]!=null)
            {
                string VersionString = rootObject["version"].ToString();
 
            }

            
            //查找所有的视图模型
            JArray Model_viewsJArray = null;
		   // This must run before the "views" loop, since DecodeModelView discards any view whose
		   // id was not collected here. A "model_views" value that is not an array throws on the
		   // cast.
		   if (rootObject["model_views"] != null)
           {
               Model_viewsJArray = (JArray)rootObject["model_views"];
              
            }
            if (Model_viewsJArray != null)
            {
                DecodeModel_Views(Model_viewsJArray);
            }

            JArray viewsJArray = null;
            if (rootObject["views"] != null)
            {
                viewsJArray = (JArray)rootObject["views"];

            }
            //查找视图
            if (viewsJArray != null)
            {
                // Every view created by the loop is grouped into one undo entry. EndRecord is in
                // the finally block, so the record is closed even if decoding a view throws.
                _modelViewManager.ViewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("UnDoName_ImportView"));
                try
                {
                foreach (JObject viewObject in viewsJArray)
                {
                    DecodeModelView(viewObject);    
                }
                }
                finally
                {
                _modelViewManager.ViewControl.GetUnDoRecorder().EndRecord(true);
                }
            }

            //查找视图Pmi
            if (rootObject["view_pmis"] != null)
            {
                JArray viewpmisJArray = (JArray)rootObject["view_pmis"];
                foreach (JObject viewpmisObjects in viewpmisJArray )
                {
                    // Each entry's id is looked up with GetView, and entries whose view is absent
                    // (for example, filtered out earlier) are skipped. When the view exists, the
                    // entry must carry a "pmis" array of integer ids.
                    if (viewpmisObjects["id"] != null)
                    {
                        int viewId = Convert.ToInt32(viewpmisObjects["id"].ToString());
                        SModelView modelView = _modelViewManager.GetView(viewId);
                        if (modelView != null)
                        {
                            JArray pmisArray = (JArray)viewpmisObjects["pmis"];
                            foreach (JValue pmisObject in pmisArray)
                            {
                                modelView.AddPMIId(Convert.ToInt32(pmisObject.ToString()));
                            }
                        }
                    }
                }
            }

            //查找视图view
            if (rootObject["view_views"] != null)
            {
                JArray viewviewsJArray = (JArray)rootObject["view_views"];
            }

            //查找视图note
            if (rootObject["view_notes"] != null)
            {
                JArray viewNoteJArray = (JArray)rootObject["view_notes"];
                foreach (JObject viewnoteObjects in viewNoteJArray)
                {
                    if (viewnoteObjects["id"] != null)
                    {
                        // Same pattern as the PMI list: the view is looked up by id and each value
                        // in "notes" is added as a note id.
                        int viewId = Convert.ToInt32(viewnoteObjects["id"].ToString());
                        SModelView modelView = _modelViewManager.GetView(viewId);
                        if (modelView != null)
                        {
                            JArray notesArray = (JArray)viewnoteObjects["notes"];
                            foreach (JValue noteObject in notesArray)
                            {
                                modelView.AddNoteId(Convert.ToInt32(noteObject.ToString()));
                            }
                        }
                    }
                }
            }


            //查找视图签到
            if (rootObject["view_signs"] != null)
            {
                JArray viewsignsJArray = (JArray)rootObject["view_signs"];
                foreach (JObject viewSignObjects in viewsignsJArray)
                {
                    if (viewSignObjects["id"] != null)
                    {
                        // Same pattern again, with the "signs" array feeding AddSignId.
                        int viewId = Convert.ToInt32(viewSignObjects["id"].ToString());
                        SModelView modelView = _modelViewManager.GetView(viewId);
                        if (modelView != null)
                        {
                            JArray signsArray = (JArray)viewSignObjects["signs"];
                            foreach (JValue signObject in signsArray)
                            {
                                modelView.AddSignId(Convert.ToInt32(signObject.ToString()));
                            }
                        }
                    }
                }
 
            }

            // Same pattern for section planes, with the "sections" array feeding
            // AddSectionPlaneId.
            if (rootObject["view_sections"] != null)
            {
                JArray viewSectionsJArray = (JArray)rootObject["view_sections"];
                foreach (JObject viewSectionObjects in viewSectionsJArray)
                {
                    if (viewSectionObjects["id"] != null)
                    {
                        int viewId = Convert.ToInt32(viewSectionObjects["id"].ToString());
                        SModelView modelView = _modelViewManager.GetView(viewId);
                        if (modelView != null)
                        {
                            JArray sectionsArray = (JArray)viewSectionObjects["sections"];
                            foreach (JValue sectionObject in sectionsArray)
                            {
                                modelView.AddSectionPlaneId(Convert.ToInt32(sectionObject.ToString()));
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Scans the entries for the first one whose id equals the top model's prototype id and
        /// collects that entry's "views" ids. It stops at that match, so later entries are ignored.
        /// If no entry matches, the dictionary stays empty and every view is later skipped. Returns
        /// 0.
        /// </summary>
        private int DecodeModel_Views(JArray model_ViewsJArray)
        {
            int result = 0;

            foreach (JObject modelViewObject in model_ViewsJArray)
            {
                if (modelViewObject["id"] != null)
                {
                    // The id is converted with Convert.ToInt32, so a non-numeric or out-of-range
                    // value throws.
                    if (Convert.ToInt32(modelViewObject["id"].ToString()) == _modelViewManager.ViewControl.GetTopModel().GetProtoTypeId())
                    {
                        if (modelViewObject["views"] != null)
                        {
                            JArray viewsArray = ((JArray)modelViewObject["views"]);
                
                            foreach (JValue viewIdValue in viewsArray)
                            {
                                 //视图ID作为键，视图作为值
                                modelViewDictionary.Add(Convert.ToUInt32(viewIdValue.ToString()), null);
                             }
                        }
                        break;
                    }
                } 
            }
            return result;
        }


        /// <summary>
        /// Builds one SModelView from a "views" entry and adds it to the manager. Entries with no
        /// id, or with an id not collected from "model_views", return early without creating
        /// anything. Always returns 0.
        /// </summary>
        private int DecodeModelView(JObject modelViewObject)
        {
            int result = 0;
            if (modelViewObject["id"] == null )
            {              
                return result;
            }
            // Converted as UInt32 and looked up as a ulong key, so an id larger than UInt32 throws
            // OverflowException.
            UInt32 id = Convert.ToUInt32(modelViewObject["id"].ToString());
            if (!modelViewDictionary.ContainsKey(id))
            {
                return result;
            }

            //获取视图名字
            string name = "";
            if (modelViewObject["name"] != null) 
            {
                name = modelViewObject["name"].ToString(); 
            }
            SModelView modelView = new SModelView(1, name);

            //使用类型
            SModelViewSvlUseType type = SModelViewSvlUseType.VIEW_USAGE_GENERAL_VIEW;
            if (modelViewObject["usageType"] != null)
            { 
                // The number is cast directly to the enum. When "usageType" is absent, the
                // general-view value set above is kept.
                type = (SModelViewSvlUseType)Convert.ToUInt16((modelViewObject["usageType"]).ToString());
            }
            modelView.SetSvlUseType(type);

            //视图对应的原型ID
            modelView.SetID((int)id);

            //获取是否初始化视图
            if (modelViewObject["isActivated"] != null)
            { 
                // JSON booleans turn into "True"/"False" through ToString, which Convert.ToBoolean
                // accepts; any other text throws FormatException.
                bool ifActiviated =Convert.ToBoolean((modelViewObject["isActivated"]).ToString());
                modelView.SetIsInitView(ifActiviated);
            }

            //获取相机
            if (modelViewObject["camera"] != null)
            {
                JObject cameraNodeObject = (JObject)modelViewObject["camera"];
                // SetUpCamera(true) is called only when a camera object is present, after its
                // parameters have been stored.
                DecodeCamera(modelView, cameraNodeObject);
                modelView.SetUpCamera(true);
            }

            //获取对象属性
            if (modelViewObject["insAttributes"] != null)
            {
                JObject InsAttributeNodeObj = (JObject)modelViewObject["insAttributes"];
                DecodeInsAttributes(modelView, InsAttributeNodeObj);
                // SetUpDataModel(true) is likewise called only when instance attributes were
                // present.
                modelView.SetUpDataModel(true);
            }

            // The view is added to the manager before the undo entry is created. Later lookups
            // through GetView in DecodeModelViewFromJson depend on this addition.
            _modelViewManager.Add(modelView);

            //这里MainView是由pmi自动生成的，不需要UnDo如果这样写，那么执行第一次加载的时候会一直卡
            if (modelView.GetName() != "OrignalView")
            {
                // The name comparison is exact and case-sensitive, so only a view named exactly
                // "OrignalView" is kept out of the undo record.
                _modelViewManager.ViewControl.GetUnDoRecorder().CreateModelView(modelView, _modelViewManager.ViewControl.GetTopModel());
            }

            return result;
        }

        /// <summary>
        /// Walks the camera object's properties from First through Next, copying each name and its
        /// value's text into a flat dictionary. A nested value is stored as its JSON text. An empty
        /// object gives an empty dictionary. Always returns 0.
        /// </summary>
        private int DecodeCamera(SModelView modelView, JObject cameraObject)
        {
            int result = 0;

            //遍历相机
            JProperty cameraProperty = (JProperty)cameraObject.First;

            Dictionary<string, string> param = new Dictionary<string, string>();

            while (cameraProperty != null)
            {
                string name = cameraProperty.Name;
                string value = cameraProperty.Value.ToString();
                param.Add(name, value);
                cameraProperty = (JProperty)cameraProperty.Next;
            }
            modelView.SetCamera(param);
            return result;
        }

        /// <summary>
        /// Each property name is an instance path, stored under "path". Its value must be an
        /// object, and that object's "plcPath", "visible", "matix" and "color" keys are copied when
        /// present. A fresh dictionary is built for each instance. Always returns 0.
        /// </summary>
        private int DecodeInsAttributes(SModelView modelView, JObject insAttributesObject)
        {
            int result = 0;

                //遍历属性列表
                foreach (JProperty item in insAttributesObject.Properties())
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    string name = item.Name;
                    param.Add("path", name);

                    JObject propertyObject = (JObject)item.Value;

                    if (propertyObject["plcPath"] != null)
                    {
                        string plcPathID = propertyObject["plcPath"].ToString();
                        // The input key "plcPath" is stored under the name "plcPathID".
                        param.Add("plcPathID", plcPathID);
                    }

                    if (propertyObject["visible"] != null)
                    {
                        string visible = propertyObject["visible"].ToString();
                        param.Add("visible", visible);
                    }

                    if (propertyObject["matix"] != null)
                    {
                        string matix = propertyObject["matix"].ToString();
                        // The input key is spelled "matix", but it is stored under "matrix", so
                        // any reader of these parameters must use "matrix".
                        param.Add("matrix", matix);
                    }

                    if (propertyObject["color"] != null)
                    {
                        string color = propertyObject["color"].ToString();
                        param.Add("color", color);
                    }

                    modelView.AddInstanceAttribute(param);
                }

            return result;
        }

       
    }
}
