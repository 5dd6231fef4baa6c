/*
 * Keeps the ribbon toolbar in step with the viewer's commands. Each command event that reaches the
 * plugin toolbar goes to one dispatcher method. That method picks a branch by the command's exact
 * runtime type and by the event phase (STARTED, COMPLETED or CANCLED). Most branches look up a
 * named ribbon control through MainRibbonMenu.FindName and then either copy the command's state
 * onto the control's checked state, or copy the control's checked state into the command at start.
 * The draw-mode, observe-type and edit-mode branches find a menu item and pass its data context to
 * a helper that restyles the matching drop-down button. EnableToolBar queues enable changes on the
 * ribbon's dispatcher.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using MIROVIA.SView.Base;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.ViewCommand;
using MIROVIA.SView.ControlData;
using System.Windows.Threading;
using System.Windows.Controls.Ribbon;
namespace MIROVIA.SView.Plugin
{
    /// <summary>
    /// Ribbon toolbar for the view-command plugin. All of its behaviour comes from overriding the
    /// base command handler. It declares no fields of its own, so every control is looked up by
    /// name through the inherited MainRibbonMenu each time an event arrives.
    /// </summary>
    class ToolBar : PluginToolBar
    {
        #region 实现接口

        /// <summary>
        /// Adds nothing to the base constructor.
        /// </summary>
        public ToolBar()
            : base()
        {
        }


        /// <summary>
        /// Override through which command events arrive. commandEventArgs is read directly, so it
        /// must not be null; a null command is tolerated because UpdateToolBar checks for it.
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }

       
        #endregion

        /// <summary>
        /// Branches compare GetType() with typeof, which is exact type equality. A subclass of one
        /// of these commands therefore matches no branch and leaves the toolbar unchanged, as does
        /// any command type not listed. Only the first matching branch runs, so the order of the
        /// else-if chain decides which branch handles a type.
        /// </summary>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            
            if (sCommand != null)
            {
                //画线模式命令
                if (sCommand.GetType() == typeof(SDrawModeCommand))
                {
                    // Draw mode reacts only when the command starts. Later phases of the same
                    // command leave the Pattern button as it is.
                    if(commandEvent == SCommandEvent.STARTED)
                    {
                     
                        SDrawModeCommand drawModeCommand = sCommand as SDrawModeCommand;
                        RibbonMenuItem drawModeMenuItem = null;
                        // Mode is an int compared with casts of the DrawMode members. For example,
                        // a Mode equal to (int)DrawMode.Wire selects the WireDrawMode item. A
                        // value outside the five listed cases leaves drawModeMenuItem null, so
                        // nothing is restyled.
                        switch (drawModeCommand.Mode)
                        {
                            case (int)DrawMode.Solid:
                                drawModeMenuItem = MainRibbonMenu.FindName("SolidDrawMode") as RibbonMenuItem;
                                break;
                            case (int)DrawMode.Transparent:
                                drawModeMenuItem = MainRibbonMenu.FindName("TransparentDrawMode") as RibbonMenuItem;
                                break;
                            case (int)DrawMode.Wire:
                                drawModeMenuItem = MainRibbonMenu.FindName("WireDrawMode") as RibbonMenuItem;
                                break;
                            case (int)DrawMode.BoundaryLine:
                                drawModeMenuItem = MainRibbonMenu.FindName("BoundaryLineDrawMode") as RibbonMenuItem;
                                break;
                            case (int)DrawMode.Triline:
                                drawModeMenuItem = MainRibbonMenu.FindName("TrilineDrawMode") as RibbonMenuItem;
                                break;
                            default:
                                break;
                        }
                        if (drawModeMenuItem != null)
                        {
                            // If the item's DataContext is not a MenuItemData, the cast gives null
                            // and CommandPatternChange treats it as an empty label and does
                            // nothing.
                            this.CommandPatternChange(drawModeMenuItem.DataContext as MenuItemData);
                        }
                    }

                }
                else if (sCommand.GetType() == typeof(SCameraCommand)) //相机切换命令
                {
                    // The camera branch waits for COMPLETED so that it reads the projection flag
                    // after the command has applied it. True checks the CameraType toggle and
                    // false clears it.
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        SCameraCommand viewTypeCommand = sCommand as SCameraCommand;
                        RibbonToggleButton perspectiveView = MainRibbonMenu.FindName("CameraType") as RibbonToggleButton;

                        if (perspectiveView != null)
                        {
                            //设置当前状态
                            if (viewTypeCommand.CameraProjectionType)
                            {
                                perspectiveView.IsChecked = true;
                            }
                            else
                            {
                                perspectiveView.IsChecked = false;
                            }
                        }
                    }
                }

              

                else if (sCommand.GetType() == typeof(SPreSelectCommand))//预选命令
                {
                    // The pre-select toggle mirrors IsPreSelect once the command has completed:
                    // true checks the toggle and false clears it.
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        SPreSelectCommand preSelectCommand = sCommand as SPreSelectCommand;
                        RibbonToggleButton preSelect = MainRibbonMenu.FindName("PreSelect") as RibbonToggleButton;
                        if (preSelect != null)
                        {
                            //设置预选状态
                            if (preSelectCommand.IsPreSelect)
                            {
                                preSelect.IsChecked = true;
                            }
                            else
                            {
                                preSelect.IsChecked = false;
                            }
                        }    
                    }
                }
                
                else if (sCommand.GetType() == typeof(SWatchModelCommand))//模型观察命令
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SWatchModelCommand watchModelCommand = sCommand as SWatchModelCommand;
                        RibbonMenuItem observeTypeMenuItem = null;
                        // WatchType is an int compared with ObserveType members. Scene and any
                        // unlisted value select no item, so the ObserveType button keeps its
                        // current label and images.
                        switch (watchModelCommand.WatchType)
                        {
                            case (int)ObserveType.Free:
                                observeTypeMenuItem = MainRibbonMenu.FindName("FreeObservation") as RibbonMenuItem;
                                break;
                            case (int)ObserveType.Dynamic:
                                observeTypeMenuItem = MainRibbonMenu.FindName("DynamicObservation") as RibbonMenuItem;
                                break;
                            case (int)ObserveType.Constraint:
                                observeTypeMenuItem = MainRibbonMenu.FindName("ConstraintObservation") as RibbonMenuItem;
                                break;
                            case (int)ObserveType.Scene:
                                break;
                            default:
                                break;

                        }
                        if (observeTypeMenuItem != null)
                        {
                            // Unlike the draw-mode path, this helper also copies the item's label
                            // onto the ObserveType button.
                            this.CommandObserveTypeChange(observeTypeMenuItem.DataContext as MenuItemData);
                        }
                    }
                }

                else if (sCommand.GetType() == typeof(SLightCreateCommand))//灯光创建命令
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SLightCreateCommand sLightCreateCommand = sCommand as SLightCreateCommand;
                        
                        switch (sLightCreateCommand.LightType)
                        {
                            case (int)(LightType.Spot):
                                MainRibbonMenu.FindName("SpotLight");
                                break;
                            case (int)(LightType.Derectional):
                                MainRibbonMenu.FindName("DerectionalLight");
                                break;
                            case (int)(LightType.Positional):
                                MainRibbonMenu.FindName("PositionalLight");
                                break;
                            case (int)(LightType.Scene):
                                break;
                        }

                    }
                }

                else if (sCommand.GetType() == typeof(SOwnRotateCommand))//自转
                {
                    // After completion the OwnRotate toggle mirrors IsConRotate: true checks it
                    // and false clears it.
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        SOwnRotateCommand sOwnRotateCommand = sCommand as SOwnRotateCommand;
                        RibbonToggleButton ownRotate = MainRibbonMenu.FindName("OwnRotate") as RibbonToggleButton;
                        if (ownRotate != null)
                        {
                            //设置状态
                            if (sOwnRotateCommand.IsConRotate)
                            {
                                ownRotate.IsChecked = true;
                            }
                            else
                            {
                                ownRotate.IsChecked = false;
                            }
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SPMIShowCommand))//显示PMI
                {
                    // Here data flows the other way. At start, the PMIShow toggle's state is
                    // written into the command, so the command runs with whatever the user
                    // toggled. The comparison IsChecked == true maps an indeterminate (null) state
                    // to false.
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SPMIShowCommand spmiShowCommand = sCommand as SPMIShowCommand;
                        RibbonToggleButton PMIShow = MainRibbonMenu.FindName("PMIShow") as RibbonToggleButton;
                        if (PMIShow != null)
                        {
                            spmiShowCommand.ShowPMI = PMIShow.IsChecked == true;
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(UndoCommand) || sCommand.GetType() == typeof(RedoCommand))
                {
                    // Undo and redo share one branch. After either completes, the undo button is
                    // refreshed from the undo manager reached through the command's manager and
                    // its view.
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        UpDataUndoButton(sCommand.GetManager().GetSView().UnDoManager);
                    }
                }
                else if (sCommand.GetType() == typeof(SMultiSelectCommand))//多选
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SMultiSelectCommand sMultiSelectCommand = sCommand as SMultiSelectCommand;
                        RibbonToggleButton multiSelect = MainRibbonMenu.FindName("MultiSelect") as RibbonToggleButton;
                        if (multiSelect != null)
                        {
                            // Copies the MultiSelect toggle into the command at start. The cast
                            // needs IsChecked to hold a value; an indeterminate (null) state
                            // throws InvalidOperationException.
                            sMultiSelectCommand.MultiSelect = (bool)multiSelect.IsChecked;
                        }
                    }
                }

                else if (sCommand.GetType() == typeof(SRoamCommand))//启动漫游
                {
                    
                    // Roam is handled on every phase, not just one, and the toggle and the command
                    // flag are kept in step both ways.
                    SRoamCommand sRoamCommand = sCommand as SRoamCommand;
                    
                    RibbonToggleButton roam = MainRibbonMenu.FindName("Roam") as RibbonToggleButton;
                    if(roam != null)//启动漫游
                    {
                        // Nothing happens if the toggle is indeterminate or the command did not
                        // cast to SRoamCommand.
                        if(roam.IsChecked != null && sRoamCommand != null)
                        {
                            // On STARTED with walk-through already opened in the command, the
                            // toggle is forced on so the flag copied on the next step stays true.
                            if ((commandEvent == SCommandEvent.STARTED) && sRoamCommand.WalkThroughOpened)                        
                            {
                                if (roam != null) 
                                {
                                    if (roam.IsChecked != null)
                                    {
                                        roam.IsChecked = true;
                                    }
                                }
                            }
                            // The command flag then mirrors the toggle. For example, on STARTED
                            // with WalkThroughOpened false and the toggle unchecked, the flag
                            // stays false; with the toggle checked, it becomes true.
                            sRoamCommand.WalkThroughOpened = (bool)roam.IsChecked;

                            // After completion or cancellation, the toggle is cleared. The flag
                            // was copied before this reset, so the command keeps the value it had
                            // before the toggle went off.
                            if ((commandEvent == SCommandEvent.CANCLED) ||
                                (commandEvent == SCommandEvent.COMPLETED))
                            {
                                roam.IsChecked = false;
                            }
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SSearchCommand))//查找
                {
                    
                    SSearchCommand sSearchCommand = sCommand as SSearchCommand;
                    RibbonToggleButton search = MainRibbonMenu.FindName("Search") as RibbonToggleButton;
                    // Search at start first copies the toggle into the command. If the resulting
                    // flag is true, it re-asserts the checked state. For example, a checked toggle
                    // sets SearchCommandOpened true and stays checked.
                    if ( commandEvent == SCommandEvent.STARTED)
                    {
                        if (search != null)
                        {
                            if (search.IsChecked != null && sSearchCommand != null)
                            {
                                sSearchCommand.SearchCommandOpened = (bool)search.IsChecked;
                            }
                        }
                        if (sSearchCommand.SearchCommandOpened)
                        {
                            if (search != null)
                            {
                                if (search.IsChecked != null)
                                {
                                    search.IsChecked = true;
                                }
                            }
                        }
                    }
                    else if ((commandEvent == SCommandEvent.COMPLETED) || (commandEvent == SCommandEvent.CANCLED))
                    {
                        search.IsChecked = false;
                    }
                }
                else if (sCommand.GetType() == typeof(SChangeViewCommand))
                {
                    // Changing the view updates the same CameraType toggle that the camera branch
                    // uses, so both keep it consistent with the active view's projection.
                    SChangeViewCommand sChangeViewCommand = sCommand as SChangeViewCommand;
                    RibbonToggleButton view = MainRibbonMenu.FindName("CameraType") as RibbonToggleButton;
                    if (commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (view != null && sChangeViewCommand != null && sChangeViewCommand.CurrentSModelView != null)
                        {
                            // A Parallel projection clears the toggle; any other projection type
                            // checks it.
                            if (sChangeViewCommand.CurrentSModelView.GetCameraProjectionType() == SView.Base.ProjectionType.Parallel)
                            {
                                view.IsChecked = false;
                            }
                            else
                            {
                                view.IsChecked = true;
                            }
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SCameraStateCommand))//相机状态
                {
                    
                    // The CameraState toggle stays checked while the command runs. It is checked
                    // only if it currently holds a value, and it is cleared on completion or
                    // cancellation.
                    RibbonToggleButton cameraState = MainRibbonMenu.FindName("CameraState") as RibbonToggleButton;
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (cameraState != null)
                        {
                            if (cameraState.IsChecked != null)
                            {
                                cameraState.IsChecked = true;
                            }
                        }

                    }
                    else if ((commandEvent == SCommandEvent.COMPLETED) || (commandEvent == SCommandEvent.CANCLED))
                    {
                        cameraState.IsChecked = false;
                    }
                }
                else if (sCommand.GetType() == typeof(SChangeDesignerModeCommand) && commandEvent == SCommandEvent.COMPLETED)
                {

                    // This branch runs only on COMPLETED. It reads the edit mode from the static
                    // SViewDesignerParameters.DesignerMode rather than from the command, so it
                    // relies on that global value already being updated when completion is
                    // reported.
                    SViewDesignerParameters.EditMode editMode = SViewDesignerParameters.DesignerMode;
                    // In any mode other than Designer, the ReverseSelect button is disabled
                    // through the queued EnableToolBar call. Nothing in this branch re-enables it
                    // when Designer mode returns.
                    if (editMode != SViewDesignerParameters.EditMode.Designer)
                    {
                        this.EnableToolBar("RibbonButton", "ReverseSelect", false);
                    }

                    RibbonMenuItem editModeMenuItem = null;
                    // Each of the four edit modes maps to its own menu item. Any other value
                    // selects none, and the EditMode button keeps its current look.
                    switch (editMode)
                    {
                        case SViewDesignerParameters.EditMode.Designer:
                            editModeMenuItem = MainRibbonMenu.FindName("DesignerMode") as RibbonMenuItem;
                            break;
                        case SViewDesignerParameters.EditMode.View:
                            editModeMenuItem = MainRibbonMenu.FindName("ViewMode") as RibbonMenuItem;
                            break;
                        case SViewDesignerParameters.EditMode.Animation:
                            editModeMenuItem = MainRibbonMenu.FindName("AnimationMode") as RibbonMenuItem;
                            break;
                        case SViewDesignerParameters.EditMode.Story:
                            editModeMenuItem = MainRibbonMenu.FindName("StoryMode") as RibbonMenuItem;
                            break;
                        default:
                            break;
                    }
                    if (editModeMenuItem != null)
                    {
                        // Passes the item's data to the helper that updates the EditMode button's
                        // label and images.
                        this.CommandEditModeChange(editModeMenuItem.DataContext as MenuItemData);
                    }

                }
                else if (sCommand.GetType() == typeof(StatisticsCommand))//统计
                {
                    // The Statistics toggle is checked at start when it holds a value and the
                    // command cast succeeded. It is cleared on completion or cancellation.
                    StatisticsCommand dynamicStatisticCommand = sCommand as StatisticsCommand;
                    RibbonToggleButton statistics = MainRibbonMenu.FindName("Statistics") as RibbonToggleButton;

                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (statistics != null)
                        {
                            if (statistics.IsChecked != null && dynamicStatisticCommand != null)
                            {
                                statistics.IsChecked = true;
                            }
                        }
                    }
                    else if ((commandEvent == SCommandEvent.COMPLETED) || (commandEvent == SCommandEvent.CANCLED))
                    {
                        statistics.IsChecked = false;
                    }
                }
                else if (sCommand.GetType() == typeof(SSelectSameColorModelCommand) && commandEvent == SCommandEvent.STARTED)
                {
                    // Selecting by colour and selecting by name act as mutually exclusive menu
                    // items. On start this branch first unchecks the name item, then flips the
                    // colour item.
                    SSelectSameColorModelCommand sSelectSameColorModelCommand = sCommand as SSelectSameColorModelCommand;
                    RibbonMenuItem selectSameNameModel = MainRibbonMenu.FindName("SelectSameNameModel") as RibbonMenuItem;
                    if (selectSameNameModel != null)
                    {
                        // RibbonMenuItem derives from MenuItem, so these casts reach the ordinary
                        // MenuItem.IsChecked property.
                        if ((selectSameNameModel as MenuItem).IsChecked == true)
                        {
                            (selectSameNameModel as MenuItem).IsChecked = false;
                        }
                    }
                    RibbonMenuItem selectSameColorModel = null;
                    selectSameColorModel = MainRibbonMenu.FindName("SelectSameColorModel") as RibbonMenuItem;

                    if (selectSameColorModel != null)
                    {
                        
                        // The command flag is computed from the state before the flip, so after
                        // the next line the command and the item agree. For example, an unchecked
                        // item gives SelectShapeByColor true and becomes checked; pressing again
                        // gives false and unchecks it.
                        sSelectSameColorModelCommand.SelectShapeByColor = !(selectSameColorModel as MenuItem).IsChecked;
                        (selectSameColorModel as MenuItem).IsChecked = !(selectSameColorModel as MenuItem).IsChecked;
                     

                    }

                }
                else if (sCommand.GetType() == typeof(SSelectSameNameModelCommand) && commandEvent == SCommandEvent.STARTED)
                {
                    // Mirror of the colour branch: it clears the colour item, then flips the name
                    // item and hands the new state to SelectShapeByName.
                    SSelectSameNameModelCommand sSelectSameNameModelCommand = sCommand as SSelectSameNameModelCommand;   

                    RibbonMenuItem selectSameColorModel = MainRibbonMenu.FindName("SelectSameColorModel") as RibbonMenuItem;
                    if (selectSameColorModel != null)
                    {
                        if ((selectSameColorModel as MenuItem).IsChecked == true)
                        {
                            (selectSameColorModel as MenuItem).IsChecked = false;
                        }
                    }
                    RibbonMenuItem selectSameNameModel = null;
                    selectSameNameModel = MainRibbonMenu.FindName("SelectSameNameModel") as RibbonMenuItem;
                    if (selectSameNameModel != null)
                    {
                        // As with colour, the flag is the negation of the pre-flip state, so
                        // unchecked becomes true and the item ends up checked.
                        sSelectSameNameModelCommand.SelectShapeByName = !(selectSameNameModel as MenuItem).IsChecked;
                        (selectSameNameModel as MenuItem).IsChecked = !(selectSameNameModel as MenuItem).IsChecked;
                    }

                }
                else if (sCommand.GetType() == typeof(SChangeCameraToFaceCommand))      // 相机对齐平面
                {
                    // The ChangeCameraToFace toggle is checked while the command runs and cleared
                    // on COMPLETED. A CANCLED event leaves it as it was.
                    RibbonToggleButton ChangeToFace = MainRibbonMenu.FindName("ChangeCameraToFace") as RibbonToggleButton;
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if(ChangeToFace != null)            // 打开相机对齐
                        {
                            ChangeToFace.IsChecked = true;
                        }
                    }
                    else if (commandEvent == SCommandEvent.COMPLETED)   // 关闭相机对齐
                    {
                        if(ChangeToFace != null)
                        {
                            ChangeToFace.IsChecked = false;
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SLookaroundCommand)) //旋转视点
                {
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        SLookaroundCommand sLookaroundCommand = sCommand as SLookaroundCommand;
                        RibbonToggleButton Lookaround = MainRibbonMenu.FindName("Lookaround") as RibbonToggleButton;
                        if (Lookaround != null)
                        {
                            // Copies the Lookaround toggle into the command at start. The cast
                            // needs IsChecked to hold a value; an indeterminate (null) state
                            // throws InvalidOperationException.
                            sLookaroundCommand.Lookaround = (bool)Lookaround.IsChecked;
                        }
                    }
                }
                else if (sCommand.GetType() == typeof(SReverseVisibleCommand)) //隔离反选
                {
                    if (commandEvent == SCommandEvent.STARTED && sCommand.GetType() == typeof(SReverseVisibleCommand))
                    {
                        MainRibbonMenu.FindName("ReverseVisible");
                    }
                }
            }
        }

        /// <summary>
        /// Restyles the Pattern drop-down after a draw-mode change. It takes the broader
        /// ControlData type, and the draw-mode branch passes a MenuItemData. It sets only the
        /// images and never the label, unlike the observe-type and edit-mode helpers.
        /// </summary>
        private void CommandPatternChange(ControlData.ControlData data)
        {
            // The label defaults to empty, so null data leaves it empty, and an empty label is the
            // signal to leave the button untouched.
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
                RibbonMenuButton PatternButton = MainRibbonMenu.FindName("Pattern") as RibbonMenuButton;
                if (PatternButton != null)
                {
                    // A new BitmapImage is built from the URI on every call, rather than reusing
                    // the one already on the button.
                    PatternButton.LargeImageSource = new BitmapImage(largeImage);
                    PatternButton.SmallImageSource = new BitmapImage(smallImage);
                }
            }
        }

        /// <summary>
        /// Restyles the ObserveType drop-down from an observe-type menu item. It copies the label
        /// and both images, and does nothing for null data or an empty label.
        /// </summary>
        private void CommandObserveTypeChange(ControlData.MenuItemData data)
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
                RibbonMenuButton observeButton = MainRibbonMenu.FindName("ObserveType") as RibbonMenuButton;
                if (observeButton != null)
                {
                    observeButton.Label = label;
                    observeButton.LargeImageSource = new BitmapImage(largeImage);
                    observeButton.SmallImageSource = new BitmapImage(smallImage);
                }
            }
        }
        /// <summary>
        /// Public helper for enabling or disabling a named ribbon control. Only the "RibbonButton"
        /// menu type is handled; any other value does nothing.
        /// </summary>
        public void EnableToolBar(string menuType, string strName, bool bEnable)
        {
            if (menuType == "RibbonButton")
            {
                // The lookup and the change are queued with BeginInvoke at Normal priority on the
                // ribbon's dispatcher. The method can therefore be called from any thread, but it
                // returns before the button actually changes.
                MainRibbonMenu.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    // A name that is not found, or that names a control other than a RibbonButton,
                    // is silently ignored.
                    RibbonButton button = MainRibbonMenu.FindName(strName) as RibbonButton;
                    if (button != null)
                    {
                        button.IsEnabled = bEnable;
                    }
                }));
            }
        }
        /// <summary>
        /// Restyles the EditMode drop-down after a designer-mode change. It copies the label and
        /// both images, and skips null data or an empty label.
        /// </summary>
        private void CommandEditModeChange(ControlData.ControlData data)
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
                RibbonMenuButton editModeButton = MainRibbonMenu.FindName("EditMode") as RibbonMenuButton;
                if (editModeButton != null)
                {
                    editModeButton.Label = label;
                    editModeButton.LargeImageSource = new BitmapImage(largeImage);
                    editModeButton.SmallImageSource = new BitmapImage(smallImage);
                }
            }
        }

        /// <summary>
        /// Restyles the SelectSameObject drop-down with the item's images and leaves its label
        /// unchanged. It skips null data or an empty label.
        /// </summary>
        private void CommandSelectSameObjectChange(ControlData.MenuItemData data)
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
                RibbonMenuButton selectSameObjectButton = MainRibbonMenu.FindName("SelectSameObject") as RibbonMenuButton;
                if (selectSameObjectButton != null)
                {
                    selectSameObjectButton.LargeImageSource = new BitmapImage(largeImage);
                    selectSameObjectButton.SmallImageSource = new BitmapImage(smallImage);
                }
            }
        }

        /// <summary>
        /// Restyles the control named Visibility2 with the item's images and leaves its label
        /// unchanged. It skips null data or an empty label.
        /// </summary>
        private void CommandVisibilityChange(ControlData.MenuItemData data)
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
                RibbonMenuButton VisibilityButton = MainRibbonMenu.FindName("Visibility2") as RibbonMenuButton;
                if (VisibilityButton != null)
                {
                    VisibilityButton.LargeImageSource = new BitmapImage(largeImage);
                    VisibilityButton.SmallImageSource = new BitmapImage(smallImage);
                }
            }
        }

    }
}
