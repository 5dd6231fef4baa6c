/*
 * Keeps the ribbon toolbar in step with file and option commands by reacting to each command event
 * after the base handler has run. When an open or option command completes, it reads the viewer's
 * rotation, animation, recording and render state, then applies all of it to named ribbon controls
 * in one call on the ribbon's dispatcher. Closing a file disables the ribbon and resets the title,
 * and opening, closing and refresh-menu commands rebuild the seal gallery. SetEnabled walks the
 * ribbon tree recursively, and the draw-mode and observe-type helpers copy a menu item's label and
 * icon onto its parent menu button.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.ControlData;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using System.Windows.Controls.Ribbon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Plugin
{
    /// <summary>
    /// Plugin toolbar that turns command lifecycle events into ribbon updates; all the work starts
    /// from SCommandEventHandler.
    /// </summary>
    class ToolBar : PluginToolBar
    {
        List<float> speed = new List<float>() { 0.5f, 1.0f, 2.0f, 4.0f };

        public ToolBar()
        {
        }


        /// <summary>
        /// Runs the base handling first, so the ribbon is updated only after the base plugin
        /// toolbar has processed the same event.
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);

            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
            
        }

        /// <summary>
        /// Chooses the update by the command's exact runtime type, so subclasses of these command
        /// types match none of the branches. The first block handles completed open and option
        /// commands; the later chain handles a failed open, a completed close and a completed menu
        /// refresh. A completed open runs only the first block.
        /// </summary>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand == null) return;
            if (sCommand.GetType() == typeof(FileCommand.OptionCommand) || sCommand.GetType() == typeof(FileCommand.OpenCommand))
            {
                if (commandEvent == SCommandEvent.COMPLETED)
                {
                    // Stays null for option commands, so the recent-document step further down
                    // runs only for an open command.
                    FileCommand.OpenCommand cmd = null;
                    if (sCommand.GetType() == typeof(FileCommand.OpenCommand))
                    {
                        cmd = sCommand as FileCommand.OpenCommand;
                        // An open that completes with no read paths leaves the toolbar untouched.
                        if (cmd.readPaths == null) return;
                    }
                    var sviewControl = sCommand.GetManager().GetSView();
                    this.SetWindowTitleName(sviewControl, true);
                    // Falls back to false when there is no viewer control, so the rotate toggle
                    // ends up unchecked.
                    bool IsConRotate = sviewControl != null ? sviewControl.GetDesignerParameters().IsConRotate : false;
                    var IsMultiSeleceted = sviewControl?.IsMultiSelect;
                    // These defaults hold when the animation manager or animation API is missing:
                    // every play toggle unchecked, recording off, and the multistage flag checked.
                    bool bPlayScene = false;
                    bool bPlayPosition = false;
                    bool bPlayVisible = false;
                    bool bPlayColor = false;
                    bool bPlaySectioning = false;
                    bool bPlaySound = false;
                    bool bPlayCollision = false;
                    bool bPlayTrochoid = false;
                    bool bPlayImage = false;
                    bool bRec = false;
                    bool bEvaluateFlag = true;
                    if (sviewControl.GetAnimationManager() != null)
                    {
                        bPlayScene = sviewControl.GetAnimationManager().IsCameraPlay();
                        bPlayPosition = sviewControl.GetAnimationManager().IsPositionPlay();
                        bPlayVisible = sviewControl.GetAnimationManager().IsVisiblePlay();
                        bPlayColor = sviewControl.GetAnimationManager().IsColorPlay();
                        bPlaySectioning = sviewControl.GetAnimationManager().IsClipPlay();
                        bPlaySound = sviewControl.GetAnimationManager().IsSoundPlay();
                        bPlayCollision = sviewControl.GetAnimationManager().IsCollisionPlay();
                        bPlayTrochoid = sviewControl.GetAnimationManager().IsShowTrochoid();
                        bPlayImage = sviewControl.GetAnimationManager().IsPlayImage();
                    }
                    if (sviewControl.AnimationAPI != null)
                    {
                        bRec = sviewControl.AnimationAPI.GetRecStatus();
                        bEvaluateFlag = sviewControl.AnimationAPI.GetEvaluateFlag();
                    }
                    // Invoke runs synchronously on the ribbon's UI thread; the state read above is
                    // captured by the lambda, so the controls get values taken before the
                    // dispatch.
                    PluginToolBar.MainRibbonMenu.Dispatcher.Invoke(new Action(() =>
                    {
                        if (sCommand is FileCommand.OpenCommand)
                        {
                            // Only an open re-enables the whole ribbon; a completed option command
                            // leaves the enabled states as they are.
                            SetEnabled(MainRibbonMenu, true);
                        }
                        // Each toggle is looked up by its XAML name and skipped when the name is
                        // absent, so a ribbon layout without one of these buttons is tolerated.
                        RibbonToggleButton OwnRotate = MainRibbonMenu.FindName("OwnRotate") as RibbonToggleButton;
                        if (OwnRotate != null) OwnRotate.IsChecked = IsConRotate;

                        RibbonToggleButton PlayScene = MainRibbonMenu.FindName("PlayScene") as RibbonToggleButton;
                        if (PlayScene != null) PlayScene.IsChecked = bPlayScene;

                        RibbonToggleButton PlayPosition = MainRibbonMenu.FindName("PlayPosition") as RibbonToggleButton;
                        if (PlayPosition != null) PlayPosition.IsChecked = bPlayPosition;

                        RibbonToggleButton PlayVisible = MainRibbonMenu.FindName("PlayVisible") as RibbonToggleButton;
                        if (PlayVisible != null) PlayVisible.IsChecked = bPlayVisible;

                        RibbonToggleButton PlayColor = MainRibbonMenu.FindName("PlayColor") as RibbonToggleButton;
                        if (PlayColor != null) PlayColor.IsChecked = bPlayColor;

                        RibbonToggleButton PlaySectioning = MainRibbonMenu.FindName("PlaySectioning") as RibbonToggleButton;
                        if (PlaySectioning != null) PlaySectioning.IsChecked = bPlaySectioning;

                        RibbonToggleButton PlayVoice = MainRibbonMenu.FindName("PlayVoice") as RibbonToggleButton;
                        if (PlayVoice != null) PlayVoice.IsChecked = bPlaySound;

                        RibbonToggleButton PlayCollision = MainRibbonMenu.FindName("PlayInterference") as RibbonToggleButton;
                        if (PlayCollision != null) PlayCollision.IsChecked = bPlayCollision;

                        RibbonToggleButton PlayTrochoid = MainRibbonMenu.FindName("PlayPathLine") as RibbonToggleButton;
                        if (PlayTrochoid != null) PlayTrochoid.IsChecked = bPlayTrochoid;

                        RibbonToggleButton PlayPicture = MainRibbonMenu.FindName("PlayPicture") as RibbonToggleButton;
                        if (PlayPicture != null) PlayPicture.IsChecked = bPlayImage;

                        RibbonMenuButton PlaySpeed = MainRibbonMenu.FindName("PlaySpeed") as RibbonMenuButton;
                        // Returns from the dispatched action, not from the method, so without a
                        // PlaySpeed element none of the later steps run: recent document,
                        // recording toggles, draw mode, observe type, seal gallery and record tab.
                        if (PlaySpeed == null) return;
                        string speedStr = ControlResource.FindString("Speed");
                        // Defaults to 1 when there is no animation manager, which gives the label
                        // "1x".
                        double speed = sviewControl.GetAnimationManager()?.GetPlaySpeed() ?? 1;
                        // Each known speed is matched within 0.001 so float rounding still hits a
                        // label; for example 2.0004 gives "2x", while an unlisted speed such as 3
                        // falls through to "1x".
                        if (Math.Abs(speed - 0.5) < 0.001)
                        {
                            PlaySpeed.Label = "0.5x";
                        }
                        else if (Math.Abs(speed - 1) < 0.001)
                        {
                            PlaySpeed.Label = "1x";
                        }
                        else if (Math.Abs(speed - 2) < 0.001)
                        {
                            PlaySpeed.Label = "2x";
                        }
                        else if (Math.Abs(speed - 4) < 0.001)
                        {
                            PlaySpeed.Label = "4x";
                        }
                        else
                        {
                            PlaySpeed.Label = "1x";
                        }
                        // Prefixes the localized "Speed" resource string to the chosen multiplier
                        // label.
                        PlaySpeed.Label = speedStr + PlaySpeed.Label;

                        //若菜单不点击日志无法保存，所以在打开时存储一下
                        if (cmd != null && cmd.IsFinished)
                        {
                            // Records only the first of the opened paths, and only once the open
                            // command reports it has finished.
                            SetRecentDocument(cmd.readPaths[0]);
                        }

                        //动画
                        RibbonToggleButton RecordOperation = MainRibbonMenu.FindName("RecordOperation") as RibbonToggleButton;
                        if (RecordOperation != null) RecordOperation.IsChecked = bRec;
                        // The curve-model toggle is checked when the animation API reports linear
                        // mode; it is unchecked when there is no API.
                        bool bLinear = sviewControl.AnimationAPI?.GetLinear() ?? false;
                        RibbonToggleButton CurveModle = MainRibbonMenu.FindName("CurveModle") as RibbonToggleButton;
                        if (CurveModle != null) CurveModle.IsChecked = bLinear;

                        RibbonToggleButton MultistageAnimation = MainRibbonMenu.FindName("MultistageAnimation") as RibbonToggleButton;
                        if (MultistageAnimation != null) MultistageAnimation.IsChecked = bEvaluateFlag;
                        RibbonToggleButton PMIShow = MainRibbonMenu.FindName("PMIShow") as RibbonToggleButton;
                        // PMI display is forced on after every completed open or option command,
                        // whatever its previous state; closing a file unchecks it again.
                        if (PMIShow != null) PMIShow.IsChecked = true;

                        //绘制方式
                        SetDefaultDrawMode(sviewControl);
                        // Resets the observe-type button to show the free-observation item's label
                        // and icons.
                        RibbonMenuItem defaultItem = MainRibbonMenu.FindName("FreeObservation") as RibbonMenuItem;
                        if (defaultItem != null) CommandObserveTypeChange(defaultItem.DataContext as MenuItemData);

                        // Inside this completed branch only the type test matters, so the seal
                        // gallery is rebuilt after an open but not after an option command.
                        if (sCommand.GetType() == typeof(FileCommand.OpenCommand) && commandEvent == SCommandEvent.COMPLETED)
                        {
                            RefreshSignet(sCommand);
                        }

                        //产成录制
                        var topModel = sviewControl.GetTopModel();
                        // Applies only when a top model exists, reports no children and an
                        // animation API is present.
                        if (topModel != null && topModel.GetChildren() == null && sviewControl.AnimationAPI != null)
                        {
                            if (sviewControl.AnimationAPI.GetShowRecUI())
                            {
                                // Turns recording UI off first; the checks below read GetShowRecUI
                                // again after this.
                                sviewControl.AnimationAPI.SetShowRecUI(false);
                            }
                            var animationApi = sviewControl.AnimationAPI;
                            RibbonToggleButton ShowRecUI = MainRibbonMenu.FindName("Transcribe") as RibbonToggleButton;
                            if (ShowRecUI != null)
                            {
                                if (animationApi.GetShowRecUI()) ShowRecUI.IsChecked = true; else ShowRecUI.IsChecked = false;
                                // The record toggle is disabled in this case whatever its checked
                                // state.
                                ShowRecUI.IsEnabled = false;
                            }
                            RibbonTab RecordTab = MainRibbonMenu.FindName("RecordTab") as RibbonTab;
                            // Collapses the record tab when recording UI is off; if it is on, the
                            // tab is shown and selected.
                            if (RecordTab != null) { if (animationApi.GetShowRecUI()) { RecordTab.Visibility = Visibility.Visible; RecordTab.IsSelected = true; } else RecordTab.Visibility = Visibility.Collapsed; }
                        }
                    }));
                }
            }
            if (sCommand.GetType() == typeof(FileCommand.OpenCommand) && commandEvent == SCommandEvent.ERROR)
            {
                PluginToolBar.MainRibbonMenu.Dispatcher.Invoke(new Action(() =>
                {
                    // A failed open that came from a recent-file entry closes the application menu
                    // drop-down; a failed open of any other kind leaves it open.
                    if (!string.IsNullOrEmpty((sCommand as FileCommand.OpenCommand).RecentFile))
                    {
                        MainRibbonMenu.ApplicationMenu.IsDropDownOpen = false;
                    }
                }));
            }
            else if (sCommand.GetType() == typeof(FileCommand.CloseCommand) && commandEvent == SCommandEvent.COMPLETED)
            {
                // Disables the ribbon first, so all toggles and buttons are disabled by the time
                // the title and PMI state are reset.
                SetEnabled(MainRibbonMenu, false);
                var sviewControl = sCommand.GetManager().GetSView();
                // Passing false drops the bracketed file name, so the title shows only
                // "SViewDesigner".
                SetWindowTitleName(sviewControl, false);
                RibbonToggleButton PMIShow = MainRibbonMenu.FindName("PMIShow") as RibbonToggleButton;
                if (PMIShow != null) PMIShow.IsChecked = false;
                // Rebuilds the seal gallery from the designer parameters that remain after the
                // close.
                RefreshSignet(sCommand);
            }
            else if (sCommand.GetType() == typeof(MIROVIA.SView.Plugin.FileCommand.RefreshMenuItemCommand) && commandEvent == SCommandEvent.COMPLETED)
            {
                // A completed menu refresh only rebuilds the seal gallery and changes no other
                // control.
                RefreshSignet(sCommand);
            }
        }

        /// <summary>
        /// Mirrors the chosen observation item onto the ObserveType menu button; null data gives an
        /// empty label, and an empty label leaves the button unchanged.
        /// </summary>
        private void CommandObserveTypeChange(MenuItemData data)
        {
            string labelStr = "";
            Uri smallImage = null;
            Uri largeImage = null;
            if (data != null)
            {
                labelStr = data.Label;
                smallImage = data.SmallImage;
                largeImage = data.SmallImage;
            }
            if (!labelStr.Equals(""))
            {
                RibbonMenuButton ObserveType = MainRibbonMenu.FindName("ObserveType") as RibbonMenuButton;
                if (ObserveType != null)
                {
                    ObserveType.Label = labelStr;
                    ObserveType.LargeImageSource = new BitmapImage(smallImage);
                    ObserveType.SmallImageSource = new BitmapImage(largeImage);
                }
            }
        }

        /// <summary>
        /// Recurses from the Ribbon down through tabs, groups, application menu items and the
        /// quick-access toolbar items, setting IsEnabled on leaf controls. Apart from the top-level
        /// Ribbon, which is matched with `is`, types are compared exactly, and items of any other
        /// type are passed over silently. Leaves are written only when their state differs, so no
        /// change is raised for controls that are already correct.
        /// </summary>
        private void SetEnabled(object control, bool value)
        {
            if (control is Ribbon)
            {
                Ribbon showControl = control as Ribbon;
                if (showControl != null)
                {
                    foreach (var ribbontab in showControl.Items)
                    {
                        SetEnabled(ribbontab, value);
                    }
                    // The application menu and quick-access toolbar are not in Items, so they are
                    // visited separately.
                    SetEnabled(showControl.ApplicationMenu, value);
                    SetEnabled(showControl.QuickAccessToolBar, value);
                }
            }
            else if (control.GetType() == typeof(RibbonTab))
            {
                RibbonTab showControl = control as RibbonTab;
                if (showControl != null)
                {
                    foreach (var groups in showControl.Items)
                    {
                        SetEnabled(groups, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonGroup))
            {
                RibbonGroup showControl = control as RibbonGroup;
                if (showControl != null)
                {
                    foreach (var button in showControl.Items)
                    {
                        SetEnabled(button, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonButton))
            {
                RibbonButton showControl = control as RibbonButton;
                if (showControl != null && showControl.IsEnabled != value) showControl.IsEnabled = value;
            }
            else if (control.GetType() == typeof(RibbonToggleButton))
            {
                RibbonToggleButton showControl = control as RibbonToggleButton;
                if (showControl != null && showControl.IsEnabled != value) showControl.IsEnabled = value;
            }
            else if (control.GetType() == typeof(RibbonMenuButton))
            {
                RibbonMenuButton showControl = control as RibbonMenuButton;
                if (showControl != null && showControl.IsEnabled != value) showControl.IsEnabled = value;
            }
            else if (control.GetType() == typeof(RibbonComboBox))
            {
                RibbonComboBox showControl = control as RibbonComboBox;
                if (showControl != null && showControl.IsEnabled != value) showControl.IsEnabled = value;
            }
            else if (control.GetType() == typeof(RibbonSplitButton))
            {
                RibbonSplitButton showControl = control as RibbonSplitButton;
                if (showControl != null && showControl.IsEnabled != value)
                {
                    // Undo and Redo can be disabled here but are never re-enabled by this walk;
                    // other split buttons follow the requested value.
                    if (!showControl.Name.Equals("Undo") && !showControl.Name.Equals("Redo")) showControl.IsEnabled = value;
                    else if (!value) showControl.IsEnabled = value;
                }
            }
            else if (control.GetType() == typeof(Slider))
            {
                Slider showControl = control as Slider;
                if (showControl != null && showControl.IsEnabled != value) showControl.IsEnabled = value;
            }
            else if (control.GetType() == typeof(RibbonApplicationMenu))
            {
                RibbonApplicationMenu showControl = control as RibbonApplicationMenu;
                if (showControl != null)
                {
                    foreach (var item in showControl.Items)
                    {
                        SetEnabled(item, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonApplicationMenuItem))
            {
                RibbonApplicationMenuItem showControl = control as RibbonApplicationMenuItem;
                // Only the document-related menu entries listed here are toggled; every other
                // application menu item keeps its current state, so file commands such as open
                // stay usable without a document.
                if (showControl != null && (showControl.Name == "menu_Save" || showControl.Name == "menu_SaveAs"
                        || showControl.Name == "menu_Close" || showControl.Name == "menu_Import"
                        || showControl.Name == "menu_DocumentProperties" || showControl.Name == "menu_Doc_Option"  || showControl.Name == "menu_Export")) showControl.IsEnabled = value;
            }
            else if (control.GetType() == typeof(RibbonQuickAccessToolBar))
            {
                RibbonQuickAccessToolBar showControl = control as RibbonQuickAccessToolBar;
                if (showControl != null)
                {
                    foreach (var item in showControl.Items)
                    {
                        SetEnabled(item, value);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the ribbon's centre title on the application dispatcher; it does nothing when
        /// there is no running Application or the viewer has no read file path.
        /// </summary>
        private void SetWindowTitleName(SViewControl sviewControl,bool isOpen)
        {
            if (Application.Current == null) return;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                string filePath = sviewControl.ReadFilePath;
                if (filePath != null)
                {
                    FileInfo fileInfo = new FileInfo(filePath);
                    // Name is the file name with its extension, taken from the path string.
                    string fileName = fileInfo?.Name;
                    var centerTitle = "SViewDesigner";
                    if (isOpen)
                    {
                        // For example, an open with ReadFilePath "models\part.svl" gives the title
                        // "SViewDesigner[part.svl]".
                        centerTitle += "[" + fileName + "]";
                    }
                    Window parentWin = (Application.Current.MainWindow);
                    MainRibbonMenu.CenterTitle = centerTitle;
                }
            }));
        }

        /// <summary>
        /// 设置默认显示方式
        /// </summary>
        /// <param name="sviewControl"></param>
        private void SetDefaultDrawMode(SViewControl sviewControl)
        {
            // Maps the designer's render mode to its matching draw-mode menu item and shows it on
            // the Pattern button. EmNormal, and any mode with no case below, keep the solid
            // draw-mode item.
            var IsDesignerParameters = sviewControl.GetDesignerParameters();
            RibbonMenuItem DefaultType = MainRibbonMenu.FindName("SolidDrawMode") as RibbonMenuItem;
            switch (IsDesignerParameters.RenderMode)
            {
                case M3DRenderMode.EmBreakLine:
                    DefaultType = MainRibbonMenu.FindName("BoundaryLineDrawMode") as RibbonMenuItem;
                    break;
                case M3DRenderMode.EmFrame:
                    DefaultType = MainRibbonMenu.FindName("WireDrawMode") as RibbonMenuItem;
                    break;
                case M3DRenderMode.EmTriline:
                    DefaultType = MainRibbonMenu.FindName("TrilineDrawMode") as RibbonMenuItem;
                    break;
                case M3DRenderMode.EmTranslucent:
                    DefaultType = MainRibbonMenu.FindName("TransparentDrawMode") as RibbonMenuItem;
                    // In the translucent case the render mode is written back with the value it
                    // already holds.
                    IsDesignerParameters.RenderMode = M3DRenderMode.EmTranslucent;
                    break;
                case M3DRenderMode.EmNormal:
                default:
                    break;
            }
            // Passes on the selected item's data context, which is expected to be a MenuItemData.
            CommandDrawModeChange(DefaultType.DataContext as MenuItemData);
        }

        /// <summary>
        /// Copies a draw-mode item's label and images onto the Pattern menu button; null data gives
        /// an empty label and leaves the button unchanged.
        /// </summary>
        private void CommandDrawModeChange(MIROVIA.SView.ControlData.ControlData data)
        {
            string labelStr = "";
            Uri smallImage = null;
            Uri largeImage = null;
            if (data != null)
            {
                labelStr = data.Label;
                smallImage = data.SmallImage;
                largeImage = data.SmallImage;
            }
            if (!labelStr.Equals(""))
            {
                RibbonMenuButton Coloring = MainRibbonMenu.FindName("Pattern") as RibbonMenuButton;
                if (Coloring != null)
                {
                    Coloring.Label = labelStr;
                    Coloring.LargeImageSource = new BitmapImage(smallImage);
                    Coloring.SmallImageSource = new BitmapImage(largeImage);
                }
            }
        }

        /// <summary>
        /// Rebuilds the seal gallery from the first-generation seals in the designer parameters;
        /// nothing happens when the ribbon has no Signet element.
        /// </summary>
        private void RefreshSignet(SCommand sCommand)
        {
            List<SealModel> data = sCommand.GetManager().GetSView().GetDesignerParameters().SealManager.FirstGeneration;
            object split = MainRibbonMenu.FindName("Signet");
            if (split != null)
            {
                // Expects the split button's first item to be a RibbonGallery whose data context
                // is a GalleryData<object>; the seal icons go into its first category.
                var galleryData = (GalleryData<object>)((split as RibbonSplitButton).Items.GetItemAt(0) as RibbonGallery).DataContext;
                // Clearing before refilling keeps the gallery an exact copy of the current seal
                // list instead of adding to what was shown before.
                galleryData.CategoryDataCollection.First().GalleryItemDataCollection.Clear();
                foreach (var seal in data)
                {
                    // Null seal entries are skipped; the rest are added in list order, so a list
                    // of three seals with one null shows two icons.
                    if (seal != null)
                        galleryData.CategoryDataCollection.First().GalleryItemDataCollection.Add(seal.SealIcon);
                }
            }
        }
    }
}
