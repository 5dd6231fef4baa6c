using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 相机对齐平面：拾取一个平面，相机转到正对该平面的方向
    /// </summary>
    public class SChangeCameraToFaceCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private ChangeToFaceListener changeToFaceListener = null;
        private int pickShapeType;
        private int pickGeoType;
        //最小的三角面片（面）
        private const int PickFace = 0;
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法：改为拾取面，等待选择
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl == null)
            {
                Close();
                return;
            }
            pickShapeType = sviewControl.PickShapeType;
            pickGeoType = sviewControl.PickGeoType;
            sviewControl.PickShapeType = PickFace;
            sviewControl.PickGeoType = 0;

            changeToFaceListener = new ChangeToFaceListener(this);
            sviewControl.Selector.AddListener(changeToFaceListener);
        }

        /// <summary>
        /// 选中平面后相机朝向平面法线的反方向，然后结束命令
        /// </summary>
        public void ChangeCameraToFace(SShape shape)
        {
            SFace face = shape as SFace;
            if (face == null)
            {
                return;
            }
            Vector3 origin = new Vector3();
            Vector3 normal = new Vector3();
            if (!face.GetOriginNormal(origin, normal))
            {
                return;
            }
            SModel model = sviewControl.ModelManager.GetModel(face);
            if (model != null)
            {
                normal = model.GetWorldTransform().ToMatrix3().Multiply(normal);
            }
            Quaternion rotation = new Quaternion();
            if (rotation.FromLookRotation(normal.Negative()))
            {
                sviewControl.SetCameraRotation(rotation);
            }
            Close();
        }

        /// <summary>
        /// 关闭命令，恢复拾取方式
        /// </summary>
        public override void Close()
        {
            if (changeToFaceListener != null)
            {
                sviewControl.Selector.RemoveListener(changeToFaceListener);
                changeToFaceListener = null;
                sviewControl.PickShapeType = pickShapeType;
                sviewControl.PickGeoType = pickGeoType;
            }
            base.Close();
        }
    }
}
