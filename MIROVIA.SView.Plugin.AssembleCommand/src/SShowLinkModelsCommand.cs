using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 显示关联面板（LinkModelsPage），编辑关联到视图的对象；面板的确定/取消结束命令
    /// </summary>
    class SShowLinkModelsCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private LinkModelsControl _linkModelsPage;

        /// <summary>
        /// 要关联对象的视图
        /// </summary>
        public SModelView CurrentSModelView { get; set; }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            _linkModelsPage = PluginManager.GetInstance().GetLayoutManager().GetPane("LinkModelsPage") as LinkModelsControl;
            if (_linkModelsPage == null || CurrentSModelView == null)
            {
                this.Close();
                return;
            }
            _linkModelsPage.UpdatePanelData(sviewControl);
            _linkModelsPage._resultHandler = OnResult;
            _linkModelsPage.InitList(CurrentSModelView);
        }

        /// <summary>
        /// 面板的确定（已保存）或取消
        /// </summary>
        private void OnResult(object sender)
        {
            _linkModelsPage._resultHandler = null;
            _linkModelsPage = null;
            this.Close();
        }

        /// <summary>
        /// 被其他命令结束时，提示保存面板中未保存的修改
        /// </summary>
        public override void Close()
        {
            if (_linkModelsPage != null)
            {
                _linkModelsPage._resultHandler = null;
                _linkModelsPage.ShowSaveMessage();
                _linkModelsPage = null;
            }
            base.Close();
        }
    }
}
