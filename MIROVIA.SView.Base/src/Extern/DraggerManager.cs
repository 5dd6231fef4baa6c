/*
 * Wraps a native dragger manager built from a view control's viewer. Bind, move and unbind calls
 * pass their arguments to the native side and return its result unchanged. When a control is set,
 * they also refresh it so the change is redrawn. Setters and getters for position, orientation,
 * coordinate mode and gizmo mode pass straight through without refreshing. The native manager
 * stays tied to the viewer it was built from, while the control that gets refreshed can be swapped
 * through ViewControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Base.Extern
{
    public class DraggerManager
    {
        /// <summary>
        /// Does all the dragger work. It is assigned only in the constructor, so it stays null when
        /// the constructor received no view control.
        /// </summary>
        private M3DCLI.CLIDraggerManager cliModelManager;
        /// <summary>
        /// The control refreshed after bind, move and unbind calls. It can differ from the control
        /// whose viewer the native manager was built on.
        /// </summary>
        private SViewControl viewControl;

        /// <summary>
        /// Construct with a non-null view control. With null, neither field is set and every later
        /// call reaches a null native manager.
        /// </summary>
        public DraggerManager(SViewControl viewControl)
        {
            if (null != viewControl)
            {
                cliModelManager = new M3DCLI.CLIDraggerManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
            }
        }

        /// <summary>
        /// set ViewControl.
        /// </summary>
        public SViewControl ViewControl
        {
            get { return this.viewControl; }
            // Replacing the control only changes which control is refreshed. The native manager
            // keeps working on the viewer of the control passed to the constructor.
            set { this.viewControl = value; }
        }

        public ulong BindExplosionDragger(M3DCLI.SModel[] models, int type)
        {
            // The native call runs first, so its result is returned even when no control is set to
            // refresh.
            ulong result = cliModelManager.BindExplosionDragger(models, type);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            // Refresh runs whatever value the native call returned.
            viewControl.Refresh();
            return result;
        }

        public ulong BindIndicatorDragger(SyriNex.Vector3 direction, SyriNex.Vector3 position)
        {
            // The indicator dragger is placed by a direction and a position alone, with no models
            // passed.
            ulong result = cliModelManager.BindIndicatorDragger(direction, position);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public ulong BindExplosionDragger(M3DCLI.SModel[] models, int type, SyriNex.Vector3 direction)
        {
            // Like the two-argument explosion overload, but an explicit direction is also passed
            // to the native manager.
            ulong result = cliModelManager.BindExplosionDragger(models, type, direction);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public ulong BindExplosionFreedomDragger(M3DCLI.SModel[] models, int type, SyriNex.Vector3 direction, SyriNex.Vector3 position)
        {
            // Both direction and position are passed through; refresh and return follow the same
            // pattern as the other bind calls.
            ulong result = cliModelManager.BindExplosionFreedomDragger(models, type, direction, position);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public bool MoveIndicatorDragger(ulong draggerid, SyriNex.Vector3 direction, SyriNex.Vector3 position)
        {
            // Returns the native success flag. The view is refreshed even when the flag is false.
            bool result = cliModelManager.MoveIndicatorDragger(draggerid, direction, position);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public void setUseWorldCoordinate(bool useWorldCoordinate)
        {
            // No refresh is requested here, unlike the bind and move calls.
            cliModelManager.setUseWorldCoordinate(useWorldCoordinate);
        }

        /// <summary>
        /// Bind dragger to model
        /// Attention:If the old dragger is in CLIDraggerManager, delete it and bind a new one.
        /// </summary>
        public ulong BindDragger(M3DCLI.SModel model, int DrggerType, int iAxisType = (int)SModelManager.DraggerReferencePointType.ReferencePoint_Model)
        {
            // iAxisType defaults to the model reference point. It is converted from the
            // SModelManager enum to int because the native call takes an int.
            ulong result = cliModelManager.BindDragger(model, DrggerType, iAxisType);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        /// <summary>
        /// Bind dragger to models.
        /// Attention:If the old dragger is in CLIDraggerManager, delete it and bind a new one.
        /// </summary>
        public ulong BindDragger(M3DCLI.SModel[] models, int DrggerType, int iAxisType = (int)SModelManager.DraggerReferencePointType.ReferencePoint_Model)
        {
            ulong result = cliModelManager.BindDragger(models, DrggerType, iAxisType);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        /// <summary>
        /// Bind dragger to model and set matrix offset.
        /// Attention:If the old dragger is in CLIDraggerManager, delete it and bind a new one.
        /// </summary>
        public ulong BindDragger(M3DCLI.SModel model, int DrggerType, SyriNex.Matrix3x4 ma,
            bool bMove = true, bool bMulGizm = false, int iAxisType = (int)SModelManager.DraggerReferencePointType.ReferencePoint_Model)
        {
            // ma, bMove and bMulGizm are passed through unchanged; bMove defaults to true and
            // bMulGizm to false.
            ulong result = cliModelManager.BindDragger(model, DrggerType, ma, bMove, bMulGizm, iAxisType);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        /// <summary>
        /// Bind dragger to models and set matrix offset.
        /// Attention:If the old dragger is in CLIDraggerManager, delete it and bind a new one.
        /// </summary>
        public ulong BindDragger(M3DCLI.SModel[] models, int DrggerType, SyriNex.Matrix3x4 ma,
            bool bMove = true, bool bMulGizm = false, int iAxisType = (int)SModelManager.DraggerReferencePointType.ReferencePoint_Model)
        {
            ulong result = cliModelManager.BindDragger(models, DrggerType, ma, bMove, bMulGizm, iAxisType);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public ulong BindMultiDragger(M3DCLI.SModel[] models, int DrggerType, SyriNex.Matrix3x4[] mas, int iAxisType = (int)SModelManager.DraggerReferencePointType.ReferencePoint_Model)
        {
            // mas is passed as a separate array next to models; no length check is made on this
            // side.
            ulong result = cliModelManager.BindMultiDragger(models, DrggerType, mas, iAxisType);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public bool UnBindDragger(ulong draggerAddress)
        {
            // Unbinding also triggers a refresh, so the view is redrawn right after the native
            // call.
            bool result = cliModelManager.UnBindDragger(draggerAddress);
            SViewControl viewControl = ViewControl;
            if (null == viewControl)
            {
                return result;
            }
            viewControl.Refresh();
            return result;
        }

        public void SetDraggerCB(M3DCLI.CLIDRAGGERCB draggerCB)
        {
            // Only hands the callback to the native manager; nothing is refreshed.
            cliModelManager.SetDraggerCB(draggerCB);
        }

        public void SetPivotCB(M3DCLI.CLIPIVOTCB draggerCB)
        {
            cliModelManager.SetPivotCB(draggerCB);
        }

        public SyriNex.Vector3 GetBindCenter(M3DCLI.SModel model)
        {
            // Queried directly from the native manager; nothing is cached on this side.
            return cliModelManager.GetBindCenter(model);
        }

        public void SetDraggerPosition(SyriNex.Vector3 pos)
        {
            // This and the remaining setters pass their values through without refreshing, unlike
            // the bind calls.
            cliModelManager.SetDraggerPosition(pos);
        }

        public SyriNex.Vector3 GetDraggerPosition()
        {
            return cliModelManager.GetDraggerPosition();
        }

        public void SetMoveModelStatus(bool bMove)
        {
            cliModelManager.SetMoveModelStatus(bMove);
        }

        public bool GetMoveModelStatus()
        {
            return cliModelManager.GetMoveModelStatus();
        }

        public void SetMultiGizmStatus(bool bMultiGizm)
        {
            cliModelManager.SetMultiGizmStatus(bMultiGizm);
        }

        public bool GetMultiGizmStatus()
        {
            return cliModelManager.GetMultiGizmStatus();
        }

        public void SetSelfCoordinateStatus(bool bSelfCoordinate)
        {
            cliModelManager.SetSelfCoordinateStatus(bSelfCoordinate);
        }

        public bool GetSelfCoordinateStatus()
        {
            return cliModelManager.GetSelfCoordinateStatus();
        }

        public void SetDraggerOrientation(SyriNex.Vector3 dir)
        {
            cliModelManager.SetDraggerOrientation(dir);
        }

        public SyriNex.Quaternion GetDraggerOrientation()
        {
            // Orientation is read back as a quaternion, whichever setter overload was used.
            return cliModelManager.GetDraggerOrientation();
        }

        public void SetDraggerOrientation(SyriNex.Quaternion quat)
        {
            // This overload sets a full rotation, while the other overload takes a direction
            // vector.
            cliModelManager.SetDraggerOrientation(quat);
        }
    }
}
