using System.Collections;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 统计：在工作面板显示场景中装配、零件、视图、PMI、批注、测量和灯光的数量
    /// </summary>
    public class StatisticsCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private StatisticsInfo statisticsInfo = null;
        private int assemblyCount = 0;
        private int partCount = 0;
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (sviewControl == null)
            {
                Close();
                return;
            }

            assemblyCount = 0;
            partCount = 0;
            CountModels(sviewControl.GetTopModel());

            string value = ControlResource.FindString("Statistics_Assembly") + "::" + assemblyCount + ";;"
                + ControlResource.FindString("Statistics_Part") + "::" + partCount + ";;"
                + ControlResource.FindString("Statistics_View") + "::" + sviewControl.ModelViewManager.GetViews().Count + ";;"
                + ControlResource.FindString("Statistics_PMI") + "::" + Count(sviewControl.PMIManager?.Pmis) + ";;"
                + ControlResource.FindString("Statistics_Annotation") + "::" + Count(sviewControl.AnnotationManager?.Annotations) + ";;"
                + ControlResource.FindString("Statistics_Measure") + "::" + Count(sviewControl.GetMeasureManager()?.GetMeasures()) + ";;"
                + ControlResource.FindString("Statistics_Light") + "::" + Count(sviewControl.LightManager?.Lights);

            if (statisticsInfo == null)
            {
                statisticsInfo = new StatisticsInfo();
            }
            statisticsInfo.SetStatisticsString(value);
            AddPageToPane(statisticsInfo, "WorkshopsPage");
        }

        /// <summary>
        /// 有子模型的为装配，否则为零件（顶层模型不计）
        /// </summary>
        private void CountModels(SModel model)
        {
            if (model == null)
            {
                return;
            }
            ArrayList children = model.GetChildren();
            if (children == null)
            {
                return;
            }
            foreach (SModel child in children)
            {
                if (child == null)
                {
                    continue;
                }
                ArrayList subChildren = child.GetChildren();
                if (subChildren != null && subChildren.Count > 0)
                {
                    assemblyCount++;
                    CountModels(child);
                }
                else
                {
                    partCount++;
                }
            }
        }

        private static int Count(ICollection list)
        {
            return list != null ? list.Count : 0;
        }

        /// <summary>
        /// 关闭统计
        /// </summary>
        public override void Close()
        {
            if (statisticsInfo != null)
            {
                statisticsInfo = null;
                AddPageToPane(null, "WorkshopsPage");
            }
            base.Close();
        }
    }
}
