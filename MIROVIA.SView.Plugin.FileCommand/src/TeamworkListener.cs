/*
 * Forwards selector events to a TeamworkData view model, filtering on annotation-like shape types.
 * On add, it passes PMI data, annotations, measures, section planes, lights, base geometry and
 * scan bodies. On remove, it passes only the first five of those. Each forward sets ExecuteType
 * and SearchID before executing SearchCommand, which reads them. While assemblyViewModel is unset,
 * all events are dropped.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

using M3DCLI;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension;
using System.Windows.Controls;
using System.Windows;
using System.Media;
using System.Windows.Media.Media3D;

using Xceed.Wpf.Toolkit;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.FileCommand
{
    #region TeamworkListener
    /// <summary>
    /// 选择框监听器
    /// </summary>
    class TeamworkListener : Selector.Listener
    {
        public TeamworkListener()
        {
        }

      
        /// <summary>
        /// 增加一个Shape到selector中
        /// </summary>
        /// <param name="selector">被选中对象</param>
        /// <param name="shape">被增加的对象</param>
        public override void OnAddShape(Selector selector, SShape shape)
        {
            // Seven shape types qualify on add. The remove handler below checks only five of them,
            // so SBaseGeoData and ScanBody removals do not run the command.
            if ((shape is SPMIData) || (shape is SAnnotation) ||
                   (shape is SMeasure) || (shape is SSectionPlane) ||
                   (shape is SLight) || (shape is SBaseGeoData) || (shape is ScanBody))
            {
                if (_AssemblyViewModel != null)
                {
                    _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_ADD_TREE;
                    _AssemblyViewModel.SearchID = shape.GetID();
                    _AssemblyViewModel.SearchCommand.Execute(shape);
                }
            }
        }

        /// <summary>
        /// 增加多个Shape到selector中
        /// </summary>
        /// <param name="selector">被选中对象</param>
        /// <param name="shapes">被增加的对象</param>
        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            int infoSize = shapes.Length;
        }

        /// <summary>
        /// 清除对象
        /// </summary>
        /// <param name="selector">被选中对象</param>
        public override void OnClear(Selector selector)
        {
            if (_AssemblyViewModel != null)
            {
                // Clearing uses ID 0 and a null parameter because no single shape is involved.
                _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_CLEAR_TREE;
                _AssemblyViewModel.SearchID = 0;
                _AssemblyViewModel.SearchCommand.Execute(null);
            }
        }

        /// <summary>
        /// 窗口消息
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="msg">消息</param>
        public override void OnHandle(Object sender, int msg)
        {
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="selector">被选中对象</param>
        /// <param name="shape">被删除对象</param>
        public override void OnRemoveShape(Selector selector, SShape shape)
        {
            if (_AssemblyViewModel != null)
            {
                _AssemblyViewModel.ExecuteType = (uint)Selector.EventType.EVT_REMOVE_TREE;
                // Type and ID are written for any shape, but the command runs only for the five
                // listed types.
                _AssemblyViewModel.SearchID = shape.GetID();
                if ((shape is SPMIData) || (shape is SAnnotation) ||
                   (shape is SMeasure) || (shape is SSectionPlane) || (shape is SLight))
                {
                    _AssemblyViewModel.SearchCommand.Execute(shape);
                }
            }
        }


      
		/// <summary>
		/// Receives every forwarded event; while it is null the handlers do nothing.
		/// </summary>
		private TeamworkData _AssemblyViewModel;
		public TeamworkData assemblyViewModel
		{
			get { return this._AssemblyViewModel; }
			set { this._AssemblyViewModel = value; }
		}
    }
    #endregion TeamworkListener

}
