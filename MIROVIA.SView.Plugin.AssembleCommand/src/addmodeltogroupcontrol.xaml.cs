/*
 * Fills a list with the viewer's model groups when built. A left-click makes the picked group
 * current, runs the "GroupAddMember" command and hides the window, and losing activation raises
 * resultEvent with the window itself. InitList needs a non-null view control, so the constructor
 * calls it only after checking for one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// Interaction logic for AddModelToGroupControl.xaml
    /// </summary>
    public partial class AddModelToGroupControl : Window
    {
        public event ResultHandler resultEvent;

        private SViewControl _viewControl;
        public SViewControl ViewControl
        {
            get { return _viewControl; }
            set { _viewControl = value; }
        }

        /// <summary>
        /// With a null view control the list stays empty and the height keeps its markup value.
        /// </summary>
        public AddModelToGroupControl(SViewControl viewControl)
        {
            InitializeComponent();

            _viewControl = viewControl;
            if (null == _viewControl)
            {
                return;
            }

            InitList();
        }

        ~AddModelToGroupControl()
        { 
        }

        public void InitList()
        {
            
            Dictionary<UInt64, SGroup> groups = _viewControl.GroupManager.getGroupArray();
            
            foreach (KeyValuePair<UInt64, SGroup> groupEntry in groups)
            {
                if (groups[groupEntry.Key] != null)
                {

                    SGroup group = groups[groupEntry.Key];
                    if (null != group)
                    {
                        // Each row keeps the group's name for display and the group object for the
                        // click handler.
                        GroupInfo groupInfo = new GroupInfo();
                        groupInfo.selectionName = group.Name;
                        groupInfo.sGroup = group;

                        this.selectionListView.Items.Add(groupInfo);
                    }
                }
            }
            // Each dictionary entry, null ones included, adds 24 units, so three groups give a
            // height of 72.
            this.Height = 24 * groups.Count;
        }

        private void selectionListView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click off any row leaves SelectedItem null, so no command runs, but the window
            // still hides.
            GroupInfo groupInfo = this.selectionListView.SelectedItem as GroupInfo;
            if(groupInfo!=null)
            {
                // The group is made current before the command runs, so the command adds the
                // models to this group.
                _viewControl.GroupManager.SetCurrentGroup(groupInfo.sGroup);

                PluginManager.GetInstance().ExecuteCmd("GroupAddMember");
            }
            this.Hide();
        }

        private void selectionListView_MouseLeave(object sender, MouseEventArgs e)
        {
            
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            resultEvent(this);
        }
    }
}
