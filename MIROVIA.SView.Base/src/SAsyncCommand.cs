using System.Windows.Threading;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 异步执行命令基类
	/// </summary> 
	public abstract class SAsyncCommand : SCommand
    {
		/// <summary>
		/// 是否异步执行
		/// </summary>
		/// <returns> true 执行 false 不执行</returns>
		public bool isAsyncExecute()
        {
            return true;
        }
        public override void OnExecute()
        {
            return;
        }
		/// <summary>
		/// 异步执行工作
		/// </summary>
		protected abstract void OnAsyncExecute(string[] args);

		public override void OnOtherExecute(SCommand sCommand, SCommandEvent cmdEvent)
        {
            return;
        }
    }
}
