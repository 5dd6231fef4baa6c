/*
 * Keeps the material-editor ribbon controls in step with command events. SCommandEventHandler
 * passes each event to the base tool bar and then to UpdateToolBar, which matches the command's
 * exact runtime type and looks up its control on MainRibbonMenu by name. Most toggle buttons are
 * checked on STARTED and unchecked on CANCLED or COMPLETED. The material library command instead
 * takes its opened flag from its button, the transparency command loads a selected model's alpha
 * into a slider, and cancelling the editor window rebuilds the material library dialog.
 * GetLastModel and IsTopModelSelected decide which selected model supplies that alpha.
 */
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using System.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Plugin.MaterialEditorCommand;

namespace MIROVIA.SView.Plugin
{
    internal class ToolBar : PluginToolBar
    {
        public ToolBar()
        {
        }

        /// <summary>
        /// The base tool bar handles the event before UpdateToolBar adjusts buttons, so the states
        /// set here come after the base class's changes for the same event.
        /// </summary>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }
        /// <summary>
        /// The type checks are exact and mutually exclusive, so at most one branch below acts on a
        /// given command, and the early returns only skip the remaining checks. A null command
        /// leaves every control unchanged.
        /// </summary>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                //materialLibraryCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialLibraryCommand))
                {
                    // The as cast cannot fail after the exact type check, so
                    // materialLibraryCommand is non-null here. The button lookup can still return
                    // null if MainRibbonMenu has no element named "MaterialLibrary", or if that
                    // element is not a RibbonToggleButton.
                    MaterialEditorCommand.MaterialLibraryCommand materialLibraryCommand = sCommand as MaterialEditorCommand.MaterialLibraryCommand;
                    RibbonToggleButton materialLibraryButton = MainRibbonMenu.FindName("MaterialLibrary") as RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED && materialLibraryButton != null)
                    {
                        // Unlike the other buttons, this one is read rather than written: on
                        // STARTED the command's opened flag copies the button's current checked
                        // state. An indeterminate button (IsChecked null) leaves the flag
                        // unchanged, and other events do nothing for this command.
                        if (materialLibraryButton.IsChecked.HasValue && materialLibraryCommand != null)
                        {
                            materialLibraryCommand.materialLibraryCommandOpened = (bool)materialLibraryButton.IsChecked;
                            return;
                        }
                    }
                }

                //materialModelColorCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialModelColorCommand))
                {
                    // The same pattern repeats for each toggle-button command below. On STARTED
                    // the button is checked, but only when it exists and is not indeterminate
                    // (IsChecked has a value). On CANCLED or COMPLETED it is unchecked whenever it
                    // exists. Any other event leaves the button as it is.
                    MaterialEditorCommand.MaterialModelColorCommand materialColorCommand = sCommand as MaterialEditorCommand.MaterialModelColorCommand;
                    System.Windows.Controls.Ribbon.RibbonToggleButton colorButton = MainRibbonMenu.FindName("MaterialModelColor") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (colorButton != null)
                        {
                            if (colorButton.IsChecked.HasValue && materialColorCommand != null)
                            {
                                // The button is set to true rather than toggled, so repeated
                                // STARTED events leave it checked.
                                colorButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (colorButton != null)
                        {
                            // Unchecking does not require IsChecked to have a value, so an
                            // indeterminate button is also reset to false.
                            colorButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //materialTransparentCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialTransparentCommand))
                {
                    MaterialEditorCommand.MaterialTransparentCommand transparentCommand = sCommand as MaterialEditorCommand.MaterialTransparentCommand;
                    // The transparency command is tied to the button named "BasicTransparent". If
                    // FindName finds no RibbonToggleButton of that name, every event for this
                    // command is ignored.
                    System.Windows.Controls.Ribbon.RibbonToggleButton transparentButton = MainRibbonMenu.FindName("BasicTransparent") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (transparentButton != null)
                        {
                            if (transparentButton.IsChecked.HasValue && transparentCommand != null)
                            {
                                transparentButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (transparentButton != null)
                        {
                            transparentButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //materialTextureCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialTextureCommand))
                {
                    MaterialEditorCommand.MaterialTextureCommand modelTextureCommand = sCommand as MaterialEditorCommand.MaterialTextureCommand;
                    // The texture command is bound to the button named "BasicTexture", not one
                    // named after the command. If either name changes in the ribbon markup,
                    // FindName returns null and this branch silently does nothing.
                    System.Windows.Controls.Ribbon.RibbonToggleButton modelTextureButton = MainRibbonMenu.FindName("BasicTexture") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (modelTextureButton != null)
                        {
                            if (modelTextureButton.IsChecked.HasValue && modelTextureCommand != null)
                            {
                                modelTextureButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (modelTextureButton != null)
                        {
                            modelTextureButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //decalCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.DecalCommand))
                {
                    MaterialEditorCommand.DecalCommand decalCommand = sCommand as MaterialEditorCommand.DecalCommand;
                    System.Windows.Controls.Ribbon.RibbonToggleButton decalButton = MainRibbonMenu.FindName("Decal") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (decalButton != null)
                        {
                            if (decalButton.IsChecked.HasValue && decalCommand != null)
                            {
                                decalButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (decalButton != null)
                        {
                            decalButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //viewportBackgroundCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.ViewportBackgroundCommand))
                {
                    MaterialEditorCommand.ViewportBackgroundCommand viewportBackgroundCommand = sCommand as MaterialEditorCommand.ViewportBackgroundCommand;
                    System.Windows.Controls.Ribbon.RibbonToggleButton viewportBackgroundButton = MainRibbonMenu.FindName("ViewportBackground") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (viewportBackgroundButton != null)
                        {
                            if (viewportBackgroundButton.IsChecked.HasValue && viewportBackgroundCommand != null)
                            {
                                viewportBackgroundButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (viewportBackgroundButton != null)
                        {
                            viewportBackgroundButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //customSkyBoxCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.CustomSkyBoxCommand))
                {
                    MaterialEditorCommand.CustomSkyBoxCommand customSkyBoxCommand = sCommand as MaterialEditorCommand.CustomSkyBoxCommand;
                    // PaneBar does not react to CustomSkyBoxCommand, so this button state is the
                    // only UI change made here for it.
                    System.Windows.Controls.Ribbon.RibbonToggleButton customSkyBoxButton = MainRibbonMenu.FindName("CustomSkyBox") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (customSkyBoxButton != null)
                        {
                            if (customSkyBoxButton.IsChecked.HasValue && customSkyBoxCommand != null)
                            {
                                customSkyBoxButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (customSkyBoxButton != null)
                        {
                            customSkyBoxButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //viewportCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.ViewportCommand))
                {
                    MaterialEditorCommand.ViewportCommand viewportCommand = sCommand as MaterialEditorCommand.ViewportCommand;
                    System.Windows.Controls.Ribbon.RibbonToggleButton viewportButton = MainRibbonMenu.FindName("Viewport") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (viewportButton != null)
                        {
                            if (viewportButton.IsChecked.HasValue && viewportCommand != null)
                            {
                                viewportButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (viewportButton != null)
                        {
                            viewportButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //saveSceneCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.SaveSceneCommand))
                {
                    MaterialEditorCommand.SaveSceneCommand saveSceneCommand = sCommand as MaterialEditorCommand.SaveSceneCommand;
                    // SaveScene is handled as a toggle as well: its button stays checked from
                    // STARTED until the command reports CANCLED or COMPLETED.
                    System.Windows.Controls.Ribbon.RibbonToggleButton saveSceneButton = MainRibbonMenu.FindName("SaveScene") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        if (saveSceneButton != null)
                        {
                            if (saveSceneButton.IsChecked.HasValue && saveSceneCommand != null)
                            {
                                saveSceneButton.IsChecked = true;
                                return;
                            }
                        }
                    }

                    //命令取消
                    else if (commandEvent == SCommandEvent.CANCLED || commandEvent == SCommandEvent.COMPLETED)
                    {
                        if (saveSceneButton != null)
                        {
                            saveSceneButton.IsChecked = false;
                            return;
                        }
                    }
                }

                //MaterialTransparentControlCommand
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialTransparentControlCommand))
                {
                    //命令执行
                    if (commandEvent == SCommandEvent.STARTED)
                    {
                        // Only STARTED is handled for this command. The slider is filled once when
                        // the command starts and is not touched on later events.
                        Slider transparentSlider = MainRibbonMenu.FindName("TransparentSlider") as Slider;
                        SViewControl control = sCommand.GetManager().GetSView();
                        List<M3DCLI.SModel> list = control.Selector.GetModels();
                        // When the scene's top model is among the selected models, the alpha comes
                        // from the top model's first child. Otherwise it comes from the last
                        // selected model. With an empty selection, IsTopModelSelected returns
                        // false and GetLastModel returns null, so the slider keeps its value.
                        if (IsTopModelSelected(ref list, control))
                        {
                            M3DCLI.SModel model = control.GetTopModel();
                            if (model != null)
                            {
                                // If GetChildren returns null, the top model itself supplies the
                                // alpha.
                                var children = model.GetChildren();
                                if (children != null)
                                {
                                    model = children[0] as M3DCLI.SModel;
                                }
                                // The alpha is multiplied by 255 for the slider. For example, an
                                // alpha of 0.5 sets the slider to 127.5.
                                transparentSlider.Value = model.GetAlpha() * 255;
                            }
                        }
                        else
                        {
                            M3DCLI.SModel model = GetLastModel(sCommand);
                            if (model != null)
                                transparentSlider.Value = model.GetAlpha() * 255;
                        }
                        return;
                    }
                }   

                //MaterialEditorWindow
                if (sCommand.GetType() == typeof(MaterialEditorCommand.MaterialEditorWindowCommand))
                {
                    //命令取消
                    if (commandEvent == SCommandEvent.CANCLED)
                    {
                        // Cancelling the editor window refreshes the material library dialog. The
                        // library command is found by its registered name "MaterialLibrary". If it
                        // is absent, of another type, or has no dialog, the null-conditional
                        // yields null and nothing is rebuilt.
                        SViewControl control = sCommand.GetManager().GetSView();
                        MaterialEditorCommand.MaterialLibraryDlg materialLibraryDlg = (control.GetCommandManager().FindCommandByName("MaterialLibrary") as MaterialEditorCommand.MaterialLibraryCommand)?.MaterialLibraryDlg;

                        if (materialLibraryDlg != null)
                        {
                            MaterialEditorCommand.TempSViewControlWindow tempSView = control.MateriaLibrarylControl as MaterialEditorCommand.TempSViewControlWindow;
                            // tempSView.InitControl runs before its dataCollection and
                            // dataTemplateMaterialCollection are read, so the dialog is
                            // initialised from the collections as they stand after that call.
                            tempSView.InitControl();
                            materialLibraryDlg.InitControl(tempSView.dataCollection, tempSView.dataTemplateMaterialCollection);
                        }
                        System.Windows.Controls.Ribbon.RibbonToggleButton materialColorButton = MainRibbonMenu.FindName("MaterialEditor") as System.Windows.Controls.Ribbon.RibbonToggleButton;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last entry of the selector's model list, or null when nothing is selected.
        /// It is used only for the transparency slider when the top model is not selected.
        /// </summary>
        private M3DCLI.SModel GetLastModel(SCommand sCommand)
        {
            M3DCLI.SModel model = null;
            List<M3DCLI.SModel> modelList = sCommand.GetManager().GetSView().Selector.GetModels();
            if (modelList.Count > 0)
            {
                model = modelList.Last();
            }
            return model;
        }

        // 判断顶层模型是否被选择
        // @param modelList 模型列表
        // @param control 控制器
        // @return 选择返回 true，未被选择返回 false
        private bool IsTopModelSelected(ref List<M3DCLI.SModel> modelList, SViewControl control)
        {
            bool selected = false;
            // A null control or an empty list returns false before GetTopModel is called. A scene
            // with no top model also returns false.
            if (control == null || modelList.Count <= 0)
            {
                return selected;
            }
            M3DCLI.SModel mainModel = control.GetTopModel();
            if (mainModel == null)
            {
                return selected;
            }

            // Null entries are skipped, and the scan stops at the first entry equal (by ==) to the
            // top model, so duplicates in the list do not change the result.
            for (int i = 0; i < modelList.Count; ++i)
            {
                M3DCLI.SModel model = modelList[i];
                if (model != null)
                {
                    if (model == mainModel)
                    {
                        selected = true;
                        break;
                    }
                }
            }
            return selected;
        }
    }
}
