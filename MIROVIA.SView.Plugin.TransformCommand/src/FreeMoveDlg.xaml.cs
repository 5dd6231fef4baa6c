using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using SyriNex;
using M3DCLI;
using AnimationDesignerCLI;
using MIROVIA.SView.Base.Extern;

namespace MIROVIA.SView.Plugin.TransformCommand {
    /// <summary>
    /// FreeMoveDlg.xaml 的交互逻辑
    /// </summary>
    public partial class FreeMoveDlg : UserControl {
        /// <summary>
        /// Has the same parameters as DraggerCBFunction: the callback kind, passed as one of the
        /// DraggerCB_ constants, and the name of the dragger handle being used.
        /// </summary>
        public delegate void DraggerCBDelegate(ref int nType,
            ref string strDraggerName);

        /// <summary>
        /// showMessageEvent is raised with an empty string at the start of each RecAnimation call,
        /// and later with the list of models that could not be recorded.
        /// </summary>
        public delegate void EditProcessHandle(string title);
        public EditProcessHandle showMessageEvent;

        /// <summary>
        /// Callback kinds compared against nType in DraggerCBFunction: a drag step, a change to the
        /// dragger, and the release that ends a drag.
        /// </summary>
        private const int DraggerCB_Dragging = 1;
        private const int DraggerCB_Changed = 2;
        private const int DraggerCB_DragEnd = 3;

        /// <summary>
        /// Stays null when the parameterless constructor is used; most handlers dereference it
        /// without checking.
        /// </summary>
        SViewControl m_sviewControl;

        /// <summary>
        /// Handle returned by DraggerManager.BindDragger; 0 means no dragger is bound, and
        /// UpdateUIContent does nothing in that state.
        /// </summary>
        ulong m_modelDragger;
        FreeMoveListener m_freeMoveListener;
        /// <summary>
        /// Last model of the bound array, set only when binding succeeds; RecAnimation and
        /// UpdateUIContent do nothing while it is null.
        /// </summary>
        SModel m_draggerModel;
        /// <summary>
        /// The callback delegate is kept in a field so it stays reachable as long as the dialog
        /// does. DraggerCBFunction ignores calls while this field is null.
        /// </summary>
        CLIDRAGGERCB draggerCB;

        public event ResultHandler resultEvent;

        /// <summary>
        /// The edge, face or line picked as the reference element while the direction combo is on
        /// index 3. CreateDragger sets these, refObjValue_SelectionChanged clears them, and
        /// RemoveUnRelated leaves them in the selection.
        /// </summary>
        SEdge m_selectEdge;
        SFace m_selectFace;
        SLine m_selectLine;
        /// <summary>
        /// Pre-select flag at construction; entering direction index 3 forces pre-select on, and
        /// CloseDlg writes this value back.
        /// </summary>
        bool m_isPreSelect;
        int m_nRenderMode;//用于构件自由移动起始时编辑模式始终为RenderMode_ELEMENT2D，结束后将编辑模式恢复为原编辑模式
        /// <summary>
        /// Dragger pose at the start of the current operation. Readouts are relative to it, and
        /// typed directions and axes are rotated from its frame into world space.
        /// </summary>
        Matrix3x4 m_beginDraggerMatrix = new Matrix3x4();
        /// <summary>
        /// Placement translations (and, in m_quatDictionary, rotations) keyed by model ID, captured
        /// just before a typed move or rotation; RecAnimation sends them as parent begin values
        /// whenever the dictionary is not empty.
        /// </summary>
        Dictionary<ulong, Vector3> m_posDictionary = new Dictionary<ulong, Vector3>();
        Dictionary<ulong, Quaternion> m_quatDictionary = new Dictionary<ulong, Quaternion>();

        /// <summary>
        /// Leaves m_sviewControl null, so the handlers that reach into it assume the other
        /// constructor was used.
        /// </summary>
        public FreeMoveDlg() {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the panel to the view. If the view is null, the panel stays inert and no listener,
        /// dragger or saved state is set up.
        /// </summary>
        public FreeMoveDlg(SViewControl sviewControl) {
            InitializeComponent();
            if (sviewControl == null)
                return;
            m_sviewControl = sviewControl;
            m_freeMoveListener = new FreeMoveListener(this);
            if (null == m_freeMoveListener)
                m_freeMoveListener = new FreeMoveListener(this);

            // Registers the listener on the view's selector; CloseDlg removes this same instance.
            m_sviewControl.Selector.AddListener(m_freeMoveListener);

            InitComponentContent();
            // A null argument means no reference element comes from the argument; the current
            // selection decides what is bound.
            CreateDragger(null);

            // The values read here are what CloseDlg restores, so anything later in the session
            // that changes pre-select or render mode is reverted on close.
            m_isPreSelect = m_sviewControl.IsPreSelect;
            SViewDesignerParameters parameters = 
                m_sviewControl.GetDesignerParameters();
            if (null != parameters) {
                m_nRenderMode = parameters.RenderMode;
            }
        }

        private void InitComponentContent() {
            // Shows the name of the selector's current shape only when that shape is a model.
            SModel model = m_sviewControl.Selector.GetShape() as SModel;
            if (null != model) {
                SetObjectName(model.GetName());
            }

            // Items 0–2 are the world-aligned X, Y and Z directions, and item 3 is "reference
            // elements". Many methods test SelectedIndex == 3 to switch to binding by edge, face
            // or line.
            dragDirValue.Items.Add(ControlResource.FindString("xaxis"));
            dragDirValue.Items.Add(ControlResource.FindString("yaxis"));
            dragDirValue.Items.Add(ControlResource.FindString("zaxis"));
            dragDirValue.Items.Add(ControlResource.FindString("refElements"));

            dragDirValue.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds its own model list from the raw selection rather than taking one. Non-model
        /// shapes are removed from the selector, an undo record titled with the first model's name
        /// is opened, and the models are bound with the reference point chosen in refObjValue.
        /// </summary>
        protected void BindDragger(int nType) {
            if (null == m_sviewControl)
                return;
            UnBindDragger();

            List<SShape> shapes = m_sviewControl.Selector.GetShapes();
            int nCount = shapes.Count();
            if (nCount <= 0)
                return;

            //Model和重构后的角面顶点都是Shape，所以此处需要区分开
            List<SModel> modelList = new List<SModel>();
            // Non-model shapes are collected and removed after the loop, so the list being
            // iterated is not modified while the loop runs.
            List<SShape> shapeList = new List<SShape>();
            for (int i = 0; i < nCount; i++) {
                SModel model = shapes[i] as SModel;
                if (null == model) {
                    shapeList.Add(shapes[i]);
                    continue;
                }
                modelList.Add(model);
            }
            int nListCount = shapeList.Count; ;
            for (int i = 0; i < nListCount; i++) {
                m_sviewControl.Selector.RemoveShape(shapeList[i]);
            }

            nCount = modelList.Count;
            if (nCount <= 0)
                return;

            // The record is opened before EditInstance, so each model is registered with this
            // record.
            m_sviewControl.GetUnDoRecorder().BeginRecord(
                ControlResource.FindString("UndoName_Freemove") + "-"
                + modelList[0].GetName());
            string strModelNames = "";
            SModel[] models = new SModel[nCount];
            for (int i = 0; i < nCount; i++) {
                models[i] = modelList[i];
                if (null != models[i]) {
                    m_sviewControl.GetUnDoRecorder().EditInstance(models[i]);
                    strModelNames += models[i].GetName();
                    if (i != nCount - 1)
                        strModelNames += ",";
                }
            }

            // Maps the reference combo text to a reference point: "part" gives the mass centre,
            // "worldAxis" gives the world centre, and "global" or any other text keeps the model
            // reference point.
            int nReferencePointType = (int)SModelManager.DraggerReferencePointType
                .ReferencePoint_Model;
            if (refObjValue.SelectedValue.ToString()
                == ControlResource.FindString("part"))
                nReferencePointType = (int)SModelManager.DraggerReferencePointType
                .ReferencePoint_MassCenter;
            else if (refObjValue.SelectedValue.ToString()
                == ControlResource.FindString("worldAxis"))
                nReferencePointType = (int)SModelManager.DraggerReferencePointType
                .ReferencePoint_WorldCenter;

            SetObjectName(strModelNames);
            // A positive handle means success; the last model of the array then becomes
            // m_draggerModel.
            m_modelDragger = m_sviewControl.DraggerManager.BindDragger(models, nType,
                nReferencePointType);
            if (m_modelDragger > 0) {
                m_draggerModel = models[nCount - 1];
            }

            // Every bind installs a fresh callback delegate, held in draggerCB, before the dragger
            // can report drags.
            draggerCB = new CLIDRAGGERCB(DraggerCBFunction);
            GC.KeepAlive(draggerCB);
            m_sviewControl.DraggerManager.SetDraggerCB(draggerCB);
            // When azimuth-only is checked, the dragger reports that models must not move; the
            // typed-edit handlers and RecAnimation follow the same flag.
            m_sviewControl.DraggerManager.SetMoveModelStatus(
                !(bool)azimuthOnly.IsChecked);
        }

        /// <summary>
        /// Resets the starting pose to identity, releases any bound dragger and disables the pivot
        /// box. Both bind paths call this first, so at most one dragger is bound at a time.
        /// </summary>
        public void UnBindDragger() {
            m_beginDraggerMatrix = Matrix3x4.IDENTITY;

            if (m_modelDragger > 0) {
                m_sviewControl.DraggerManager.UnBindDragger(m_modelDragger);
                m_modelDragger = 0;
                m_draggerModel = null;
            }
            rotPointValue.IsEnabled = false;
        }

        /// <summary>
        /// Native dragger callback. A drag step with no open undo record opens one covering all
        /// selected models, which handles drags that start after a previous DragEnd closed the
        /// record. Drag steps and drag end record animation, a change event refreshes the readouts,
        /// and the handle name keeps the direction combo in sync.
        /// </summary>
        private void DraggerCBFunction(ref int nType, ref string strDraggerName) {
            if (null != draggerCB) {
                // IsRecording guards against opening a second record on every drag step of the
                // same drag.
                if (nType == DraggerCB_Dragging &&
                    !m_sviewControl.GetUnDoRecorder().IsRecording()) {
                    List<SShape> shapes = m_sviewControl.Selector.GetShapes();
                    int nCount = shapes.Count();
                    if (nCount > 0) {
                        m_sviewControl.GetUnDoRecorder().BeginRecord(
                            ControlResource.FindString("UndoName_Freemove") + "-"
                            + shapes[0].GetName());
                        for (int i = 0; i < nCount; i++) {
                            SModel model = shapes[i] as SModel;
                            if (null != model) {
                                m_sviewControl.GetUnDoRecorder().EditInstance(model);
                            }
                        }
                    }
                }
                if (nType == DraggerCB_Dragging ||
                    nType == DraggerCB_DragEnd) {
                    // Animation is not recorded while the view reports mouse-wheel activity.
                    if (!m_sviewControl.IsMouseWheeling) {
                        RecAnimation(true);
                    }
                }
                else if (nType == DraggerCB_Changed) {
                    UpdateUIContent();
                }
                // Example: grabbing the "YRotate" ring selects index 1 (Y axis); handle names that
                // match none of these leave the combo unchanged.
                if (strDraggerName == "XAxis" || strDraggerName == "XRotate") {
                    dragDirValue.SelectedIndex = 0;
                }
                else if (strDraggerName == "YAxis" || strDraggerName == "YRotate") {
                    dragDirValue.SelectedIndex = 1;
                }
                else if (strDraggerName == "ZAxis" || strDraggerName == "ZRotate") {
                    dragDirValue.SelectedIndex = 2;
                }

                // Closes the record opened at the start of the drag, so each drag becomes one undo
                // step.
                if (nType == DraggerCB_DragEnd) {
                    m_sviewControl.GetUnDoRecorder().EndRecord(true,true);
                }
            }
        }

        public void SetObjectName(string strObjName) {
            objName.Text = strObjName;
        }

        /// <summary>
        /// Rebuilds the dragger for the current mode. shapes is only consulted for a single
        /// reference element while the combo is on index 3, and for restoring whole-shape picking
        /// when no model remains.
        /// </summary>
        public void CreateDragger(SShape[] shapes) {
            // The pose is read before unbinding so that, in azimuth-only mode, the new dragger can
            // be put back where the old one was.
            Vector3 pos = m_sviewControl.DraggerManager.GetDraggerPosition();
            Quaternion rot = m_sviewControl.DraggerManager.GetDraggerOrientation();
            if (null == m_sviewControl)
                return;
            UnBindDragger();
            int nSelectNum = 0;
            if (null != shapes) {
                nSelectNum = shapes.Length;
            }
            SEdge selectEdge = null;
            SFace selectFace = null;
            SLine selectLine = null;
            // A reference element is taken only with index 3 and exactly one picked shape. The
            // fields below are overwritten only by non-null picks, so earlier picks stay until
            // refObjValue_SelectionChanged clears them.
            if (dragDirValue.SelectedIndex == 3 &&
                nSelectNum == 1) {
                selectEdge = shapes[0] as SEdge;
                selectFace = shapes[0] as SFace;
                selectLine = shapes[0] as SLine;
            }
            if (null != selectEdge) {
                m_selectEdge = selectEdge;
            }
            if (null != selectFace) {
                m_selectFace = selectFace;
            }
            if (null != selectLine) {
                m_selectLine = selectLine;
            }
            // Prunes the selection to plain, non-top models; with none left, nothing is bound.
            List<SModel> models = RemoveUnRelated();
            if (models.Count <= 0) {
                if (null != shapes) {
                    // This runs only when shapes were passed in; picking returns to whole shapes,
                    // one at a time.
                    m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
                    m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
                    m_sviewControl.IsMultiSelect = false;
                }
                return;
            }

            // Type choice: index 3 with rotate unchecked gives Twirl, otherwise Ball; other
            // indices give FreeRotate when rotate is checked and FreeMove otherwise.
            int nBindDraggerType = 
                (int)SModelManager.DraggerType.DraggerType_FreeMove;
            if (dragDirValue.SelectedIndex == 3) {
                //选中边、面、线做参考坐标系
                if (rotate.IsChecked == false) {
                    nBindDraggerType =
                        (int)SModelManager.DraggerType.DraggerType_FreeRotate_Twirl;
                }
                else {
                    nBindDraggerType =
                        (int)SModelManager.DraggerType.DraggerType_FreeRotate_Ball;
                }
                // Without any reference element there is no axis to orient the Twirl or Ball
                // dragger, so nothing is bound.
                if (null == m_selectEdge && null == m_selectFace && null == m_selectLine)
                    return;
            }
            else {
                if (rotate.IsChecked == true) {
                    nBindDraggerType =
                        (int)SModelManager.DraggerType.DraggerType_FreeRotate;
                }
            }

            BindDragger(nBindDraggerType, models);

            // In azimuth-only mode the new dragger keeps the old dragger's position and
            // orientation.
            if ((bool)azimuthOnly.IsChecked) {
                if (null != pos)
                    m_sviewControl.DraggerManager.SetDraggerPosition(pos);
                if (null != rot)
                    m_sviewControl.DraggerManager.SetDraggerOrientation(rot.GetAixsValue());
            }

            // For Twirl and Ball draggers, the axis and centre come from the reference element in
            // its own model's coordinates. When more than one element is set, the later block
            // wins, so a line beats a face and a face beats an edge.
            if (nBindDraggerType == (int)SModelManager.DraggerType
                .DraggerType_FreeRotate_Twirl ||
                nBindDraggerType == (int)SModelManager.DraggerType
                .DraggerType_FreeRotate_Ball) {
                Vector3 normal = new Vector3();
                Vector3 pos2 = new Vector3();
                SModel selectModel = null;
                bool bGotShapeData = false;

                if (null != m_selectEdge) {
                    selectModel = m_sviewControl.ModelManager
                        .GetModel(m_selectEdge);
                    bGotShapeData = m_selectEdge.GetDirection(normal);

                    Vector3 startPoint = new Vector3();
                    Vector3 endPoint = new Vector3();
                    m_selectEdge.GetLineStartEndPnt(startPoint, endPoint);
                    // Midpoint of the edge: start (0,0,0) and end (2,4,0) give (1,2,0).
                    pos2 = endPoint.Add(startPoint);
                    pos2 = pos2.Divide(2);
                }
                if (null != m_selectFace) {
                    selectModel = m_sviewControl.ModelManager
                        .GetModel(m_selectFace);
                    // GetOriginNormal fills both the centre point and the normal; its return value
                    // decides whether the dragger stays bound.
                    bGotShapeData = m_selectFace.GetOriginNormal(pos2, normal);
                }
                if (null != m_selectLine) {
                    selectModel = m_sviewControl.ModelManager
                        .GetModel(m_selectLine);
                    Vector3 startPoint = m_selectLine.GetStartPoint();
                    Vector3 endPoint = m_selectLine.GetEndPoint();
                    // The line direction is normalised, so the line's length does not affect the
                    // axis.
                    normal = endPoint.Sub(startPoint);
                    normal.Normalize();
                    pos2 = endPoint.Add(startPoint);
                    pos2 = pos2.Divide(2);
                    bGotShapeData = true;
                }

                if (bGotShapeData) {
                    if (null != selectModel) {
                        // The normal is a direction, so only the rotation part of the world
                        // transform is applied; the centre point gets the full transform,
                        // translation included.
                        normal = selectModel.GetWorldTransform()
                            .ToMatrix3().Multiply(normal);
                        pos2 = selectModel.GetWorldTransform()
                            .Multiply(pos2);
                    }
                    m_sviewControl.DraggerManager.SetDraggerOrientation(normal);
                    m_sviewControl.DraggerManager.SetDraggerPosition(pos2);

                    // The combo gains an entry such as "Edge:<id>" only once per element, and that
                    // entry is selected. The name matches none of the item names
                    // refObjValue_SelectionChanged compares against.
                    string selectName = "";
                    if (null != m_selectEdge) {
                        selectName = "Edge:" +
                        m_selectEdge.GetID().ToString();
                    }
                    if (null != m_selectFace) {
                        selectName = "Face:" +
                        m_selectFace.GetID().ToString();
                    }
                    if (null != m_selectLine) {
                        selectName = "Line:" +
                        m_selectLine.GetID().ToString();
                    }
                    if (refObjValue.Items.Contains(selectName) == false) {
                        refObjValue.Items.Add(selectName);
                        refObjValue.SelectedItem = selectName;
                    }
                    m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
                    m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
                    m_sviewControl.IsMultiSelect = false;

                    // The dragger's local Z is now the element's axis, so typed angles use local
                    // Z, which m_beginDraggerMatrix maps to the normal.
                    vecDirValue.Content = "0.00,0.00,1.00";
                }
                else {
                    // Without shape data, the dragger bound above is released.
                    UnBindDragger();
                }
            }
            // Rotating about the model origin places the pivot at the world position of the last
            // model.
            if (dragDirValue.SelectedIndex != 3 && rotate.IsChecked == true) {
                if ((bool)cbRotAlongOrigin.IsChecked) {
                    m_sviewControl.DraggerManager.SetDraggerPosition(models[models.Count - 1]
                        .GetWorldPosition());
                }
            }
            // The pose is re-read after every adjustment above and becomes the new starting pose
            // for the readouts and typed edits. SetPivot also fills the pivot text box from it.
            pos = m_sviewControl.DraggerManager.GetDraggerPosition();
            rot = m_sviewControl.DraggerManager.GetDraggerOrientation();
            if (null != pos && null != rot) {
                m_beginDraggerMatrix.SetRotation(rot.RotationMatrix());
                m_beginDraggerMatrix.SetTranslation(pos);

                SetPivot(pos);
            }

            // A new binding starts without parent begin values, so RecAnimation uses the
            // child-only overload until a typed edit fills the dictionaries.
            m_posDictionary.Clear();
            m_quatDictionary.Clear();
            // The pivot box can be edited only when rotating about an X, Y or Z axis.
            if (dragDirValue.SelectedIndex != 3 && rotate.IsChecked == true) {
                rotPointValue.IsEnabled = true;
            }
            else {
                rotPointValue.IsEnabled = false;
            }
        }

        /// <summary>
        /// 删除选择集中的非model选项
        /// </summary>
        protected List<SModel> RemoveUnRelated() {
            // Returns the selected shapes whose runtime type is exactly SModel (subclasses
            // excluded) and that are not the top model. The current reference edge, face or line
            // stays selected but is not returned, and every other shape is removed from the
            // selector. Example: a selection {top model, part A, reference face F, edge E} returns
            // [A], removes the top model and E, and keeps F.
            List<SModel> modelList = new List<SModel>();

            List<SShape> shapes = m_sviewControl.Selector.GetShapes();
            int nCount = shapes.Count();
            if (nCount <= 0)
                return modelList;
            //Model和重构后的角边/线/面都是Shape，所以此处需要区分开
            List<SShape> shapeList = new List<SShape>();
            for (int i = 0; i < nCount; i++) {
                SModel model = shapes[i] as SModel;
                SEdge edge = shapes[i] as SEdge;
                SFace face = shapes[i] as SFace;
                SLine line = shapes[i] as SLine;

                if (null != edge && edge == m_selectEdge) {
                    continue;
                }
                if (null != face && face == m_selectFace) {
                    continue;
                }
                if (null != line && line == m_selectLine) {
                    continue;
                }
                if (null == model) {
                    shapeList.Add(shapes[i]);
                    continue;
                }
                if (model.GetType().Equals(typeof(SModel))
                    && model != m_sviewControl.GetTopModel()) {
                    modelList.Add(model);
                    continue;
                }
                shapeList.Add(shapes[i]);
            }
            int nListCount = shapeList.Count; ;
            for (int i = 0; i < nListCount; i++) {
                m_sviewControl.Selector.RemoveShape(shapeList[i]);
            }

            return modelList;
        }

        /// <summary>
        /// Same binding steps as the other overload, but it takes an already pruned list and gives
        /// the undo record a title without a model name.
        /// </summary>
        protected void BindDragger(int nType, List<SModel> modelList){
            int nCount = modelList.Count;
            if (nCount <= 0)
                return;

            m_sviewControl.GetUnDoRecorder().BeginRecord(
                ControlResource.FindString("UndoName_Freemove"));
            string strModelNames = "";
            SModel[] models = new SModel[nCount];
            for (int i = 0; i < nCount; i++) {
                models[i] = modelList[i];
                if (null != models[i]) {
                    m_sviewControl.GetUnDoRecorder().EditInstance(models[i]);
                    strModelNames += models[i].GetName();
                    if (i != nCount - 1)
                        strModelNames += ",";
                }
            }

            int nReferencePointType = (int)SModelManager.DraggerReferencePointType
                .ReferencePoint_Model;
            if (refObjValue.SelectedValue.ToString()
                == ControlResource.FindString("part"))
                nReferencePointType = (int)SModelManager.DraggerReferencePointType
                .ReferencePoint_MassCenter;
            else if (refObjValue.SelectedValue.ToString()
                == ControlResource.FindString("worldAxis"))
                nReferencePointType = (int)SModelManager.DraggerReferencePointType
                .ReferencePoint_WorldCenter;
            SetObjectName(strModelNames);
            m_modelDragger = m_sviewControl.DraggerManager.BindDragger(models, nType,
                nReferencePointType);
            if (m_modelDragger > 0) {
                m_draggerModel = models[nCount - 1];
            }

            draggerCB = new CLIDRAGGERCB(DraggerCBFunction);
            GC.KeepAlive(draggerCB);
            m_sviewControl.DraggerManager.SetDraggerCB(draggerCB);
            m_sviewControl.DraggerManager.SetMoveModelStatus(!(bool)azimuthOnly.IsChecked);
        }

        /// <summary>
        /// Refreshes the readouts from the current dragger pose relative to m_beginDraggerMatrix;
        /// it needs a bound dragger with a model.
        /// </summary>
        public void UpdateUIContent() {
            if (m_modelDragger == 0)
                return;
            if (null == m_draggerModel)
                return;
            Matrix3x4 draggerMatrix = new Matrix3x4();
            draggerMatrix.SetRotation(m_sviewControl.DraggerManager
                .GetDraggerOrientation().RotationMatrix());
            draggerMatrix.SetTranslation(m_sviewControl.DraggerManager
                .GetDraggerPosition());

            if (rotate.IsChecked == true) {
                // Relative transform begin⁻¹ × current, so the angle and axis shown are expressed
                // in the starting frame.
                Matrix3x4 mtMatrix = m_beginDraggerMatrix.Inverse()
                    .Multiply(draggerMatrix);
                float angle = 0;
                Vector3 rotAxis = new Vector3();
                GetAngleAxis(mtMatrix, ref angle, ref rotAxis);
                rotAngleValue.Text = angle.ToString("f2");
                string strDir = rotAxis.m_x.ToString("f2") + "," +
                    rotAxis.m_y.ToString("f2") + "," +
                    rotAxis.m_z.ToString("f2");
                vecDirValue.Content = strDir;
            }
            else {
                // In move mode the world displacement is split into a length and a direction, and
                // the direction is turned into the starting frame. Example: a start at (1,0,0)
                // with identity rotation and a current position of (1,3,4) show 5.00 and
                // "0.00,0.60,0.80".
                Vector3 draggerTrans = draggerMatrix.Translation();
                Vector3 insTrans = m_beginDraggerMatrix.Translation();
                Vector3 vDis = new Vector3();
                vDis.m_x = draggerTrans.m_x - insTrans.m_x;
                vDis.m_y = draggerTrans.m_y - insTrans.m_y;
                vDis.m_z = draggerTrans.m_z - insTrans.m_z;
                float distance = vDis.Length();
                Vector3 vDirection = vDis.Normalized();
                vDirection = m_beginDraggerMatrix.ToMatrix3().Inverse()
                    .Multiply(vDirection);
                string strDir = vDirection.m_x.ToString("f2") + "," +
                    vDirection.m_y.ToString("f2") + "," +
                    vDirection.m_z.ToString("f2");
                offsetDisValue.Text = distance.ToString("f2");
                vecDirValue.Content = strDir;
            }
        }

        /// <summary>
        /// Converts the rotation part of the matrix to a quaternion and reads its axis into
        /// rotAxis. The angle comes back through a natively allocated float, which is read and
        /// freed here.
        /// </summary>
        private void GetAngleAxis(Matrix3x4 matrix, ref float fAngle, ref Vector3 rotAxis) {
            Quaternion rot = new Quaternion(matrix.ToMatrix3());
            SWIGTYPE_p_float pAngle = M3D.new_floatp();
            M3D.floatp_assign(pAngle, 1);
            rot.GetValue(rotAxis, pAngle);
            fAngle = M3D.floatp_value(pAngle);
            M3D.delete_floatp(pAngle);
        }

        /// <summary>
        /// Only reports Close to the subscriber; the teardown happens in CloseDlg.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            resultEvent(this, (int)ResultType.Close);
        }

        /// <summary>
        /// Releases the dragger and listener, closes any open undo record, and restores the
        /// pre-select flag and render mode saved by the constructor.
        /// </summary>
        public void CloseDlg() {
            if (null == m_sviewControl)
                return;
            UnBindDragger();
            m_sviewControl.Selector.RemoveListener(m_freeMoveListener);
            m_freeMoveListener = null;
            m_sviewControl.GetUnDoRecorder().EndRecord(true);
            m_sviewControl.IsPreSelect = m_isPreSelect;
            SViewDesignerParameters parameters = m_sviewControl.GetDesignerParameters();
            if (null != parameters) {
                parameters.RenderMode = m_nRenderMode;
            }
        }

        /// <summary>
        /// Switches the panel to rotation: the offset box is locked, the angle box is unlocked, and
        /// both are zeroed.
        /// </summary>
        private void rotate_Click(object sender, RoutedEventArgs e) {
            if (dragDirValue.SelectedIndex != 3) {
                azimuthOnly.IsEnabled = true;
            }
            else {//选择父件做参考坐标系时
                azimuthOnly.IsEnabled = false;
            }
            offsetDisValue.Text = "0.00";
            offsetDisValue.IsEnabled = false;
            rotAngleValue.Text = "0.00";
            rotAngleValue.IsEnabled = true;

            // The pose is captured before rebuilding. With an X, Y or Z axis and no rotation about
            // the origin, the new rotate dragger stays where the old one was.
            Vector3 pos = m_sviewControl.DraggerManager.GetDraggerPosition();
            Quaternion rot = m_sviewControl.DraggerManager.GetDraggerOrientation();

            CreateDragger(null);
            if (dragDirValue.SelectedIndex != 3) {
                if (cbRotAlongOrigin.IsChecked == false) {
                    if (null != pos && null != rot) {
                        m_sviewControl.DraggerManager.SetDraggerOrientation(rot);
                        m_sviewControl.DraggerManager.SetDraggerPosition(pos);
                    }
                }
            }
            // Rotating about the model origin only applies to X, Y and Z axes, not to reference
            // elements.
            if (dragDirValue.SelectedIndex == 3) {
                cbRotAlongOrigin.IsEnabled = false;
            }
            else {
                cbRotAlongOrigin.IsEnabled = true;
            }
        }

        /// <summary>
        /// Switches the panel to translation, resets the direction to X, unlocks the offset box and
        /// locks the angle box.
        /// </summary>
        private void move_Click(object sender, RoutedEventArgs e) {
            if (dragDirValue.SelectedIndex != 3) {
                azimuthOnly.IsEnabled = true;
            }
            else {//选择父件做参考坐标系时
                azimuthOnly.IsEnabled = false;
            }
            vecDirValue.Content = "1.00,0.00,0.00";
            offsetDisValue.Text = "0.00";
            offsetDisValue.IsEnabled = true;
            rotAngleValue.Text = "0.00";
            rotAngleValue.IsEnabled = false;

            Vector3 pos = m_sviewControl.DraggerManager.GetDraggerPosition();
            Quaternion rot = m_sviewControl.DraggerManager.GetDraggerOrientation();

            // For X, Y and Z axes the old pose is always restored, whatever the origin check box
            // says.
            CreateDragger(null);
            if (dragDirValue.SelectedIndex != 3) {
                if (null != pos && null != rot) {
                    m_sviewControl.DraggerManager.SetDraggerOrientation(rot);
                    m_sviewControl.DraggerManager.SetDraggerPosition(pos);
                }
            }
            cbRotAlongOrigin.IsEnabled = false;
        }

        /// <summary>
        /// Sends the selected models' current placements to the animation API. bAddNewFrame is true
        /// for dragger events and false for typed edits. Nothing is recorded in azimuth-only mode,
        /// without a dragger model, or when recording is disabled.
        /// </summary>
        public void RecAnimation(bool bAddNewFrame = true){
            if ((bool)azimuthOnly.IsChecked) {
                return;
            }
            showMessageEvent?.Invoke("");
            if (null == m_draggerModel || null == m_sviewControl) {
                return;
            }
            if (null == m_sviewControl.AnimationAPI) {
                return;
            }
            if (false == m_sviewControl.AnimationAPI.IsEnableRec()) {
                return;
            }
            List<SShape> shapes = m_sviewControl.Selector.GetShapes();
            int nCount = shapes.Count;
            if (nCount <= 0) {
                return;
            }

            // The pivot is the dragger position in the local frame of the last selected shape when
            // that shape is a model, otherwise zero; every recorded model gets this same offset.
            Vector3 offset = new Vector3(0, 0, 0);
            SModel selectedModel = shapes[nCount - 1] as SModel;
            if (null != selectedModel) {
                offset = m_sviewControl.DraggerManager
                    .GetDraggerPosition();
                offset = selectedModel.GetWorldTransform()
                                    .ToMatrix4().Inverse().Multiply(offset);
            }

            ArrayList unRelatedModels = new ArrayList();
            ArrayList strPaths = new ArrayList();
            ArrayList strModelNames = new ArrayList();
            ArrayList parentBeginPos = new ArrayList();
            ArrayList parentBeginQuat = new ArrayList();
            ArrayList attrs = new ArrayList();
            ArrayList parentAttrs = new ArrayList();
            ArrayList parentOffset = new ArrayList();
            for (int i = 0; i < nCount; i++) {
                SModel model = shapes[i] as SModel;
                if (null != model) {
                    CLIAniPoint parentOffsetX = new CLIAniPoint();
                    CLIAniPoint InsBeginPos = new CLIAniPoint();
                    CLIAniQuat InsBeginQuat = new CLIAniQuat();
                    CLIAniPoint parentBeginPosX = new CLIAniPoint();
                    CLIAniQuat parentBeginQuatX = new CLIAniQuat();

                    String path = model.GetPath();
                    String strPath = m_sviewControl.AnimationAPI
                        .ConvertPlcPathToSAPlcPath(path,
                        (int)AnimationDesignerCLI.CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE,
                        AnimationDesignerCLI.CLITargetObjectType.INS);
                    //无法录制到非当前动画的其他构件
                    if (false == m_sviewControl.AnimationAPI
                        .IsInsCanRecToCurAni(strPath)) {
                        unRelatedModels.Add(model.GetName());
                        continue;
                    }
                    strPaths.Add(strPath);
                    String modelName = model.GetName();
                    strModelNames.Add(modelName);

                    parentOffsetX.X = offset.m_x;
                    parentOffsetX.Y = offset.m_y;
                    parentOffsetX.Z = offset.m_z;
                    Matrix3x4 insMatrix = model.GetPlcMatrix();
                    Vector3 vTranslation = insMatrix.Translation();
                    Quaternion quat = insMatrix.Rotation();
                    Vector3 vScale = insMatrix.Scale();

                    // The translation is divided by the X scale on all three axes. Example:
                    // translation (10,20,30) with X scale 2 gives (5,10,15).
                    InsBeginPos.X = vTranslation.m_x / vScale.m_x;
                    InsBeginPos.Y = vTranslation.m_y / vScale.m_x;
                    InsBeginPos.Z = vTranslation.m_z / vScale.m_x;

                    InsBeginQuat.X = quat.m_x;
                    InsBeginQuat.Y = quat.m_y;
                    InsBeginQuat.Z = quat.m_z;
                    InsBeginQuat.W = quat.m_w;

                    // Parent begin values are looked up by model ID only when a typed edit has
                    // filled the dictionaries; the rotation dictionary is read under the same
                    // condition.
                    if (m_posDictionary.Count != 0) {
                        Vector3 originalBeh = m_posDictionary[model.GetID()];
                        parentBeginPosX.X = originalBeh.m_x / vScale.m_x;
                        parentBeginPosX.Y = originalBeh.m_y / vScale.m_x;
                        parentBeginPosX.Z = originalBeh.m_z / vScale.m_x;

                        Quaternion originalBehQuat = m_quatDictionary[model.GetID()];
                        parentBeginQuatX.X = originalBehQuat.m_x;
                        parentBeginQuatX.Y = originalBehQuat.m_y;
                        parentBeginQuatX.Z = originalBehQuat.m_z;
                        parentBeginQuatX.W = originalBehQuat.m_w;

                        parentBeginPos.Add(parentBeginPosX);
                        parentBeginQuat.Add(parentBeginQuatX);
                    }
                    // attrs collects the current placement positions and parentAttrs the current
                    // placement rotations, in the same order as strPaths.
                    attrs.Add(InsBeginPos);
                    parentAttrs.Add(InsBeginQuat);
                    parentOffset.Add(parentOffsetX);
                }
            }
            if (unRelatedModels.Count > 0) {
                string strMsg = ControlResource.FindString("CannotRecordToChildAnimation");
                string strModels = "";
                for (int i = 0; i < unRelatedModels.Count; i++) {
                    if (strModels == "") {
                        strModels = unRelatedModels[i] as string;
                    }
                    else {
                        strModels += "," + unRelatedModels[i];
                    }
                }
                // The message is the comma-joined names followed by the resource text, for example
                // "A,B" plus that text.
                strMsg = strModels + strMsg;
                if (strMsg != "") {
                    showMessageEvent?.Invoke(strMsg);
                }
            }

            if (strPaths.Count <= 0) {
                return;
            }
            // The current behaviour action is registered with the undo recorder before recording
            // changes it.
            CLISBehaviorAction selAction = m_sviewControl.AnimationAPI.GetCurBehaviorAction();
            if (null != selAction) {
                m_sviewControl.GetUnDoRecorder().EditBehaviorAction(selAction);
            }
            // With parent begin values the richer overload is used; otherwise the shorter overload
            // records without them.
            if (parentBeginPos.Count > 0 && parentBeginQuat.Count > 0) {
                m_sviewControl.AnimationAPI.RecInsPosRot(strPaths, strModelNames,
                    parentBeginPos, attrs, parentBeginQuat, parentAttrs,
                    parentOffset,
                    bAddNewFrame, true, null);
            }
            else {//在子对象做自由移动，忽略父件运动改变量
                m_sviewControl.AnimationAPI.RecInsPosRot(strPaths, strModelNames,
                    attrs, parentAttrs, parentOffset,
                    bAddNewFrame, true, null);
            }
        }

        /// <summary>
        /// Refills the reference combo and the pick mode for the new direction, then resets the
        /// direction text, which check boxes are enabled, and the value boxes.
        /// </summary>
        private void dragDirValue_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The X, Y and Z reference choices are loaded on first use (empty combo) or when
            // leaving "reference elements" for an axis; picking returns to whole shapes, one at a
            // time.
            if (refObjValue.Items.Count == 0 ||
                (e.RemovedItems != null && e.RemovedItems.Count == 1 &&
                e.RemovedItems[0].Equals(ControlResource.FindString("refElements")) &&
                dragDirValue.SelectedIndex != 3)) {
                refObjValue.Items.Clear();
                refObjValue.Items.Add(ControlResource.FindString("global"));
                refObjValue.Items.Add(ControlResource.FindString("part"));
                refObjValue.Items.Add(ControlResource.FindString("worldAxis"));
                m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
                m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
                m_sviewControl.IsMultiSelect = false;
                refObjValue.SelectedIndex = 0;
            }
            else if (dragDirValue.SelectedIndex == 3) {
                refObjValue.Items.Clear();
                refObjValue.Items.Add(ControlResource.FindString("selectLine"));
                refObjValue.Items.Add(ControlResource.FindString("selectFace"));
                refObjValue.Items.Add(ControlResource.FindString("selectGeometry"));
                m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Geom_All;
                m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_LinearRing;
                m_sviewControl.IsMultiSelect = true;
                refObjValue.SelectedIndex = 0;

                if (!m_sviewControl.IsPreSelect)
                    m_sviewControl.IsPreSelect = true;
                SViewDesignerParameters parameters =
                    m_sviewControl.GetDesignerParameters();
                if (null != parameters && parameters.RenderMode != (int)ModeType.RenderMode_ELEMENT2D) {
                    parameters.RenderMode = (int)ModeType.RenderMode_ELEMENT2D;
                }
            }

            if (dragDirValue.SelectedIndex == 0) {
                vecDirValue.Content = "1.00,0.00,0.00";
            }
            else if (dragDirValue.SelectedIndex == 1) {
                vecDirValue.Content = "0.00,1.00,0.00";
            }
            else if (dragDirValue.SelectedIndex == 2) {
                vecDirValue.Content = "0.00,0.00,1.00";
            }
            else {
                vecDirValue.Content = "1.00,0.00,0.00";
            }

            if (dragDirValue.SelectedIndex != 3) {
                azimuthOnly.IsEnabled = true;
            }
            else {//选择父件和边、面、线做参考坐标系时
                azimuthOnly.IsEnabled = false;
            }

            //只有一二组件绕自己原点自转和Twirl方式才可用
            if (dragDirValue.SelectedIndex != 3) {
                if (rotate.IsChecked == true) {
                    cbRotAlongOrigin.IsEnabled = true;
                }
                else {
                    cbRotAlongOrigin.IsEnabled = false;
                }
            }
            else {
                cbRotAlongOrigin.IsEnabled = false;
            }

            offsetDisValue.Text = "0.00";
            rotAngleValue.Text = "0.00";

            // Entering or leaving "reference elements" needs a different dragger type, so the
            // dragger is rebuilt. Between X, Y and Z only the starting pose is reset, so the
            // readouts start again from zero.
            if ((e.RemovedItems != null && e.RemovedItems.Count == 1 &&
                e.RemovedItems[0].Equals(ControlResource.FindString("refElements"))) ||
                (e.AddedItems != null && e.AddedItems.Count == 1 &&
                e.AddedItems[0].Equals(ControlResource.FindString("refElements")))) {
                CreateDragger(null);
                return;
            }
            Vector3 pos = m_sviewControl.DraggerManager.GetDraggerPosition();
            Quaternion rot = m_sviewControl.DraggerManager.GetDraggerOrientation();
            if (null != pos && null != rot) {
                m_beginDraggerMatrix.SetRotation(rot.RotationMatrix());
                m_beginDraggerMatrix.SetTranslation(pos);
            }
        }

        /// <summary>
        /// Digit and minus keys reach the box, any other key except Enter is swallowed, and Enter
        /// applies the typed offset.
        /// </summary>
        private void offsetDisValue_KeyDown(object sender, KeyEventArgs e) {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || e.Key == Key.Subtract
                || e.Key == Key.OemMinus) {
                return;
            }
            else if (e.Key != Key.Return) {
                e.Handled = true;
                return;
            }

            string offset = offsetDisValue.Text;
            if (offset == "")
                return;
            List<SShape> shapes = m_sviewControl.Selector.GetShapes();
            int nCount = shapes.Count();
            if (nCount <= 0)
                return;
            List<SModel> models = RemoveUnRelated();
            nCount = models.Count;
            if (nCount <= 0)
                return;

            // The offset vector is the displayed direction rotated into world space by the
            // starting pose and scaled by the typed value. Example: "0.00,1.00,0.00" with identity
            // rotation and 5 gives (0,5,0).
            Vector3 offsetVec = new Vector3(0, 0, 0);
            float fOffset;
            if (!float.TryParse(offset, out fOffset))
                return;
            Vector3 dir = new Vector3(1, 0, 0);
            string[] strDir = vecDirValue.Content.ToString().Split(',');
            dir.m_x = float.Parse(strDir[0]);
            dir.m_y = float.Parse(strDir[1]);
            dir.m_z = float.Parse(strDir[2]);
            dir = m_beginDraggerMatrix.ToMatrix3().Multiply(dir);
            offsetVec = dir.Multiply(fOffset);
            // The models move only when the dragger's move-model status is on. The dictionaries
            // are cleared first, so they hold only the placements from just before this edit.
            if (m_sviewControl.DraggerManager.GetMoveModelStatus()) {
                m_posDictionary.Clear();
                m_quatDictionary.Clear();
                for (int i = 0; i < nCount; i++) {
                    SModel model = models[i];
                    if (null != model) {
                        Matrix3x4 insMatrix = model.GetPlcMatrix();
                        m_posDictionary.Add(model.GetID(), insMatrix.Translation());
                        m_quatDictionary.Add(model.GetID(), insMatrix.Rotation());

                        Matrix3x4 worldMatrix = model.GetWorldTransform();
                        // The world transform is shifted and then made relative to the parent,
                        // because SetPlcMatrix takes a matrix in the parent's frame.
                        worldMatrix = Translate(worldMatrix, offsetVec);
                        if (null != model.GetParent()) {
                            worldMatrix = model.GetParent().GetWorldTransform().Inverse()
                                .Multiply(worldMatrix);
                        }
                        model.SetPlcMatrix(worldMatrix);
                    }
                }
            }
            if (null == models[nCount - 1])
                return;
            Vector3 pos = m_sviewControl.DraggerManager.GetDraggerPosition();
            // The dragger follows by the same offset; no new keyframe is added, because
            // RecAnimation gets false.
            m_sviewControl.DraggerManager.SetDraggerPosition(pos.Add(offsetVec));
            m_sviewControl.Refresh();
            RecAnimation(false);
        }

        /// <summary>
        /// Same key filtering as the offset box; Enter rotates by the typed angle about the
        /// displayed axis.
        /// </summary>
        private void rotAngleValue_KeyDown(object sender, KeyEventArgs e) {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || e.Key == Key.Subtract
                || e.Key == Key.OemMinus) {
                return;
            }
            else if (e.Key != Key.Return) {
                e.Handled = true;
                return;
            }

            string offset = rotAngleValue.Text;
            if (offset == "")
                return;
            List<SShape> shapes = m_sviewControl.Selector.GetShapes();
            int nCount = shapes.Count();
            if (nCount <= 0)
                return;

            float fAngle = 0f;
            Vector3 rotAxis = new Vector3(0, 0, 0);
            if (!float.TryParse(offset, out fAngle))
                return;
            string[] strDir = vecDirValue.Content.ToString().Split(',');
            rotAxis.m_x = float.Parse(strDir[0]);
            rotAxis.m_y = float.Parse(strDir[1]);
            rotAxis.m_z = float.Parse(strDir[2]);
            // The axis is turned into world space by the starting pose. This handler uses the
            // whole selection without pruning it, so every selected model turns.
            rotAxis = m_beginDraggerMatrix.ToMatrix3().Multiply(rotAxis);
            Vector3 oldPivot = new Vector3(0, 0, 0);
            SModel selectModel = null;
            // The pivot is the dragger position when any selected shape is a model, and the world
            // origin otherwise.
            for (int i = nCount - 1; i >= 0; i--) {
                selectModel = shapes[i] as SModel;
                if (null != selectModel) {
                    break;
                }
            }
            if (null != selectModel)
                oldPivot = m_sviewControl.DraggerManager.GetDraggerPosition();
            if (m_sviewControl.DraggerManager.GetMoveModelStatus()) {
                for (int i = 0; i < nCount; i++) {
                    SModel model = shapes[i] as SModel;
                    if (null != model) {
                        Matrix3x4 insMatrix = model.GetPlcMatrix();
                        // Unlike the offset handler, entries are replaced per model rather than
                        // cleared, so entries for models no longer selected stay in the
                        // dictionaries.
                        if (m_posDictionary.ContainsKey(model.GetID()))
                            m_posDictionary.Remove(model.GetID());
                        m_posDictionary.Add(model.GetID(), insMatrix.Translation());
                        if (m_quatDictionary.ContainsKey(model.GetID()))
                            m_quatDictionary.Remove(model.GetID());
                        m_quatDictionary.Add(model.GetID(), insMatrix.Rotation());

                        Matrix3x4 worldMatrix = model.GetWorldTransform();
                        float oldAngle = 0f;
                        Vector3 oldAxis = new Vector3(0, 0, 0);
                        Matrix3x4 mtMatrix = new Matrix3x4();
                        // The rotation is built from angle and axis, passed through GetAngleAxis,
                        // and rebuilt from the angle and axis read back before it is applied about
                        // the pivot.
                        Quaternion rotation = new Quaternion(fAngle, rotAxis);
                        mtMatrix = mtMatrix.Multiply(
                            new Matrix3x4(rotation.RotationMatrix()));
                        GetAngleAxis(mtMatrix, ref oldAngle, ref oldAxis);
                        Quaternion quat = new Quaternion(oldAngle, oldAxis);
                        worldMatrix = Rotation(worldMatrix, quat, oldPivot);
                        if (null != model.GetParent()) {
                            worldMatrix = model.GetParent().GetWorldTransform().Inverse()
                                .Multiply(worldMatrix);
                        }
                        model.SetPlcMatrix(worldMatrix);
                    }
                }
            }

            Quaternion oldRotation = m_sviewControl.DraggerManager
                .GetDraggerOrientation();
            // The world axis is brought back into the starting frame and post-multiplied onto the
            // dragger's orientation, so the dragger turns about its own local axis.
            Vector3 rotOffset = m_beginDraggerMatrix.ToMatrix3().Inverse()
                .Multiply(rotAxis);
            Quaternion quaternion = new Quaternion(fAngle, rotOffset);
            oldRotation.FromRotationMatrix(oldRotation.RotationMatrix().Multiply(
                quaternion.RotationMatrix()));
            m_sviewControl.DraggerManager.SetDraggerOrientation(oldRotation);
            m_sviewControl.Refresh();
            RecAnimation(false);
        }

        /// <summary>
        /// 实例绕旋转中心旋转且动画对象为实例时的实例矩阵计算
        /// </summary>
        /// <param name="insMatrix">实例矩阵</param>
        /// <param name="rot">旋转参数</param>
        /// <param name="rotCenter">旋转中心</param>
        /// <returns>经过旋转后的在父件矩阵中实例矩阵</returns>
        private Matrix3x4 Rotation(Matrix3x4 insMatrix, Quaternion rot,
            Vector3 rotCenter) {
            // The axis and the pivot are moved into the model's local frame through the inverse of
            // the matrix. Then insMatrix × T(c) × R × T(c)⁻¹ turns the model about the local pivot
            // c. Example: a pivot at the model origin gives c = 0, so the result is insMatrix × R.
            Matrix3x4 worldMatrix = insMatrix.Inverse();
            Matrix3x4 translationMatrix = new Matrix3x4();
            Matrix3x4 rotationMatrix = new Matrix3x4();
            Vector3 vRotAxis = new Vector3();
            SWIGTYPE_p_float pAngle = M3D.new_floatp();
            M3D.floatp_assign(pAngle, 1);
            rot.GetValue(vRotAxis, pAngle);
            float rotAngle = M3D.floatp_value(pAngle);
            M3D.delete_floatp(pAngle);
            vRotAxis = worldMatrix.ToMatrix3().Multiply(vRotAxis);
            Quaternion quat = new Quaternion(rotAngle, vRotAxis);
            rotationMatrix.SetRotation(quat.RotationMatrix());
            Vector4 rotPos = new Vector4(rotCenter.m_x,
                rotCenter.m_y, rotCenter.m_z, 1);
            rotCenter = worldMatrix.Multiply(rotPos);
            translationMatrix.SetTranslation(rotCenter);
            //以零件局部坐标系为参考坐标系
            insMatrix = insMatrix.Multiply(translationMatrix).Multiply(rotationMatrix)
                .Multiply(translationMatrix.Inverse());

            return insMatrix;
        }

        /// <summary>
        /// 物料平移运动实例矩阵计算
        /// </summary>
        /// <param name="insMatrix">实例矩阵</param>
        /// <param name="trans">平移矢量参数</param>
        /// <returns>平移后的实例矩阵</returns>
        private Matrix3x4 Translate(Matrix3x4 insMatrix,
            Vector3 trans) {
            // Only the translation column changes; rotation and scale stay as they were. Example:
            // (1,2,3) plus (0,5,0) gives (1,7,3).
            Vector3 matrixTranslate = insMatrix.Translation();
            matrixTranslate.m_x += trans.m_x;
            matrixTranslate.m_y += trans.m_y;
            matrixTranslate.m_z += trans.m_z;
            insMatrix.SetTranslation(matrixTranslate);
            return insMatrix;
        }

        /// <summary>
        /// Applies the azimuth-only choice at once, so the next drag moves only the dragger or
        /// moves the models too.
        /// </summary>
        private void azimuthOnly_Click(object sender, RoutedEventArgs e) {
            if (null != m_sviewControl) {
                m_sviewControl.DraggerManager.SetMoveModelStatus(
                    !(bool)azimuthOnly.IsChecked);
            }
        }
        /// <summary>
        /// 参考坐标系下拉菜单过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refObjValue_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Both offset and direction are reset on every accepted change. Choosing an element
            // option clears the reference picks, releases the dragger and switches to multi-select
            // picking of lines (linear rings), nodes or polygons. Switching among global, part and
            // world axis rebuilds the dragger so the new reference point applies. Example: global
            // to part rebuilds, while selectLine to selectFace only changes the pick mode.
            if (null == refObjValue || refObjValue.SelectedItem == null ||
                e.AddedItems == null || e.RemovedItems == null)
                return;
            offsetDisValue.Text = "0.00";
            vecDirValue.Content = "1.00,0.00,0.00";
            int nAddedItemCount = e.AddedItems.Count;
            int nRemovedItemCount = e.RemovedItems.Count;
            string strPart = ControlResource.FindString("part");
            string strGlobal = ControlResource.FindString("global");
            string strWorldAxis = ControlResource.FindString("worldAxis");
            string strSelectLine = ControlResource.FindString("selectLine");
            string strSelectFace = ControlResource.FindString("selectFace");
            string strSelectComponent = ControlResource.FindString("selectGeometry");
            if (nAddedItemCount == 1) {
                int nNewPickShapeType = -1;
                int nNewPickGeoType = -1;
                if (e.AddedItems[0].Equals(strSelectLine)) {
                    nNewPickShapeType = HTPickShapeType.PickShape_Geom_All;
                    nNewPickGeoType = (int)SGeomShapeType.GeoType_LinearRing;
                }
                else if (e.AddedItems[0].Equals(strSelectFace)) {
                    nNewPickShapeType = HTPickShapeType.PickShape_Geom_Node;
                    nNewPickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
                }
                else if (e.AddedItems[0].Equals(strSelectComponent)) {
                    nNewPickShapeType =
                        HTPickShapeType.PickShape_Geom_Polygon;
                    nNewPickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
                }
                if (nNewPickShapeType != -1 && nNewPickGeoType != -1) {
                    m_selectEdge = null;
                    m_selectFace = null;
                    m_selectLine = null;
                    UnBindDragger();
                    m_sviewControl.PickShapeType = nNewPickShapeType;
                    m_sviewControl.PickGeoType = nNewPickGeoType;
                    m_sviewControl.IsMultiSelect = true;
                }
            }
            if (nAddedItemCount == 1 && nRemovedItemCount == 1) {
                if (e.AddedItems[0].Equals(strPart) ||
                    e.AddedItems[0].Equals(strGlobal) ||
                    e.AddedItems[0].Equals(strWorldAxis)) {

                    if (e.RemovedItems[0].Equals(strPart) ||
                    e.RemovedItems[0].Equals(strGlobal) ||
                    e.RemovedItems[0].Equals(strWorldAxis)) {
                        CreateDragger(null);
                    }
                }
            }
        }

        /// <summary>
        /// Focusing the name box returns picking to whole shapes, one at a time.
        /// </summary>
        private void objName_GotKeyboardFocus(object sender,
            KeyboardFocusChangedEventArgs e) {
            m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
            m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
            m_sviewControl.IsMultiSelect = false;
        }

        /// <summary>
        /// Rebuilding lets CreateDragger put the pivot at the model origin, or leave it where the
        /// rebuilt dragger first places it.
        /// </summary>
        private void cbRotAlongOrigin_Click(object sender, RoutedEventArgs e) {
            CreateDragger(null);
        }

        /// <summary>
        /// Also lets period and comma through, so coordinates such as "10,0,5" can be typed.
        /// </summary>
        private void rotPointValue_KeyDown(object sender, KeyEventArgs e) {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || e.Key == Key.Subtract
                || e.Key == Key.OemMinus
                || e.Key == Key.OemPeriod
                || e.Key == Key.OemComma) {
                return;
            }
            else if (e.Key != Key.Return) {
                e.Handled = true;
                return;
            }
            // Applies only when rotating about an X, Y or Z axis with the origin check box
            // available. The text must split into exactly three parts, each parsed as a float;
            // "10,0,5" moves the pivot to (10,0,5).
            if (dragDirValue.SelectedIndex != 3 && rotate.IsChecked == true &&
                cbRotAlongOrigin.IsEnabled) {
                Vector3 pos = new Vector3(1, 0, 0);
                string[] strPnt = rotPointValue.Text.ToString().Split(',');
                if (strPnt.Length == 3) {
                    pos.m_x = float.Parse(strPnt[0]);
                    pos.m_y = float.Parse(strPnt[1]);
                    pos.m_z = float.Parse(strPnt[2]);
                    m_sviewControl.DraggerManager.SetDraggerPosition(pos);
                    m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
                    m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
                    m_sviewControl.IsMultiSelect = false;

                    m_sviewControl.Refresh();
                }
            }
        }

        /// <summary>
        /// While the pivot box has focus, picks target 3D points with multi-select on.
        /// </summary>
        private void rotPointValue_GotFocus(object sender, RoutedEventArgs e) {
            m_sviewControl.PickShapeType = HTPickShapeType.PickShape_3DPoint;
            m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
            m_sviewControl.IsMultiSelect = true;
        }

        /// <summary>
        /// Moves the dragger to pos, writes pos into the pivot box with two decimals, and returns
        /// picking to whole shapes.
        /// </summary>
        public void SetPivot(Vector3 pos) {
            m_sviewControl.DraggerManager.SetDraggerPosition(pos);
            string strPnt = pos.m_x.ToString("f2") + "," + pos.m_y.ToString("f2") + "," +
                pos.m_z.ToString("f2");
            rotPointValue.Text = strPnt;
            m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
            m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
            m_sviewControl.IsMultiSelect = false;
        }

        private void rotPointValue_LostKeyboardFocus(object sender,
            KeyboardFocusChangedEventArgs e) {
            // Leaving the pivot box returns picking from 3D points to whole shapes, one at a time.
            m_sviewControl.PickShapeType = HTPickShapeType.PickShape_Shape;
            m_sviewControl.PickGeoType = (int)SGeomShapeType.GeoType_UnKnown;
            m_sviewControl.IsMultiSelect = false;
        }
    }
}
