using System.Collections.Generic;
using MIROVIA.SView.Base;
using System.Linq;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 模型复制命令(Ctrl+C)
    /// </summary>
    class SModelCopyCommand : SAsyncCommand
    {
        /// <summary>
        /// 当前场景
        /// </summary>
        private MIROVIA.SView.Base.SViewControl sviewControl;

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
            CopyToClipboard();
            Close();
        }

        /// <summary>
        /// 复制到剪贴板
        /// </summary>
        private void CopyToClipboard()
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
            DeleteChildModel(ref listModels);
            sviewControl.Clipboard.SetData("ModelsCopy", listModels);
        }

        /// <summary>
        /// 去掉子物体
        /// </summary>
        /// <param name="listModels"></param>
        private void DeleteChildModel(ref List<M3DCLI.SModel> listModels)
        {
            if (listModels.Count <= 0)
            {
                return;
            }
            List<M3DCLI.SModel> childModels = new List<M3DCLI.SModel>();
            for (int i = 0; i < listModels.Count; i++)
            {
                bool isChild = false;
                M3DCLI.SModel tempModel = listModels[i];
                M3DCLI.SModel parentModel = tempModel.GetParent();
                if (parentModel == null)
                {
                    continue;
                }
                for (int j = 0; j < listModels.Count; j++)
                {
                    if (listModels[j] == parentModel)
                    {
                        isChild = true;
                        break;
                    }
                }
                if (isChild)
                {
                    childModels.Add(tempModel);
                }
            }
            for (int i = 0; i < childModels.Count; i++)
            {
                M3DCLI.SModel deleteModel = childModels[i];
                for (int j = 0; j < listModels.Count; j++)
                { 
                    if (deleteModel == listModels[j])
                    {
                        listModels.Remove(deleteModel);
                        break;
                    }
                }
            }
        }

    }
}
