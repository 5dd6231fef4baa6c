using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using AnimationDesignerCLI;
using System.Windows.Media.Imaging;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.ControlData;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.AssembleCommand;

namespace MIROVIA.SView.Plugin
{
    class ToolBar : PluginToolBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        } 
        
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if(sCommand != null)
            {
                if (sCommand.GetType() == typeof(SModelInsertCommand))
                {
                    SModelInsertCommand insertCommand = sCommand as SModelInsertCommand;
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        insertCommand.strInsertedPath = GetInsertedDocument();
                    }
                    else if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (insertCommand.strInsertedPath != "")
                        {
                            SetInsertedDocument(insertCommand.strInsertedPath);
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SModelReplaceCommand))
                {
                    SModelReplaceCommand replaceCommand = sCommand as SModelReplaceCommand;
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        replaceCommand.strReplacedPath = GetReplacedDocument();
                    }
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (replaceCommand.strReplacedPath != "")
                        {
                            SetReplacedDocument(replaceCommand.strReplacedPath);
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SModelShowAllCommand) || sCommand.GetType() == typeof(SModelIsolateCommand))
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (sCommand.GetType() == typeof(SModelShowAllCommand))
                        {
                            MainRibbonMenu.FindName("ShowAllModels");
                        }
                        else if (sCommand.GetType() == typeof(SModelIsolateCommand))
                        {
                            MainRibbonMenu.FindName("IsolateModel");
                        }
                    }
                }
                //删除所有模型后归零录屏参数
                else if (sCommand.GetType() == typeof(SModelDeleteCommand))
                {
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        SViewControl sviewControl = sCommand.GetManager().GetSView();
                        if (sviewControl.GetTopModel().GetChildren() == null || sviewControl.GetTopModel().GetChildren().Count <= 0)
                        {
                            CCLIAnimationAPI animationApi = sviewControl.AnimationAPI;

                            if (animationApi == null) return;

                            animationApi.SetShowRecUI(false);

                            RibbonToggleButton toggleButton = MainRibbonMenu.FindName("Transcribe") as RibbonToggleButton;

                            if (toggleButton != null)
                            {
                                if (animationApi.GetShowRecUI())
                                {
                                    toggleButton.IsChecked = true;
                                    toggleButton.IsEnabled = true;
                                }
                                else
                                {
                                    toggleButton.IsChecked = false;
                                    toggleButton.IsEnabled = false;
                                }
                            }
                            RibbonTab recordTab = MainRibbonMenu.FindName("RecordTab") as RibbonTab;
                            if (recordTab != null)
                            {
                                if (animationApi.GetShowRecUI())
                                {
                                    recordTab.Visibility = Visibility.Visible;
                                    recordTab.IsSelected = true;
                                }
                                else
                                    recordTab.Visibility = Visibility.Collapsed;
                            } 
                        }
                    }
                }
            }
        }
        private void CommandVisibilityChange(MenuItemData data)
        {
            string label = "";
            Uri largeImage = null;
            Uri smallImage = null;
            if (data != null)
            {
                label = data.Label;
                largeImage = data.SmallImage;
                smallImage = data.SmallImage;
            }
            if (!label.Equals(""))
            {
                RibbonMenuButton menuButton = MainRibbonMenu.FindName("Visibility2") as RibbonMenuButton;
                if (menuButton != null)
                {
                    menuButton.LargeImageSource = new BitmapImage(largeImage);
                    menuButton.SmallImageSource = new BitmapImage(smallImage);
                }
            }
        }


    }
}
