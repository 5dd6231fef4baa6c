/*
 * Serializes a manager's model views to JSON and keeps the manager's ordered view list in step
 * with the view control's top model. SModelViewWriter reads the list from
 * SModelViewManager.GetViews and the top model's prototype id, then builds one JSON document with
 * per-view camera and instance data and id lists for PMIs, signs and, optionally, notes and
 * sections. SModelViewManager creates views by capturing the current scene through SViewControl.
 * It mirrors Add, Insert, RemoveView and Move into the top model and tracks which view is current,
 * raising ChangeCurrentViewEvent when that changes. When a view is shown, its stored notes are
 * rebuilt into the scene. Most operations need ViewControl to be set with a loaded top model
 * first. GetDefaultModelView can add a new default view as a side effect of being read.
 */
using MIROVIA.SView.Base.Native;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Drawing;

namespace MIROVIA.SView.Base.ModelView
{
    /// <summary>
    /// Turns the manager's views into JSON text, using the manager both as the source of the view
    /// list and for the top model's prototype id.
    /// </summary>
    public class SModelViewWriter
    {
        private SModelViewManager _sManager = null;
        private string _strFileName = null;
        /// <summary>
        /// When true, the output also gets "view_notes" and "view_sections" arrays; when false
        /// those keys are absent rather than empty.
        /// </summary>
        private bool _isSaveOther = true;

        public bool IsSaveOther
        {
            get { return _isSaveOther; }
            set { _isSaveOther = value; }
        }

        public SModelViewWriter(SModelViewManager annotationManager, string strName)
        {
            _sManager = annotationManager;
            _strFileName = strName;
        }

        /// <summary>
        /// Serializes every view the manager currently holds and writes the text with
        /// File.WriteAllText, which creates the file or replaces its contents.
        /// </summary>
        public void WriteModelViewFileTo(string filePath)
        {
            var writeContent = GetModelViewText(_sManager.GetViews());
            File.WriteAllText(filePath, writeContent);
        }

        /// <summary>
        /// Root keys are added in this order: version, views, model_views, view_pmis, view_notes
        /// (optional), view_signs, view_sections (optional). An empty list still yields empty
        /// arrays, plus one model_views entry with the top model id. JToken.ToString returns
        /// indented JSON.
        /// </summary>
        public string GetModelViewText(List<SModelView> modelViews)
        {
            JObject jsText = new JObject();
            jsText.Add("version", "0.1");
            JArray jModelViews = new JArray();
            foreach (SModelView v in modelViews)
            {
                JObject jv = new JObject();
                jv.Add("id", new JValue(v.GetID()));
                jv.Add("name", new JValue(v.GetName()));
                jv.Add("usageType", new JValue(v.GetSvlUseType()));
                // isActivated reflects the init-view flag, while isDefault and transparency are
                // written as the same constants for every view.
                jv.Add("isActivated", new JValue(v.IsInitView()));
                jv.Add("isDefault", new JValue(false));
                jv.Add("transparency", new JValue(1.0));

                // A view without the camera-state flag gets no "camera" key at all.
                if (v.GetUpDataCameraState())
                {
                    JObject jcamera = new JObject();
                    Dictionary<string, string> dictCamera = v.GetCamera();
                    foreach (string key in dictCamera.Keys)
                    {
                        // The matrix is kept as its raw string under the key spelled "matix", the
                        // same spelling used for instance matrices below, so a reader of this JSON
                        // must look up that key.
                        if (key == "matrix")
                        {
                            jcamera.Add("matix", new JValue(dictCamera[key]));
                            continue;
                        }
                        if (key == "projectType")
                        {
                            int iValue = Convert.ToInt16(dictCamera[key]);
                            jcamera.Add(key, new JValue(iValue));
                            continue;
                        }
                        double dValue = Convert.ToDouble(dictCamera[key]);
                        jcamera.Add(key, new JValue(dValue));
                    }
                    jv.Add("camera", jcamera);
                }

                JObject jins = new JObject();
                // Each attribute becomes a property named by its decoded placement path; two
                // attributes with the same path make JObject.Add throw ArgumentException.
                Dictionary<int, SInstanceAttribute> dictIN = v.GetInstanceAttributeDictionary();
                foreach (SInstanceAttribute insValue in dictIN.Values)
                {
                    string plcpath = insValue.GetPlcPathDec();
                    JObject JINSValue = new JObject();
                    int pid = insValue.GetID();
                    // The "plcPath" field holds the attribute's numeric id, while the path string
                    // itself is the property name set below.
                    JINSValue.Add("plcPath", new JValue(pid));
                    // Maps IsVisible() true to 0 and false to 1.
                    int visible = insValue.IsVisible() ? 0 : 1;
                    JINSValue.Add("visible", new JValue(visible));

                    Matrix4 m = insValue.GetPlaceMatrix();
                    JINSValue.Add("matix", new JValue(m.Tostring()));

                    // The "color" field is written only for attributes that report a color.
                    if (insValue.IsHasColor())
                    {
                        SyriNex.Color c = insValue.GetColor();
                        JINSValue.Add("color", new JValue(c.Tostring()));
                    }

                    jins.Add(plcpath, JINSValue);
                }
                jv.Add("insAttributes", jins);
                jModelViews.Add(jv);
            }
            jsText.Add("views", jModelViews);

            // View ids are gathered in list order, so the single model_views entry lists them
            // exactly as the manager orders its views.
            List<int> protoids = new List<int>();
            foreach (var v in modelViews)
            {
                protoids.Add(v.GetID());
            }
            JArray jmodels = new JArray();
            JObject jmodel = new JObject();
            // Needs a loaded top model; if GetTopModel returns null, this chained call throws
            // NullReferenceException.
            int topmodelId = _sManager.ViewControl.GetTopModel().GetProtoTypeId();
            jmodel.Add("id", new JValue(topmodelId));

            JArray jviews = new JArray();
            for (int i = 0; i < protoids.Count; i++)
            {
                int id = protoids[i];
                jviews.Add(new JValue(id));
            }
            jmodel.Add("views", jviews);

            jmodels.Add(jmodel);
            jsText.Add("model_views", jmodels);

            // Only views with a non-empty PMI list get an entry. Dictionary.Add throws
            // ArgumentException if two views share an id, and the (int) unboxing below throws
            // InvalidCastException if a list holds anything other than boxed ints.
            Dictionary<int, ArrayList> pmis = new Dictionary<int, ArrayList>();
            foreach (var v in modelViews)
            {
                int vid = v.GetID();
                var pList = v.GetPMIList();
                if (pList.Count > 0)
                {
                    pmis.Add(vid, pList);
                }
            }
            JArray jpmis = new JArray();
            foreach (int vid in pmis.Keys)
            {
                JObject jview = new JObject();
                jview.Add("id", new JValue(vid));
                JArray jpmiIds = new JArray();
                ArrayList list = pmis[vid];
                for (int i = 0; i < list.Count; i++)
                {
                    int pid = (int)(list[i]);
                    jpmiIds.Add(new JValue(pid));
                }
                jview.Add("pmis", jpmiIds);

                jpmis.Add(jview);
            }
            jsText.Add("view_pmis", jpmis);
            #region Other
            // Notes follow the same per-view id-list shape as PMIs, but only when IsSaveOther is
            // set.
            if (IsSaveOther)
            {
                Dictionary<int, ArrayList> notes = new Dictionary<int, ArrayList>();
                foreach (var v in modelViews)
                {
                    int vid = v.GetID();
                    var pList = v.GetNoteList();
                    if (pList.Count > 0)
                    {
                        notes.Add(vid, pList);
                    }
                }
                {
                    JArray jnotes = new JArray();
                    foreach (int vid in notes.Keys)
                    {
                        JObject jview = new JObject();
                        jview.Add("id", new JValue(vid));
                        JArray jnoteIds = new JArray();
                        ArrayList list = notes[vid];
                        for (int i = 0; i < list.Count; i++)
                        {
                            int pid = (int)(list[i]);
                            jnoteIds.Add(new JValue(pid));
                        }
                        jview.Add("notes", jnoteIds);

                        jnotes.Add(jview);
                    }
                    jsText.Add("view_notes", jnotes);
                }
            }
            #endregion

            // Signs are always written, using the same non-empty filter and duplicate-id rule as
            // PMIs.
            Dictionary<int, ArrayList> signs = new Dictionary<int, ArrayList>();
            foreach (var v in modelViews)
            {
                int vid = v.GetID();
                var pList = v.GetSignList();
                if (pList.Count > 0)
                {
                    signs.Add(vid, pList);
                }
            }
            JArray jsigns = new JArray();
            foreach (int vid in signs.Keys)
            {
                JObject jview = new JObject();
                jview.Add("id", new JValue(vid));
                JArray jsignIds = new JArray();
                ArrayList list = signs[vid];
                for (int i = 0; i < list.Count; i++)
                {
                    int pid = (int)(list[i]);
                    jsignIds.Add(new JValue(pid));
                }
                jview.Add("signs", jsignIds);

                jsigns.Add(jview);
            }
            jsText.Add("view_signs", jsigns);

            #region Other2
            // Sections are written only when IsSaveOther is set, with the same shape as the other
            // id lists.
            if (IsSaveOther)
            {
                Dictionary<int, ArrayList> sections = new Dictionary<int, ArrayList>();
                foreach (var v in modelViews)
                {
                    int vid = v.GetID();
                    var pList = v.GetSectionList();
                    if (pList.Count > 0)
                    {
                        sections.Add(vid, pList);
                    }
                }
                {
                    JArray jsections = new JArray();
                    foreach (int vid in sections.Keys)
                    {
                        JObject jview = new JObject();
                        jview.Add("id", new JValue(vid));
                        JArray jsectionIds = new JArray();
                        ArrayList list = sections[vid];
                        for (int i = 0; i < list.Count; i++)
                        {
                            int pid = (int)(list[i]);
                            jsectionIds.Add(new JValue(pid));
                        }
                        jview.Add("sections", jsectionIds);
                        jsections.Add(jview);
                    }
                    jsText.Add("view_sections", jsections);
                }
            }

            #endregion
            return jsText.ToString();
        }
    }

    /// <summary>
    /// Owns the ordered list of model views and the current view, and keeps the view control's top
    /// model and viewer in step with them.
    /// </summary>
    public class SModelViewManager
    {
        /// <summary>
        /// Fixed at true here. When false, the Create methods return null, LoadFromFile and
        /// SaveToFile do nothing, and GetDefaultModelView returns null.
        /// </summary>
        private bool useModelView = true;
        /// <summary>
        /// Add, Insert, RemoveView and Move also update the top model. Delete, SetModleViews and
        /// the replacement in LoadFromFile change only this list.
        /// </summary>
        private List<SModelView> _modelViewList = new List<SModelView>();
        private SViewControl _sViewControl = null;
        private string _defaultViewFilePath = null;
        /// <summary>
        /// The view last passed to ShowView. SetCurrentModelView compares against it to decide
        /// whether the change event fires.
        /// </summary>
        private SModelView _currentModelView = null;

        /// <summary>
        /// oldCurView is null when no view was current before.
        /// </summary>
        public delegate void ChangeCurrentViewHandler(SModelView oldCurView, SModelView newCurView);

        public event ChangeCurrentViewHandler ChangeCurrentViewEvent;

        public SModelViewManager(SViewControl sView)
        {
            this.ViewControl = sView;
        }

        public SViewControl ViewControl { get => _sViewControl; set => _sViewControl = value; }

        public string DefaultViewFilePath
        {
            get { return _defaultViewFilePath; }
            set
            {
                _defaultViewFilePath = value;
            }
        }

        /// <summary>
        /// Creates a view that captures both model state and camera from the current scene. The
        /// view is not added to the list; callers must pass it to Add or Insert.
        /// </summary>
        public SModelView Create(SModelViewType viewType, string name)
        {
            SModelView modelView = null;
            if (useModelView)
            {
                modelView = new SModelView((int)viewType, name);
                modelView.SetSvlUseType(SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW);
                modelView.SetUpDataModel(true);
                modelView.SetUpCamera(true);
                UpDateModelViewByCurrentScene(modelView);
            }
            return modelView;
        }

        /// <summary>
        /// Sets only the type, name and use type; no model or camera state is captured from the
        /// scene.
        /// </summary>
        public SModelView CreateEmptyView(SModelViewType viewType, string name)
        {
            SModelView modelView = null;
            if (useModelView)
            {
                modelView = new SModelView((int)viewType, name);
                modelView.SetSvlUseType(SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW);
            }
            return modelView;
        }

        /// <summary>
        /// Captures only the camera, because the model-state flag is false.
        /// </summary>
        public SModelView CreateCameraView(SModelViewType viewType, string name)
        {
            SModelView modelView = null;
            if (useModelView)
            {
                modelView = new SModelView((int)viewType, name);
                modelView.SetSvlUseType(SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW);
                modelView.SetUpDataModel(false);
                modelView.SetUpCamera(true);
                UpDateModelViewByCurrentScene(modelView);
            }
            return modelView;
        }

        /// <summary>
        /// Captures only model state, because the camera flag is false.
        /// </summary>
        public SModelView CreateModeState(SModelViewType viewType, string name)
        {
            SModelView modelView = null;
            if (useModelView)
            {
                modelView = new SModelView((int)viewType, name);
                modelView.SetSvlUseType(SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW);
                modelView.SetUpDataModel(true);
                modelView.SetUpCamera(false);
                UpDateModelViewByCurrentScene(modelView);
            }
            return modelView;
        }

        public SModelView CreateByXmlStr(int viewType, string name, string xmlStr)
        {
            return new SModelView(viewType, name);
        }

        /// <summary>
        /// Null views and views already in the list are ignored. An index beyond Count makes
        /// List.Insert throw before the top model is touched.
        /// </summary>
        public void Insert(int iIndex, SModelView modelView)
        {
            if (modelView != null && !this._modelViewList.Contains(modelView))
            {
                _modelViewList.Insert(iIndex, modelView);
                ViewControl.GetTopModel().InsertModelView(iIndex, modelView);
            }
        }

        /// <summary>
        /// Appends to the end of both the local list and the top model; null views and duplicates
        /// are skipped.
        /// </summary>
        public void Add(SModelView modelView)
        {
            if (modelView != null && !this._modelViewList.Contains(modelView))
            {
                _modelViewList.Add(modelView);
                ViewControl.GetTopModel().AddModelView(modelView);
            }
        }

        /// <summary>
        /// Orders views by ascending view type. List.Sort is not stable, so views of the same type
        /// may change their relative order.
        /// </summary>
        private void SortViews(List<SModelView> modelViewsList)
        {
            modelViewsList.Sort((viewA, viewB) =>
            {
                return viewA.GetViewType() == viewB.GetViewType() ? 0 : viewA.GetViewType() - viewB.GetViewType();
            });
        }

        // @return true if modelview is deleted, false if modelview cannot be deleted or is not registered in _modelViewList
        public bool Delete(SModelView modelView)
        {
            // An OrignalView can be deleted only when its use type is one of the six listed;
            // otherwise nothing changes and false is returned. Any other view type is always
            // deleted. The view leaves the list before the default view is looked up, so a deleted
            // default is not found again, and a fresh one is created and added. modelView.Delete
            // runs last, after the current view has moved to the default.
            bool isDeleted = false;
            if (modelView != null && _modelViewList.Contains(modelView))
            {
                if (modelView.GetViewType() == (int)SModelViewType.OrignalView)
                {
                    if (modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_UNKNOWN
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_BASE_VIEW
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_USER_CLIPVIEW
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_OTHER_VIEW
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_USER_CLIPPLANE)
                    {
                        _modelViewList.Remove(modelView);
                        SetCurrentModelView(GetDefaultModelView());
                        modelView.Delete();
                        isDeleted = true;
                    }
                }
                else
                {
                    _modelViewList.Remove(modelView);
                    SetCurrentModelView(GetDefaultModelView());
                    modelView.Delete();
                    isDeleted = true;
                }
            }
            return isDeleted;
        }

        /// <summary>
        /// Removes the first DefaultView-type view, then calls GetDefaultModelView so a new default
        /// is created and added. The break is required because changing the list inside the foreach
        /// would throw InvalidOperationException on the next iteration. The current view is not
        /// changed here.
        /// </summary>
        public void ClearDefaultModelView()
        {
            foreach (SModelView modelView in this._modelViewList)
            {
                if (modelView.GetViewType() == (int)SModelViewType.DefaultView)
                {
                    modelView.Delete();
                    _modelViewList.Remove(modelView);
                    break;
                }
            }
            GetDefaultModelView();
        }

        /// <summary>
        /// Scans the whole list and returns the last view flagged as init, or null if none is
        /// flagged.
        /// </summary>
        public SModelView GetInitModelView()
        {
            SModelView initView = null;
            foreach (SModelView modelView in this._modelViewList)
            {
                if (modelView.IsInitView())
                {
                    initView = modelView;
                }
            }
            return initView;
        }

        /// <summary>
        /// Each flag change is first reported to the undo recorder, so it can be undone. After this
        /// call only modelView carries the flag. modelView must not be null, because SetIsInitView
        /// is called on it.
        /// </summary>
        public void SetInitModelView(SModelView modelView)
        {
            UnDoCLI.CLIUnDoRecorder unDoRecorder = ViewControl.GetUnDoRecorder();
            foreach (SModelView aView in this._modelViewList)
            {
                if (aView.IsInitView())
                {
                    unDoRecorder.EditModelView(aView);
                    aView.SetIsInitView(false);
                }
            }
            unDoRecorder.EditModelView(modelView);
            modelView.SetIsInitView(true);
        }

        /// <summary>
        /// A null or empty path falls back to DefaultViewFilePath, which may itself be null.
        /// </summary>
        private string GetValidPath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = this.DefaultViewFilePath;
            }
            return filePath;
        }

        /// <summary>
        /// If loading fails, the list keeps its previous contents. On success, the list is replaced
        /// by the top model's views when there are any, and the default view (added if missing) is
        /// made current. Either way the list is then sorted by view type.
        /// </summary>
        public void LoadFromFile(string filePath)
        {
            filePath = GetValidPath(filePath);
            if (useModelView && !string.IsNullOrEmpty(filePath) && ViewControl.GetTopModel() != null)
            {
                bool bSucceed = ViewControl.LoadAllUserViews(filePath);
                if (!bSucceed)
                {
                    CreateDefaultView();
                }
                else
                {
                    ArrayList views = ViewControl.GetTopModel().GetModelViewList();
                    if (views != null && views.Count > 0)
                    {
                        // ArrayList.ToArray(Type) throws InvalidCastException if any element is
                        // not an SModelView.
                        SModelView[] viewArray = (SModelView[])views.ToArray(typeof(SModelView));
                        _modelViewList = new List<SModelView>(viewArray);
                    }
                    SetCurrentModelView(GetDefaultModelView());
                }
                SortViews(_modelViewList);
            }
        }

        /// <summary>
        /// Only refreshes the view control; the next ShowView redraws with the new view.
        /// </summary>
        private void HideView(SModelView modelView)
        {
            ViewControl.Refresh();
        }

        /// <summary>
        /// Null is ignored. Otherwise the view is bound to the viewer, applied through the control
        /// (animated when bAni is true), and its notes are rebuilt. It then becomes current without
        /// raising ChangeCurrentViewEvent, so calling this directly changes the current view
        /// silently.
        /// </summary>
        public void ShowView(SModelView modelView, bool bAni = true)
        {
            if (modelView == null)
            {
                return;
            }
            modelView.SetViewer(ViewControl.GetNViewer());

            ViewControl.SetCurrentModelView(modelView);
            ViewControl.ShowModelView(modelView.GetID(), bAni);
            RestoreMeasureInfoToScene(modelView);
            _currentModelView = modelView;
            ViewControl.Refresh();

        }
        /// <summary>
        /// Keeps the same list instance, so references from GetViews stay valid. Passing that same
        /// list empties it, because Clear runs before AddRange. The top model is not updated.
        /// </summary>
        public void SetModleViews(List<SModelView> viewList)
        {   
            _modelViewList.Clear();
            _modelViewList.AddRange(viewList);
        }

        /// <summary>
        /// Removes the first view with a matching id from both the list and the top model; an
        /// unknown id does nothing. The break avoids modifying the list while it is being
        /// enumerated. The current view is not changed.
        /// </summary>
        public void RemoveView(int viewID)
        {
            foreach (SModelView view in _modelViewList)
            {
                if (view.GetID() == viewID)
                {
                    _modelViewList.Remove(view);
                    ViewControl.GetTopModel().RemoveModelView(viewID);
                    break;
                }
            }
        }

        public void RemoveView(SModelView view)
        {
            if (view != null)
            {
                RemoveView(view.GetID());
            }
        }

        /// <summary>
        /// Linear search that returns the first view with the id, or null.
        /// </summary>
        public SModelView GetView(int viewID)
        {
            foreach (SModelView view in _modelViewList)
            {
                if (view.GetID() == viewID)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive string comparison and returns the first match or null.
        /// </summary>
        public SModelView GetViewByName(string name)
        {
            foreach (SModelView view in _modelViewList)
            {
                if (view.GetName() == name)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers that change it change the manager's state.
        /// </summary>
        public List<SModelView> GetViews()
        {
            return _modelViewList;
        }

        /// <summary>
        /// Returns the first DefaultView-type view. If there is none, it creates one from the scene
        /// and adds it to both the list and the top model, so reading the default can grow the
        /// list.
        /// </summary>
        private SModelView GetDefaultModelView()
        {
            SModelView modelView = null;
            if (useModelView)
            {
                foreach (SModelView view in _modelViewList)
                {
                    if (view.GetViewType() == (int)SModelViewType.DefaultView)
                    {
                        modelView = view;
                        break;
                    }
                }
                if (modelView == null)
                {
                    modelView = CreateDefaultView();
                    Add(modelView);
                }
            }
            return modelView;
        }

        /// <summary>
        /// Creates a view of type 0 named "default" from the current scene; adding it is left to
        /// the caller.
        /// </summary>
        private SModelView CreateDefaultView()
        {
            SModelView modelView = new SModelView(0, "default");
            UpDateModelViewByCurrentScene(modelView);
            return modelView;
        }

        /// <summary>
        /// Does nothing when no view control is set.
        /// </summary>
        public void UpDateModelViewByCurrentScene(SModelView modelView)
        {
            SViewControl svc = ViewControl;
            if (svc != null)
            {
                svc.UpdateViewByCurrentScene(modelView);
            }
        }

        /// <summary>
        /// Same guard as above, but uses the control's special-view capture.
        /// </summary>
        public void UpDateModelSpecialViewByCurrentScene(SModelView modelView)
        {
            SViewControl svc = ViewControl;
            if (svc != null)
            {
                svc.UpdateSpecialViewByCurrentScene(modelView);
            }
        }

        /// <summary>
        /// Passing the current view again re-shows it, always animated and ignoring bAni, and
        /// raises no event. Otherwise the old view is hidden and cleared. A non-null new view is
        /// shown and the event fires with the old view, which may be null. Passing null leaves no
        /// current view and fires no event.
        /// </summary>
        public void SetCurrentModelView(SModelView modelView, bool bAni = true)
        {
            if (modelView == _currentModelView)
            {
                // refresh displayed view
                ShowView(_currentModelView, true);
                // do not emit ChangeCurrentViewEvent event, as new viewCurr is the same modelview than oldViewCurr
                return;
            }

            SModelView oldModelView = _currentModelView;
            if (_currentModelView != null)
            {
                _currentModelView.SetViewer(ViewControl.GetNViewer());
                HideView(_currentModelView);
                _currentModelView = null;
            }

            if (modelView != null)
            {
                _currentModelView = modelView;
                _currentModelView.SetViewer(ViewControl.GetNViewer());
                ShowView(_currentModelView, bAni);
                if (ChangeCurrentViewEvent != null)
                    ChangeCurrentViewEvent(oldModelView, _currentModelView);
            }
        }

        /// <summary>
        /// Switches the current view and informs the control, but skips ShowModelView, note
        /// restoration and refresh. Null is ignored, leaving the current view as it was. The event
        /// still fires on a real change.
        /// </summary>
        public void SetCurrentModelViewWithoutChangeViewer(SModelView modelView)
        {
            if (modelView == _currentModelView)
            {
                return;
            }
            if (modelView != null)
            {
                SModelView oldModelView = _currentModelView;
                _currentModelView = modelView;
                _currentModelView.SetViewer(ViewControl.GetNViewer());
                ViewControl.SetCurrentModelView(modelView);
                if (ChangeCurrentViewEvent != null)
                    ChangeCurrentViewEvent(oldModelView, _currentModelView);
            }
        }

        /// <summary>
        /// Four note categories are queried by code for this view. Each result is a string of XML
        /// fragments separated by "--". Each fragment that parses is registered with the native
        /// shape manager under its id and added to the measure manager.
        /// </summary>
        private void RestoreMeasureInfoToScene(SModelView modelView)
        {
            int iModelViewID = modelView.GetID();
            // 设计的note信息 回显
            string notesXmlValue = ViewControl.GetViewPropertyOperator("GetNotesXMLValue", 204, iModelViewID);
            // A null result for this first query returns at once, so none of the four categories
            // is restored.
            if (notesXmlValue == null)
            {
                return;
            }
            // RemoveEmptyEntries drops empty pieces, e.g. "<a/>----<b/>--" yields two fragments,
            // "<a/>" and "<b/>".
            string[] notesXmls = notesXmlValue.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> notesXml = new List<string>();
            if (!string.IsNullOrEmpty(notesXmlValue) && notesXmls.Length > 0)
            {
                for (int i = 0; i < notesXmls.Length; i++)
                {
                    string notetxt = notesXmls[i];
                    notesXml.Add(notetxt);
                }
            }
            if (notesXml != null && notesXml.Count > 0)
            {
                MeasureManager measureManager = ViewControl.GetMeasureManager();
                foreach (string note in notesXml)
                {
                    // Fragments that fail to parse come back null and are skipped without stopping
                    // the loop.
                    SThreeDGestureNote threeDNote = SThreeDGestureNote.CreateFromXML(note, ViewControl.GetNViewer());
                    if (threeDNote != null)
                    {
                        ViewControl.NativeShapeManager.AddShape(threeDNote.GetID(), threeDNote);
                        measureManager.Add(threeDNote);
                    }
                }

            }
            // 文本批注
            string notesTextXmlValue = ViewControl.GetViewPropertyOperator("GetNotesXMLValue", 202, iModelViewID);
            // For this and the later categories, a null result is treated as an empty string, so
            // each one only skips itself.
            string[] notesTextXmls = (notesTextXmlValue ?? string.Empty).Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> notesTextXml = new List<string>();
            if (!string.IsNullOrEmpty(notesTextXmlValue) && notesTextXmls.Length > 0)
            {
                for (int i = 0; i < notesTextXmls.Length; i++)
                {
                    string notetxt = notesTextXmls[i];
                    notesTextXml.Add(notetxt);
                }
            }
            if (notesTextXml != null && notesTextXml.Count > 0)
            {
                MeasureManager _mm = ViewControl.GetMeasureManager();
                foreach (string note in notesTextXml)
                {
                    STextNote threeDNote = STextNote.CreateFromXML(note, ViewControl.GetNViewer());
                    if (threeDNote != null)
                    {
                        ViewControl.NativeShapeManager.AddShape(threeDNote.GetID(), threeDNote);
                        _mm.Add(threeDNote);
                    }
                }

            }
            // OperationDescriptionNote
            string sequenceNumberNoteValue = ViewControl.GetViewPropertyOperator("GetNotesXMLValue", 203, iModelViewID);
            string[] sequenceNumberNotes = (sequenceNumberNoteValue ?? string.Empty).Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> sequenceNoteXml = new List<string>();
            if (!string.IsNullOrEmpty(sequenceNumberNoteValue) && sequenceNumberNotes.Length > 0)
            {
                for (int i = 0; i < sequenceNumberNotes.Length; i++)
                {
                    string notetxt = sequenceNumberNotes[i];
                    sequenceNoteXml.Add(notetxt);
                }
            }
            if (sequenceNoteXml != null && sequenceNoteXml.Count > 0)
            {
                MeasureManager _mm = ViewControl.GetMeasureManager();
                foreach (string note in sequenceNoteXml)
                {
                    SSequenceNumberNote threeDNote = SSequenceNumberNote.CreateFromXML(note, ViewControl.GetNViewer());
                    if (threeDNote != null)
                    {
                        ViewControl.NativeShapeManager.AddShape(threeDNote.GetID(), threeDNote);
                        _mm.Add(threeDNote);
                    }
                }

            }

            // 语音批注
            string voiceNotesValue = ViewControl.GetViewPropertyOperator("GetNotesXMLValue", 201, iModelViewID);
            string[] voiceNotes = (voiceNotesValue ?? string.Empty).Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> voiceNoteXml = new List<string>();
            if (!string.IsNullOrEmpty(voiceNotesValue) && voiceNotes.Length > 0)
            {
                for (int i = 0; i < voiceNotes.Length; i++)
                {
                    string notetxt = voiceNotes[i];
                    voiceNoteXml.Add(notetxt);
                }
            }
            if (voiceNoteXml != null && voiceNoteXml.Count > 0)
            {
                MeasureManager _mm = ViewControl.GetMeasureManager();
                foreach (string note in voiceNoteXml)
                {
                    SVoiceNote threeDNote = SVoiceNote.CreateFromXML(note, ViewControl.GetNViewer());
                    if (threeDNote != null)
                    {
                        ViewControl.NativeShapeManager.AddShape(threeDNote.GetID(), threeDNote);
                        _mm.Add(threeDNote);
                    }
                }
            }
        }

        public SModelView GetCurrentModelView()
        {
            return _currentModelView;
        }

        public void ClearCurrentModelView()
        {
            _currentModelView = null;
        }

        /// <summary>
        /// The path is passed through unchanged; unlike LoadFromFile, an empty path is not replaced
        /// by DefaultViewFilePath. Returns false when there is no top model.
        /// </summary>
        public bool SaveToFile(string filePath)
        {
            bool bRet = false;
            if (useModelView && ViewControl.GetTopModel() != null)
            {
                bRet = ViewControl.SaveAllUserViews(filePath);
            }
            return bRet;
        }

        /// <summary>
        /// Clears the current view first; passing null raises no event. Views are removed from the
        /// back so the index stays valid as RemoveView shrinks the list, and each removal also
        /// reaches the top model.
        /// </summary>
        public void Clear()
        {
            SetCurrentModelView(null);
            int viewCount = this._modelViewList.Count;
            while (viewCount-- > 0)
            {
                RemoveView(this._modelViewList[viewCount]);
            }
            this._modelViewList.Clear();
        }

        // return the new position of modelView
        public int Move(SModelView modelView, SModelView preModelView)
        {
            // Returns -1 when modelView is null or not found, or when it already sits at the
            // target index. In the local list the view lands at preModelView's index, or at the
            // end when preModelView is null or not found. For example, with [A,B,C,D], Move(D,A)
            // gives [D,A,B,C] and returns 0, while Move(A,C) gives [B,A,C,D] and returns 1.
            int iCurPos = -1;
            if (modelView == null)
            {
                return iCurPos;
            }

            int viewCount = this._modelViewList.Count;
            int iCurIndex = -1;
            // default last one in view _modelViewList
            int iPreIndex = viewCount - 1;
            for (int i = 0; i < viewCount; ++i)
            {
                if (this._modelViewList[i].GetID() == modelView.GetID())
                {
                    iCurIndex = i;
                    break;
                }
            }
            if (preModelView != null)
            {
                // means view should be insert just after preModelView
                for (int i = 0; i < viewCount; ++i)
                {
                    if (this._modelViewList[i].GetID() == preModelView.GetID())
                    {
                        iPreIndex = i;
                        break;
                    }
                }
            }

            // When both indices are equal, including modelView == preModelView, nothing moves and
            // the top model is not called.
            if (iCurIndex >= 0 && iCurIndex != iPreIndex)
            {
                if (iCurIndex > iPreIndex)
                {
                    int iNextIndex = iPreIndex;
                    for (int i = iCurIndex; i > iNextIndex; --i)
                    {
                        this._modelViewList[i] = this._modelViewList[i - 1];
                    }
                    this._modelViewList[iNextIndex] = modelView;
                    iCurPos = iNextIndex;
                }
                else
                {
                    // Moving toward the end: the target is one before preModelView's old index,
                    // because removing the view shifts the later entries back by one. With no
                    // preModelView, the target is the last slot itself.
                    int iNextIndex = iPreIndex - 1;
                    if (preModelView == null)
                    {
                        iNextIndex += 1;
                    }
                    for (int i = iCurIndex; i < iNextIndex; ++i)
                    {
                        this._modelViewList[i] = this._modelViewList[i + 1];
                    }
                    if (iNextIndex >= 0 && iNextIndex < _modelViewList.Count)
                    {
                        this._modelViewList[iNextIndex] = modelView;
                    }
                    iCurPos = iNextIndex;
                }
            }
            if (iCurPos >= 0)
            {
                // move in topmodel
                SModel topmodel = ViewControl.GetTopModel();
                // The top model gets preModelView's id even when that view was not found locally,
                // and -1 when there is no preModelView.
                if (preModelView != null)
                {
                    topmodel.MoveModelView(modelView.GetID(), preModelView.GetID());
                }
                else
                {
                    topmodel.MoveModelView(modelView.GetID(), -1);
                }
            }
            return iCurPos;
        }

        /// <summary>
        /// Writes the snapshot to the designer temp path under ViewImages as View_&lt;id&gt;.png,
        /// creating the folder if it is missing. A later call for the same view id targets the same
        /// file name. Returns false only when the control or the view is null; IO failures surface
        /// as exceptions. The using block disposes the snapshot image.
        /// </summary>
        public bool SaveScreenShot(SModelView curView)
        {
            if (this.ViewControl == null || curView == null)
            {
                return false;
            }

            string sviewDestTempPath = this.ViewControl.GetSViewDesignerTempPath() + "\\ViewImages";
            if (!Directory.Exists(sviewDestTempPath))
            {
                // 如果ViewImages文件夹不存在，试图新建这个文件夹
                Directory.CreateDirectory(sviewDestTempPath);
            }
            string sViewPath = sviewDestTempPath + "\\View_" + curView.GetID().ToString() + ".png";
            using (Image snapShot = this.ViewControl.SnapShot())
            {
                snapShot.Save(sViewPath, System.Drawing.Imaging.ImageFormat.Png);
            }
            return true;
        }
    }
}
