/*
 * Records a snapshot of the current scene into the animation API, chosen by CaptureType: 1 records
 * the camera, 2 the placement and visibility of the selected models, 3 the visible section planes,
 * 4 all three in that order, and 5 goes to CaptureZoom. OnExecute reads the view control once into
 * _sviewControl, and every capture method then uses that field. The command closes after
 * capturing, unless no view control was found. The camera capture turns the viewer's eye and
 * orientation into a 4x4 view matrix whose last row holds a target point in place of the
 * translation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using MIROVIA.SView.Base;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Forms;


using SyriNex;

using MessageBox = System.Windows.MessageBox;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls.Primitives;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows.Ink;

namespace MIROVIA.SView.Plugin.AnimationCommand
{ 
    /// <summary>
    /// CaptureType must be set before execution; the default 0 matches no branch, so the command
    /// records nothing and only closes.
    /// </summary>
    class SCaptureCommand : SAsyncCommand
    {
        /// <summary>
        /// Set in OnExecute; the capture methods read it without fetching it again.
        /// </summary>
        private SViewControl _sviewControl = null;
        private int _captureType;
        public int CaptureType
        {
            get { return _captureType; }
            set { _captureType = value; }
        }
        /// <summary>
        /// All work runs synchronously in OnExecute; the async entry point does nothing.
        /// </summary>
        protected override void OnAsyncExecute(String[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
            {
                // Returns without calling Close, so with no view the command is left open.
                return;
            }
            if (_captureType == 1)
            {
                CaptureCamera();
            }
            else if (_captureType == 2)
            {
                CaptureSelect();
            }
            else if(_captureType == 3) 
            {
                CaptureSection();
            }
            else if (_captureType == 4)
            {
                // The combined capture runs camera, then selection, then section; each checks its
                // own preconditions, so an empty selection still lets the camera and section
                // planes be recorded.
                CaptureCamera();
                CaptureSelect();
                CaptureSection();
            }
            else if (_captureType == 5) 
            {
                CaptureZoom();
            } 
            this.Close();
        }

        /// <summary>
        /// Converts the viewer camera into the projection type, scene center, view matrix, aspect
        /// and screen size that RecCameraTargetRot takes; it does nothing when there is no
        /// animation API.
        /// </summary>
        private void CaptureCamera()
        {
            if (_sviewControl.AnimationAPI == null)
                return;

            Vector3 eye = new Vector3(0, 0, 0);
            Vector3 target = new Vector3(0, 0, 0);
            Vector3 up = new Vector3(1, 100, 100);
            Quaternion orientation = new Quaternion(1, 0, 0, 0);
            // eye, orientation and up are passed in to receive the camera state, and the lines
            // below treat them as the live camera.
            _sviewControl.GetNViewer().GetCameraState(eye, orientation, up);

            Vector3 center = _sviewControl.GetNViewer().GetSceneBox().Center();
            float[] sceneCenter = new float[3];
            float[,] viewMat = new float[4, 4];
            float[] screenSize = new float[2];

            sceneCenter[0] = center.m_x;
            sceneCenter[1] = center.m_y;
            sceneCenter[2] = center.m_z;

            // Builds the camera's world matrix from eye and orientation with unit scale; its third
            // column, negated, is used as the viewing direction.
            Matrix4 mat = new Matrix4(eye, orientation, 1);
            // The target distance is 0.8 times the length of the scene box size; e.g. a box of
            // size (3,4,0) has length 5, so the target lies 4 units in front of the eye.
            float radial = (float)(_sviewControl.GetNViewer().GetSceneBox().Size().Length() * 0.8f);
            Vector3 dir = new Vector3(-mat.m_m02, -mat.m_m12, -mat.m_m22);
            target = eye.Add(dir.Multiply(radial));

            // The transposed matrix is copied row by row, except that row 3 columns 0-2 take the
            // target point computed above; only m_m33 is kept from that row.
            mat = mat.Transpose();
            viewMat[0, 0] = mat.m_m00; viewMat[0, 1] = mat.m_m01; viewMat[0, 2] = mat.m_m02; viewMat[0, 3] = mat.m_m03;
            viewMat[1, 0] = mat.m_m10; viewMat[1, 1] = mat.m_m11; viewMat[1, 2] = mat.m_m12; viewMat[1, 3] = mat.m_m13;
            viewMat[2, 0] = mat.m_m20; viewMat[2, 1] = mat.m_m21; viewMat[2, 2] = mat.m_m22; viewMat[2, 3] = mat.m_m23;
            viewMat[3, 3] = mat.m_m33; viewMat[3, 0] = target.m_x; viewMat[3, 1] = target.m_y; viewMat[3, 2] = target.m_z;

            CLICameraProjectionType projType = CLICameraProjectionType.Orthographic;
            Vector2 viewSize = _sviewControl.GetNViewer().GetCameraOrthoSize();
            float viewAspect = 1;

            // Parallel projection uses the ortho view size directly as the screen size; every
            // other projection type is recorded as perspective.
            if (_sviewControl.GetNViewer().GetCameraProjectionType() == ProjectionType.Parallel)
            {
                screenSize[0] = viewSize.m_x;
                screenSize[1] = viewSize.m_y;
                // viewAspect takes the x component of up as read back from GetCameraState.
                viewAspect = up.m_x;
            }
            else
            {
                double sAngle = 1;
                // Perspective screen height is the extent of a 1-radian field of view at the
                // target distance, 2·radial·tan(0.5); e.g. radial 4 gives about 4.37. The width
                // then follows the ortho size's x/y ratio.
                screenSize[1] = (float)(radial * 2 * Math.Tan(sAngle / 2));
                screenSize[0] = screenSize[1] * (viewSize.m_x / viewSize.m_y);
                viewAspect = 1;
                projType = CLICameraProjectionType.Perspective;
            }
            // The last argument is false here, whereas the interactive camera recorder passes
            // true.
            _sviewControl.AnimationAPI.RecCameraTargetRot(projType, sceneCenter, viewMat, viewAspect, screenSize, false);

        }

        /// <summary>
        /// Records position, rotation, pivot and visibility for each selected model into the
        /// current animation.
        /// </summary>
        private void CaptureSelect()
        {
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            int count = shapes.Count;
            if (count <= 0)
            {
                return;
            }

            // The pivot comes only from the last selected shape: if it is a model, the dragger
            // bind center is moved into that model's local space by the inverse of its world
            // transform; otherwise every pivot stays at the origin.
            Vector3 bindCenter = Vector3.ZERO;
            if (shapes[count - 1] is SModel)
            {
                SModel model = (SModel)shapes[count - 1];
                if (model != null)
                {
                    bindCenter = _sviewControl.DraggerManager.GetBindCenter(model);
                    bindCenter = (model.GetWorldTransform().ToMatrix4().Inverse()).Multiply(bindCenter);
                }
            }

            ArrayList paths = new ArrayList();
            ArrayList names = new ArrayList();
            ArrayList positions = new ArrayList();
            ArrayList rotations = new ArrayList();
            ArrayList pivots = new ArrayList();

            SModel topModel = _sviewControl.GetTopModel();

            // Non-model shapes are skipped, so paths, names, positions, rotations and pivots stay
            // index-aligned.
            for (int i = 0; i < count; i++)
            {
                if (!(shapes[i] is SModel))
                    continue;

                SModel model = (SModel)shapes[i];
                if (model == null)
                    continue;

                SMaterial material = _sviewControl.ResourceManager.GetMaterial(model);
                // When the model's material is also used elsewhere under the top model, the model
                // is given its own copy so it no longer shares that material.
                if (material != null && _sviewControl.ResourceManager.IsMaterialUsed(topModel, material, model))
                {
                    SMaterial newMaterial = _sviewControl.ResourceManager.CopyMaterial(material);
                    model.SetMaterial(newMaterial);
                }

                CLIAniPoint pivot = new CLIAniPoint();
                CLIAniPoint position = new CLIAniPoint();
                CLIAniQuat rotation = new CLIAniQuat();

                string path = model.GetPath();
                // Converts the model path into the instance path form that the animation API
                // records against.
                string subPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(path, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS); 
                paths.Add(subPath);

                string name = model.GetName();
                names.Add(name);
                // Every model gets the same pivot, the one taken from the last selected shape.
                pivot.X = bindCenter.m_x;
                pivot.Y = bindCenter.m_y;
                pivot.Z = bindCenter.m_z;

                Matrix3x4 mat = model.GetPlcMatrix();
                Vector3 pos = mat.Translation();
                Quaternion rot = mat.Rotation();
                Vector3 scale = mat.Scale();
                // All three translation components are divided by the x scale factor; e.g.
                // translation (10,20,30) with x scale 2 gives (5,10,15).
                position.X = (pos.m_x / scale.m_x);
                position.Y = (pos.m_y / scale.m_x);
                position.Z = (pos.m_z / scale.m_x);
                rotation.X = rot.m_x;
                rotation.Y = rot.m_y;
                rotation.Z = rot.m_z;
                rotation.W = rot.m_w;
                positions.Add(position);
                rotations.Add(rotation);
                pivots.Add(pivot);

                bool visible = model.Visible();
                // Visibility is recorded one model at a time inside the loop, before positions and
                // rotations are recorded together as one batch.
                _sviewControl.AnimationAPI.RecVisible(subPath, name, visible);
            }

            // If no selected shape was a model, nothing more is recorded.
            if (paths.Count <= 0)
                return;

            // Auto-key is turned off and recording turned on only around RecInsPosRot, and both
            // flags are then set back to their earlier values.
            bool oldAutoKey = _sviewControl.AnimationAPI.GetAutoKey();
            _sviewControl.AnimationAPI.SetAutoKey(false);

            bool oldRecStatus = _sviewControl.AnimationAPI.GetRecStatus();
            _sviewControl.AnimationAPI.SetRecStatus(true);

            _sviewControl.AnimationAPI.RecInsPosRot(paths, names, positions, rotations, pivots, false, true);

            _sviewControl.AnimationAPI.SetAutoKey(oldAutoKey);
            _sviewControl.AnimationAPI.SetRecStatus(oldRecStatus);
        }

        /// <summary>
        /// Records every visible section plane as a clip plane keyed by "CLIP:" plus its creation
        /// id, with its center point and normal.
        /// </summary>
        private void CaptureSection()
        {
            if (_sviewControl == null)
                return;

            ArrayList ids = new ArrayList();
            ArrayList names = new ArrayList();
            ArrayList positions = new ArrayList();
            ArrayList normals = new ArrayList();

            List<SSectionPlane> planes = _sviewControl.SectionManager.SectionPlanes;
            for (int i = 0; i < planes.Count; i++)
            {
                SSectionPlane plane = planes[i];
                if (plane == null || !plane.Visible())
                    continue;

                Vector3 center = plane.GetCenterPoint();
                Vector3 normal = plane.GetNormal();

                CLIAniPoint position = new CLIAniPoint();
                CLIAniPoint normalPoint = new CLIAniPoint();
                string id = "CLIP:" + plane.GetCreateId();
                position.X = center.m_x;
                position.Y = center.m_y;
                position.Z = center.m_z;
                normalPoint.X = normal.m_x;
                normalPoint.Y = normal.m_y;
                normalPoint.Z = normal.m_z;
                ids.Add(id);
                names.Add(plane.GetName());
                positions.Add(position);
                normals.Add(normalPoint);
            }


            // Called even when no plane is visible, in which case all four lists are empty.
            _sviewControl.AnimationAPI.CaptureClipPlane(ids, names, positions, normals);

        }

        private void CaptureZoom()
        {

        }
    }
}
