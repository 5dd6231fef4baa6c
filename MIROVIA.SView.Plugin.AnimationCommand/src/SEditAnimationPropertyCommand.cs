/*
 * Shows a property page for an animation step or process in the workshop pane. When the user
 * confirms, the entered name and description are written back to that object. The caller must set
 * LayoutManager, AnimationObject and AnimationType before execution. AnimationType decides which
 * CLI type AnimationObject is cast to. The command closes only once the page reports a result.
 */
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using AnimationDesignerCLI;
using System.Windows;
namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SEditAnimationPropertyCommand : SAsyncCommand
    {
        /// <summary>
        /// Holds the property page while it is open; its resultEvent drives PassResult.
        /// </summary>
        private AnimationProperty g_aniPropertyDlg;
        private object _aniObject;
        private string strAniName;
        private string strDesc;

        private AnimationData.AnimationType _aniType;
        public object AnimationObject
        {
            get { return _aniObject; }
            set { _aniObject = value; }
        }
        public AnimationData.AnimationType AnimationType
        {
            get { return _aniType; }
            set { _aniType = value; }
        }
        private LayoutManager _layoutManager;
        public LayoutManager LayoutManager
        {
            get { return _layoutManager; }
            set { _layoutManager = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
            
        }
        public override void OnExecute()
        {
            // With no layout manager or no target object nothing is shown, and the command is not
            // closed.
            if (LayoutManager == null || AnimationObject == null)
            {
                return;
            }
            //显示属性
            LoadAnimationPropertyControl();
           
        }

        //加载编辑动画工程属性框
        private void LoadAnimationPropertyControl()
        {
            g_aniPropertyDlg = new AnimationProperty(AnimationType, AnimationObject);
            g_aniPropertyDlg.resultEvent += new AnimationPropertyPassResultHandler(PassResult);
            AddPageToPane(g_aniPropertyDlg, "WorkshopsPage");
        }
        /// <summary>
        /// Status 0 only clears the pane; status 1 also applies the name and description. Any other
        /// status just closes the command.
        /// </summary>
        private void PassResult(object sender, int status, string strAniName, string strDesc)
        {
            switch (status)
            {
                case 0:
                    AddPageToPane(null, "WorkshopsPage");
                    break;
                case 1:
                    // Copied into fields because SetStepProperty reads them rather than taking
                    // parameters.
                    this.strAniName = strAniName;
                    this.strDesc = strDesc;
                    AddPageToPane(null, "WorkshopsPage");
                    SetStepProperty();
                    break;
            }
            Close();
        }
        /// <summary>
        /// 给动画步骤设置名称和描述属性
        /// </summary>
        void SetStepProperty()
        {
            if (AnimationType == AnimationData.AnimationType.AnimationType_Step)
            {
                // This cast assumes AnimationType matches the object's real type; a mismatch
                // throws InvalidCastException.
                CCLIProcess step = (CCLIProcess)AnimationObject;
                step.SetName(strAniName);
                step.SetDesc(strDesc);

                // Step edits go to the AnimationPage pane with edit code 1, and process-manager
                // edits with code 2.
                EditObjectToPane("AnimationPage", ControlResource.FindString(""), "", step, 1, true);
               
            }
            else if (AnimationType == AnimationData.AnimationType.AnimationType_Process)
            {
                CCLIProcessManager pManger = (CCLIProcessManager)AnimationObject;
                pManger.SetName(strAniName);
                pManger.SetDesc(strDesc);

                EditObjectToPane("AnimationPage", ControlResource.FindString(""), "", pManger, 2, true);
            }
        }
    }
}
