using System.Collections.Generic;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 剪切模型(Ctrl+X)
    /// </summary>
    class SModelCutCommand : SAsyncCommand
    {
        /// <summary>
        /// 场景
        /// </summary>
        private SViewControl sviewControl;

        /// <summary>
        /// 重载自PluginBase.SCommand.OnAsyncExecute。
        /// 异步命令包装器函数。 注意：该函数在线程中执行。
        /// </summary>
        /// <param name="args">外部传入的字符串参数表 （见命令配置文件）</param>
        protected override void OnAsyncExecute(string[] args)
        {

        }

        /// <summary>
        /// 重载自PluginBase.SCommand.OnExecute。
        /// 同步命令包装器函数。 注意：该函数在主线程环境中，尽量在此函数中执行少量工作。
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            CutToClipboard();
            Close();
        }

        /// <summary>
        /// 剪切到剪切板
        /// </summary>
        private void CutToClipboard()
        {
            Selector selector = sviewControl.Selector;
            if (selector == null)
            {
                return;
            }

            List<M3DCLI.SModel> listModels = selector.GetModels();
            if (listModels == null || listModels.Count <= 0)
            {
                return;
            }
            sviewControl.Clipboard.SetData("ModelsCut", listModels);
        }

    }
}
