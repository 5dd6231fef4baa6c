/*
 * Base class for commands run by a command manager, plus the event-args type that carries a
 * lifecycle event. Execute fires STARTED and hands the command to the manager's Run; Close and
 * Cancel report completion to the manager, then fire COMPLETED or CANCLED to handlers added with
 * AddEventHandler. SetManager must be called before Execute, and the undo recorder is reached
 * through the manager. Two single-slot delegates supplied by the host let a command add pages or
 * tree nodes to the interface.
 */
using System;

using UnDoCLI;

namespace MIROVIA.SView.Base
{
    public class SCommandEventArgs : EventArgs
    {
        public readonly SCommandEvent CommandEvent;

        public SCommandEventArgs(SCommandEvent commandEvent)
        {
            CommandEvent = commandEvent;
        }
    }

    /// <summary>
    /// 命令基类
    /// </summary> 
    public abstract class SCommand
    {
        private SCommandManager _cmdMng;
        public event SCommandEventHandlerDelegate _commandEvent;
        public delegate void PageToPaneHandle(System.Windows.Controls.UserControl page, string paneName);
        private bool _isAsyncExecute;
        private string _name;

        /// <summary>
        /// 执行命令的抽象方法
        /// </summary> 
        public abstract void OnExecute();

        /// <summary>
        /// 其他命令执行时由框架引发的回调方法
		/// </summary> 
		public abstract void OnOtherExecute(SCommand sCommand, SCommandEvent cmdEvent);

        /// <summary>
        /// 设置命令事件观察者
		/// </summary> 
		public void AddEventHandler(SCommandEventHandlerDelegate eventHandler)
        {
            _commandEvent += eventHandler;
        }

        public void ReMoveEventHandler(SCommandEventHandlerDelegate eventHandler)
        {
            _commandEvent -= eventHandler;
        }

        public Delegate[] GetEventHandlers()
        {
            // An empty array rather than null when nobody subscribed.
            if (_commandEvent == null)
                return new Delegate[0];
            return _commandEvent.GetInvocationList();
        }

        private bool _isEnableUndo ;
        /// <summary>
        /// 获取是否启动撤销操作
        /// </summary>
        public bool IsEnableUndo
        {
            get { return _isEnableUndo; }
            set { this._isEnableUndo = value; }
        }

        /// <summary>
        /// 关闭命令
        /// <para>该方法必须被调用</para>
        /// </summary> 
        public virtual void Close()
        {
            // The manager hears first, then subscribers get COMPLETED; without a manager only the
            // event fires.
            if (GetManager() != null)
                GetManager().Complete(this);
            this.FireEvent(SCommandEvent.COMPLETED);
        }

		/// <summary>
		/// 取消当前命令工作
		/// </summary> 
		public void Cancel()
        {
            if (GetManager() != null)
            {
                GetManager().Complete(this);
            }
            // Same order as Close but fires CANCLED, which SCommandListener uses to end undo
            // recording with false.
            this.FireEvent(SCommandEvent.CANCLED);
        }

        /// <summary>
        /// 执行命令
        /// <para>该方法只能被框架调用</para>
        /// </summary> 
        public void Execute()
        {
            FireEvent(SCommandEvent.STARTED);
            // No null check here, so SetManager must have been called; STARTED fires before Run.
            GetManager().Run(this);
        }

        /// <summary>
        /// 获取命令管理器
        /// </summary> 
        public SCommandManager GetManager()
        {
            return _cmdMng;
        }

        /// <summary>
        /// 获取命令名称
        /// </summary> 
        public string GetName()
        {
            if (_name == null)
            {
                // Falls back to ToString, the type name unless a subclass overrides it.
                return this.ToString();
            }
            return _name;
        }

        /// <summary>
        /// 是否异步执行
        /// </summary> 
        public bool IsAsyncExecute()
        {
            return _isAsyncExecute;
        }

        private bool _isBlock ;
        /// <summary>
        /// Only SetBlock changes it, and only to true; nothing here clears it.
        /// </summary>
        public bool IsBlock
        {
            get { return _isBlock; }
        }

        public virtual bool OnTouchHandle(object sender, SMotionEvent e)
        {
            return false;
        }

        public void SetAsyncExecute(bool value)
        {
            _isAsyncExecute = value;
        }

        public void SetBlock()
        {
            _isBlock = true;
        }

        public void SetManager(SCommandManager cmdMng)
        {
            _cmdMng = cmdMng;
        }

        public void SetName(string name)
        {
            _name = name;
        }

        protected void FireEvent(SCommandEvent msg)
        {
            // Handlers run synchronously in subscription order.
            if (_commandEvent != null)
                _commandEvent(this, new SCommandEventArgs(msg));
        }

        private event PageToPaneHandle AddPageToPaneDelegate;

        public delegate void InsertObjectToPaneHandle(string pageName, string parent, string node, Object addnode, int type, bool bSetActive);
        private event InsertObjectToPaneHandle InsertObjectToPaneDelegate;

        /// <summary>
        /// 处理部分命令需要向界面中添加特殊的UI元素（界面控件，树节点），通过创建代理，从而间接调用SViewControl中的方法，子类只需调用SCommand类中的方法即可
        /// </summary>
        /// <param name="eventHandler"></param>
        public void AddPageToPaneHandle(PageToPaneHandle eventHandler)
        {
            // Plain assignment, so a later call replaces the earlier handler instead of adding
            // one.
            AddPageToPaneDelegate = eventHandler;
        }

        /// <summary>
        /// 添加页面到面板
        /// </summary>
        /// <param name="page">页面对象</param>
        /// <param name="paneName">面板名称</param>
        public void AddPageToPane(System.Windows.Controls.UserControl page, string paneName)
        {
            // Does nothing when no handler was supplied.
            if (AddPageToPaneDelegate != null)
                AddPageToPaneDelegate(page, paneName);
        }


        public void AddObjectToPaneHandle(InsertObjectToPaneHandle eventHandler)
        {
            // Same single-slot rule as AddPageToPaneHandle.
            InsertObjectToPaneDelegate = eventHandler;
        }

        /// <summary>
        /// 向导航树中动态插入节点（命令类型的节点，如测量，批注等）
        /// </summary>
        public void EditObjectToPane(string pageName, string parent, string node, Object addnode, int type, bool bSetActive = true)
        {
            if (InsertObjectToPaneDelegate != null)
                InsertObjectToPaneDelegate(pageName, parent, node, addnode, type, bSetActive);
        }

        /// <summary>
        /// 根据命令管理器获取撤销记录器
        /// </summary>
        /// <returns></returns>
        public CLIUnDoRecorder GetUnDoRecorder()
        {
            CLIUnDoRecorder recorder = null;
            if (GetManager() != null)
            {
                // Null when the command has no manager.
                recorder = GetManager().GetSView().GetUnDoRecorder();
            }
            return recorder;
        }
    }
}
