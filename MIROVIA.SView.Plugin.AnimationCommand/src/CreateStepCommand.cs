/*
 * Creates an animation step through one of two routes, chosen by whether anything listens to the
 * static CreateStepResultEvent. With no subscriber, the work is handed to the AnimationPage pane's
 * CreateStep and the command closes at once. Otherwise a CreateStepControl is shown in the
 * "WorkshopsPage" pane. When that control reports a result, the page is removed, the name and
 * checkbox choices are read, and they are sent to the subscriber before the command closes.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using SyriNex;
using M3DCLI;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class CreateStepCommand : SAsyncCommand
    {
        /// <summary>
        /// Static, so one subscription is shared by every instance and decides which route
        /// OnExecute takes.
        /// </summary>
        public static event PassCreateStepResultHandler CreateStepResultEvent;

        private CreateStepControl _createStepControl;
        private SViewControl _sviewControl;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (null == _sviewControl)
            {
                Close();
                return;
            }
            //功能区执行时无人接收结果，与动画面板右键菜单一样经由面板新建步骤
            if (null == CreateStepResultEvent)
            {
                Close();
                AnimationPage animationPage = PluginBase.LayoutManager.GetInstance().GetPane("AnimationPage") as AnimationPage;
                if (null != animationPage)
                    animationPage.CreateStep();
                return;
            }

            _createStepControl = new CreateStepControl(_sviewControl);
            _createStepControl.ResultEvent += OnResultHandle;

            AddPageToPane(_createStepControl, "WorkshopsPage");
        }

        private void OnResultHandle(object sender, int result)
        {
            // Passing null removes the page from the pane. The control's fields are still read
            // afterward through the kept reference.
            AddPageToPane(null, "WorkshopsPage");

            string stepName = _createStepControl.StepNameTextBox.Text;
            // IsChecked is a bool?, and these casts assume the checkboxes never report an
            // indeterminate null.
            bool bRecCamState = (bool)_createStepControl.cbRecordCamera.IsChecked;
            bool bRecInsState = (bool)_createStepControl.cbRecordInstance.IsChecked;
            bool bRecOnlySelInsState = true;
            // "Only selected" is kept only when instance recording is on and its checkbox is
            // enabled. For example, with instance recording unchecked it becomes false whatever
            // that box shows.
            if (bRecInsState && true == _createStepControl.cbOnlyRecordSelectedInstance.IsEnabled)
            {
                bRecOnlySelInsState = (bool)_createStepControl.cbOnlyRecordSelectedInstance.IsChecked;
            }
            else
            {
                bRecOnlySelInsState = false;
            }
            // The integer result from the control is passed through unchanged.
            CreateStepResultEvent(stepName, bRecCamState, bRecInsState, bRecOnlySelInsState, result);
            Close();
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
