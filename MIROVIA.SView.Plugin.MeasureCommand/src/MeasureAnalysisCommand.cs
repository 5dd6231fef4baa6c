using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.MeasureCommand
{
    /// <summary>
    /// 面积/体积分析：在WorkshopsPage中显示Analysis页面，取消时结束命令
    /// </summary>
    public class MeasureAnalysisCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;
        private Analysis _analysisPage = null;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            _analysisPage = new Analysis(sviewControl);
            _analysisPage.resultEvent += new PassResultHandler(PassResult);
            AddPageToPane(_analysisPage, "WorkshopsPage");
            PluginManager.GetInstance().GetLayoutManager().SetSelected("WorkshopsPage", true);
        }

        /// <summary>
        /// 0：计算完成（strMsg不为空时为提示信息）；1：取消
        /// </summary>
        private void PassResult(object sender, int result, string strMsg)
        {
            if (result == 1)
            {
                this.Close();
            }
            else if (!string.IsNullOrEmpty(strMsg))
            {
                UIHelper.ShowWarning(sviewControl, ControlResource.FindString("Warning"), strMsg);
            }
        }

        public override void Close()
        {
            if (_analysisPage != null)
            {
                _analysisPage = null;
                AddPageToPane(null, "WorkshopsPage");
            }
            base.Close();
        }
    }
}
