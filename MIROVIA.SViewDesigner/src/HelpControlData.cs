/*
 * Supplies the License, About and Help entries of the Help menu as ButtonData objects. Each one
 * pairs a localized label from ControlResource with a relative pack URI to an icon embedded in the
 * SViewDesigner assembly.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.ControlData;
using System;

namespace MIROVIA.SViewDesigner
{
    /// <summary>
    /// 帮助菜单中“关于”等菜单组件的控件数据。
    /// </summary>
    public static class HelpControlData
    {

        /// <summary>
        /// 版权信息。
        /// </summary>
        public static ControlData License
        {
            get
            {
                // Each read builds a new object and repeats the resource lookup, so two reads
                // never return the same instance and a change to one is not seen by the next.
                return new ButtonData
                {
                    Label = ControlResource.FindString("Application_License"),
                    SmallImage = new System.Uri("/SViewDesigner;component/Images/menu_perssion.png", System.UriKind.Relative)
                };
            }
        }

        /// <summary>
        /// 关于。
        /// </summary>
        public static ControlData About
        {
            get
            {
                // Same pattern as License; only the resource key and the icon differ.
                return new ButtonData
                {
                    Label = ControlResource.FindString("Application_About"),
                    SmallImage = new System.Uri("/SViewDesigner;component/Images/menu_about.png", System.UriKind.Relative)
                };
            }
        }

        /// <summary>
        /// 帮助。
        /// </summary>
        public static ControlData Help
        {
            get
            {
                return new ButtonData
                {
                    Label = ControlResource.FindString("Application_Help"),
                    SmallImage = new System.Uri("/SViewDesigner;component/Images/menu_help.png", System.UriKind.Relative)
                };
            }
        }



    }
}
