/*
 * Puts the view into a dragger-based manipulation mode when the command runs, and restores
 * walk-through mode 1 when it closes. OnExecute caches the view control that Close later uses.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System;
using System.Windows.Media.Media3D;

namespace MIROVIA.SView.Plugin.TransformCommand
{
    class ZoomCommand:MIROVIA.SView.Base.SAsyncCommand
    {
        SViewControl m_sviewControl;
        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="args"></param>
        protected override void OnAsyncExecute(String[] args)
        {

        }
        /// <summary>
        /// 开始执行
        /// </summary>
        public override void OnExecute()
        {
            // Cached in a field so Close can restore settings on the same control.
            m_sviewControl = GetManager().GetSView();
            this.m_sviewControl.SetWalkThrough(3);//全局设置漫游方式为拖拽漫游
            m_sviewControl.SetOperaType(1);
            m_sviewControl.SetDraggerTransAxis(3);
            m_sviewControl.SetDraggerMode(2);
            SDraggerHandler.ResetDragInfo(m_sviewControl.GetNViewer());
        }
        /// <summary>
        /// 关闭命令，恢复原来设置
        /// </summary>
        public override void Close()
        {
            // The null-conditional calls let Close still reach base.Close when OnExecute never
            // cached the control.
            this.m_sviewControl?.SetWalkThrough(1);
            m_sviewControl?.SetOperaType(1);
            base.Close();
        }
    }
}
