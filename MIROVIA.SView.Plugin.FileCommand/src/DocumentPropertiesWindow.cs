/*
 * Backs a WPF options dialog that edits viewport settings held in the designer parameter object of
 * an SViewControl: background mode (gradient colors, picture or skybox), default model direction,
 * camera field size, face culling and antialiasing. Refresh copies those parameters into the
 * controls, then loads color template thumbnails and skybox folder names from disk. OK and Apply
 * both call SaveDocOption, which writes the controls back into the parameter object and picks one
 * background setter by the background combo index; OK also closes the window. Change handlers
 * enable the Apply button, and the finishedInit flag keeps the color and text handlers from doing
 * so while Refresh is still filling the controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
using SyriNex;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public partial class DocumentPropertiesWindow : Window
    {
        /// <summary>
        /// Source of the settings; methods fetch the parameter object from it again with
        /// GetDesignerParameters instead of keeping one.
        /// </summary>
        private SViewControl _sviewControl = null;
        /// <summary>
        /// Items bound to the backgroundColorTemplate list; InitBackgroundColorTemplate appends to
        /// it and never clears it.
        /// </summary>
        private ObservableCollection<BackgroundColorTemplateData> backgroundColorTemplateDataCollection = new ObservableCollection<BackgroundColorTemplateData>();
        /// <summary>
        /// Folder under the application base directory that is scanned for *.png templates whose
        /// file names encode two RGB triples.
        /// </summary>
        private String _backgroundColorTemplatePath = System.AppDomain.CurrentDomain.BaseDirectory + @"data\background\color\";//背景颜色模板路径
        /// <summary>
        /// Set true at the end of Refresh; until then ColorPickerSelectedColorChanged and
        /// TextBoxChanged ignore changes, so filling pickers and text boxes from stored parameters
        /// does not enable Apply.
        /// </summary>
        Boolean finishedInit = false;//配置属性初始化结束
        public DocumentPropertiesWindow(SViewControl viewControl)
        {
            // Assigned before InitializeComponent; Window_Initialized does nothing while it is
            // null.
            this._sviewControl = viewControl;
            this.InitializeComponent();
            // Creates the commands behind CheckCommand and RadioCommand; those properties return
            // null until this runs.
            this.GetCommander();
            // Selects the render tab (index 1); Window_Initialized sets index 0, so whichever of
            // the two runs later decides the opening tab.
            this.optionTab.SelectedIndex = 1;
        }

        private void treeView_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Maps the clicked item to a tab by comparing its header with localized resource
            // strings: Scene and Viewport background give tab 0, Render tab 1, Camera tab 2; other
            // headers, or a click whose source is not a TreeViewItem, change nothing.
            TreeViewItem treeViewItem = e.Source as TreeViewItem;
            if (treeViewItem != null)
            {
                string name = treeViewItem.Header as string;
                if (name == ControlResource.FindString("Option_Scene") ||
                   name == ControlResource.FindString("Option_ViewportBackground"))
                {
                    this.optionTab.SelectedIndex = 0;
                }
                else if (name == ControlResource.FindString("Option_Render"))
                {
                    this.optionTab.SelectedIndex = 1;
                }
                else if (name == ControlResource.FindString("Option_Camera"))
                {
                    this.optionTab.SelectedIndex = 2;
                }
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void InitProperty(List<String> dataList)
        {
            List<AttributeData> attributeDataList = new List<AttributeData>();
            foreach (string property in dataList)
            {
                // Entries have the form checked;name;name;language, for example "true;A;B;English"
                // gives Checked true and LanguageOpt.英文; entries without exactly four fields are
                // skipped, and a first field other than true or false makes bool.Parse throw.
                string[] fields = property.Split(';');
                if (fields.Count() == 4)
                {
                    AttributeData data = new AttributeData();
                    data.Checked = bool.Parse(fields.First());
                    data.ChiName = fields[1];
                    data.EngName = fields[2];
                    // Only the exact strings 中文 or Chinese select LanguageOpt.中文; any other value,
                    // including an empty one, gives LanguageOpt.英文.
                    data.Language = (fields[3].Equals("中文") || fields[3].Equals("Chinese")) ? LanguageOpt.中文 : LanguageOpt.英文;
                    attributeDataList.Add(data);
                }
            }
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // Without a control there are no parameters to show, so the controls stay at their
            // XAML defaults.
            if (_sviewControl == null)
            {
                return;
            }
            this.Refresh();
            this.optionTab.SelectedIndex = 0;
        }

        private void comboBoxBackgroundType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 shows the color grid, 1 the picture grid and 2 the skybox grid;
            // RefresViewporthBackground sets the same visibility directly, so both must change
            // together if the combo item order changes.
            if (this.comboBoxBackgroundType.SelectedIndex == 0)			//Background Color
            {
                this.gridBackgroundColor.Visibility = Visibility.Visible;
                this.gridBackgroundPictrue.Visibility = Visibility.Collapsed;
                this.gridSkybox.Visibility = Visibility.Collapsed;
            }
            else if (1 == this.comboBoxBackgroundType.SelectedIndex) 	//Background Picture
            {
                this.gridBackgroundColor.Visibility = Visibility.Collapsed;
                this.gridBackgroundPictrue.Visibility = Visibility.Visible;
                this.gridSkybox.Visibility = Visibility.Collapsed;
            }
            else if (2 == this.comboBoxBackgroundType.SelectedIndex) 	//Skybox
            {
                this.gridBackgroundColor.Visibility = Visibility.Collapsed;
                this.gridBackgroundPictrue.Visibility = Visibility.Collapsed;
                this.gridSkybox.Visibility = Visibility.Visible;
            }
        }

        private void backgroundColorTemplate_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            BackgroundColorTemplateData data = this.backgroundColorTemplate.SelectedItem as BackgroundColorTemplateData;
            if (data == null)
            {
                return;
            }
            // Template names encode the top and bottom colors as "R.G.B-R.G.B" in 0 to 255; for
            // example "255.0.0-0.0.255" sets the top picker to ScRGB (1,1,0,0) and the bottom one
            // to (1,0,0,1). Names without exactly one dash, or without three dot-separated parts
            // per side, are ignored.
            string[] names = data.TemplateName.Split('-');
            if (names.Length != 2)
            {
                return;
            }
            string[] topNames = names[0].Split('.');
            string[] bottomNames = names[1].Split('.');
            if (topNames.Length != 3 || bottomNames.Length != 3)
            {
                return;
            }
            // Each channel is divided by 255 to reach the 0 to 1 range FromScRgb takes; alpha is
            // fixed at 1, and a non-numeric part makes float.Parse throw.
            this.BackgroundColor.SelectedColor = System.Windows.Media.Color.FromScRgb(1, (float.Parse(topNames[0]) / 255), (float.Parse(topNames[1]) / 255), (float.Parse(topNames[2]) / 255));
            this.footColor.SelectedColor = System.Windows.Media.Color.FromScRgb(1, (float.Parse(bottomNames[0]) / 255), (float.Parse(bottomNames[1]) / 255), (float.Parse(bottomNames[2]) / 255));
        }

        private void button_BackgroundImagePath_Click(object sender, RoutedEventArgs e)
        {
            // Only fills the path text box; the image is stored in the parameters when
            // SaveDocOption runs with the picture background selected.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            //设置 OpenFileDialog 的格式筛选器
            openFileDialog.Filter = "所有受支持的图像文件|*.bmp;*.jpg;*.jpeg;*.jpe;*.tga;*.rgb;*.png|Bitmap(*.bmp)|*.bmp|Jpeg(*.jpg, .jpeg, .jpe)|*.jpg;*.jpeg;*.jpe|Targa(*.tga)|*.tga|Rgb(.rgb)|*.rgb|PNG(*.png)|*.png";
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            // FilterIndex is 1-based, so this preselects the combined all-images entry of the
            // filter.
            openFileDialog.FilterIndex = 1;

            // Cancel keeps the previous path; any other result takes the chosen file.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            else
            {
                string filepath = openFileDialog.FileName;
                this.textBox_BackgroundImagePath.Text = filepath;
            }
        }

        /// <summary>
        /// 视口选项配置属性面板刷新
        /// </summary>
        private void Refresh()
        {
            // finishedInit is set only after the pickers and text boxes below are filled, so this
            // order must hold for the Apply button to start disabled.
            SViewDesignerParameters designerPara = this._sviewControl.GetDesignerParameters();
            // Direction codes are 0 +X, 1 -X, 2 +Y, 3 -Y, 4 +Z, 5 -Z, the same mapping
            // SaveDocOption writes; any other value leaves all six radio buttons as they were.
            int defaultDir = designerPara.DefaultModelDirection;            //default model forward
            if (defaultDir == 0)
                this.XForward.IsChecked = true;
            else if (defaultDir == 2)
                this.YForward.IsChecked = true;
            else if (defaultDir == 4)
                this.ZForward.IsChecked = true;
            else if (defaultDir == 1)
                this.XNegative.IsChecked = true;
            else if (defaultDir == 3)
                this.YNegative.IsChecked = true;
            else if (defaultDir == 5)
                this.ZNegative.IsChecked = true;

            // Shown as text and parsed back with float.TryParse when saving.
            this.textBox_Camera_ViewAngles.Text = designerPara.FieldSize.ToString();            //视角

            // UseCullFace is used directly as the combo index, so it must be a valid item index.
            this.comboBox_Render_CullFace.SelectedIndex = designerPara.UseCullFace;
            // Antialiasing is stored as twice the combo index: a stored 4 selects index 2, and
            // saving index 2 writes 4 back; an odd stored value such as 3 selects index 1 and is
            // saved back as 2.
            this.comboBox_Render_Antialiasing.SelectedIndex = designerPara.Antialiasing / 2;

            //属性列表配置项信息
            this.InitProperty(designerPara.PropertyTable);
            
            this.RefresViewporthBackground();
            finishedInit = true;
        }

        /// <summary>
        /// 视口背景刷新
        /// </summary>
        private void RefresViewporthBackground()
        {
            if (_sviewControl == null)
            {
                return;
            }
            SViewDesignerParameters designerPara = this._sviewControl?.GetDesignerParameters();

            // When both UseBackImage and UseSkybox are set, the picture wins and UseSkybox is
            // cleared on the parameter object at once, before any save.
            if (designerPara.UseBackImage)			//使用背景图片
            {
                designerPara.UseSkybox = false;
                this.comboBoxBackgroundType.SelectedIndex = 1;
                this.textBox_BackgroundImagePath.Text = designerPara.BackgroundImage;
                this.gridBackgroundColor.Visibility = Visibility.Collapsed;
                this.gridBackgroundPictrue.Visibility = Visibility.Visible;
                this.gridSkybox.Visibility = Visibility.Collapsed;
            }
            else if (designerPara.UseSkybox)		        //使用天空盒
            {
                designerPara.UseBackImage = false;
                this.comboBoxBackgroundType.SelectedIndex = 2;
                this.gridBackgroundColor.Visibility = Visibility.Collapsed;
                this.gridBackgroundPictrue.Visibility = Visibility.Collapsed;
                this.gridSkybox.Visibility = Visibility.Visible;
            }
            else									//背景颜色
            {
                this.comboBoxBackgroundType.SelectedIndex = 0;
                this.gridBackgroundColor.Visibility = Visibility.Visible;
                this.gridBackgroundPictrue.Visibility = Visibility.Collapsed;
                this.gridSkybox.Visibility = Visibility.Collapsed;

                // Only the color mode loads the gradient into the pickers; channels go to
                // FromScRgb in a,r,g,b order, and a null color leaves its picker unchanged.
                SyriNex.Color backgroundTopColor = designerPara.BackgroudTopColor;
                if (backgroundTopColor != null)
                {
                    this.BackgroundColor.SelectedColor = System.Windows.Media.Color.FromScRgb(backgroundTopColor.m_a, backgroundTopColor.m_r, backgroundTopColor.m_g, backgroundTopColor.m_b);
                }
                SyriNex.Color backgroundBottomColor = designerPara.BackgroudBottomColor;
                if (backgroundBottomColor != null)
                {
                    this.footColor.SelectedColor = System.Windows.Media.Color.FromScRgb(backgroundBottomColor.m_a, backgroundBottomColor.m_r, backgroundBottomColor.m_g, backgroundBottomColor.m_b);
                }
            }
            // Templates and skybox names load whatever the current mode, so the other grids are
            // ready when the user switches type.
            InitBackgroundColorTemplate();
            InitSkyboxes();
        }

        /// <summary>
        /// 初始化背景颜色模板
        /// </summary>
        private void InitBackgroundColorTemplate()
        {
            // A missing template folder leaves the list with no items source.
            if (!Directory.Exists(_backgroundColorTemplatePath))
            {
                return;
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(_backgroundColorTemplatePath);
            foreach (FileInfo file in directoryInfo.GetFiles("*.png"))
            {
                BackgroundColorTemplateData backgroundColorTemplateData = new BackgroundColorTemplateData();
                string fileName = file.Name;                      //模板名称
                string filePath = file.FullName;
                // Drops the extension so only the "R.G.B-R.G.B" text remains for
                // backgroundColorTemplate_MouseLeftButtonUp; with more dots, everything before the
                // last one is kept.
                backgroundColorTemplateData.TemplateName = fileName.Substring(0, fileName.LastIndexOf("."));

                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes the image during EndInit, so the memory stream can be disposed
                // right after; reading the bytes first means the file is not held open.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                if (File.Exists(filePath))
                {
                    using (Stream stream = new MemoryStream(File.ReadAllBytes(filePath)))
                    {
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        // A frozen image is read-only and can be used from other threads.
                        bitmapImage.Freeze();
                    }
                    backgroundColorTemplateData.BackgroundColorTemplateImge = bitmapImage;
                }

                // Entries are added even when no image was loaded, so a file gone between listing
                // and reading shows with an empty thumbnail.
                backgroundColorTemplateDataCollection.Add(backgroundColorTemplateData);
            }

            this.backgroundColorTemplate.ItemsSource = backgroundColorTemplateDataCollection;
        }

        /// <summary>
        /// 初始化天空盒
        /// </summary>
        private void InitSkyboxes()
        {
            // Names come from subfolders of the install folder first, then from a per-user folder
            // under My Documents chosen by process bitness (64 or 32); duplicate names are not
            // removed.
            DirectoryInfo directoryInfo = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory + @"data\background\skyboxes\");
            if (!directoryInfo.Exists)
            {
                return;
            }
            DirectoryInfo[] dirInfos = directoryInfo.GetDirectories();
            string skyboxPath = _sviewControl?.GetDesignerParameters().SkyboxName;
            for (int i = 0; i < dirInfos.Length; i++)
            {
                string dirName = dirInfos[i].Name;
                this.comboBox_SkyboxName.Items.Add(dirName);
            }

            String dataFolder = Environment.Is64BitProcess ? "64" : "32";
            DirectoryInfo customDirectoryInfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\HoteamSoft\SView Designer\" + dataFolder + @"\background\skyboxes\");
            if (customDirectoryInfo.Exists)
            {
                foreach (DirectoryInfo currentDir in customDirectoryInfo.GetDirectories())
                {
                    string dirName = currentDir.Name;
                    this.comboBox_SkyboxName.Items.Add(dirName);
                }
            }
            // Selects an entry whose name occurs anywhere in the stored SkyboxName path; the loop
            // does not stop at a match, so if several names match (for example Sky and BlueSky for
            // a path ending in BlueSky) the later one in the list wins.
            for (int i = 0; i < comboBox_SkyboxName.Items.Count; ++i)
            {
                string name = comboBox_SkyboxName.Items[i] as String;
                if (skyboxPath != null && skyboxPath.Contains(name))
                {
                    this.comboBox_SkyboxName.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// 颜色转换
        /// </summary>
        private System.Windows.Media.Color GetColor(SyriNex.Color sharpColor)
        {
            // Alpha goes first because FromScRgb takes a,r,g,b; GetSharpColor converts the other
            // way.
            return System.Windows.Media.Color.FromScRgb(sharpColor.m_a, sharpColor.m_r, sharpColor.m_g, sharpColor.m_b);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            SaveDocOption();
            this.Close();
        }

        private void SaveDocOption()
        {
            // Each Set* helper fetches the parameters on its own; this object receives direction,
            // field size, culling and antialiasing.
            SViewDesignerParameters designerPara = this._sviewControl?.GetDesignerParameters();

            // Only the selected background mode is written; the stored settings of the other two
            // modes are left as they were.
            if (this.comboBoxBackgroundType.SelectedIndex == 0)
            {
                this.SetBackgroundColor();
            }
            else if (1 == this.comboBoxBackgroundType.SelectedIndex)
            {
                this.SetBackgroundImage();
            }
            else if (2 == this.comboBoxBackgroundType.SelectedIndex)
            {
                this.SetSkybox();
            }

            //设置系统默认的model方向
            if ((bool)this.XForward.IsChecked)
            {
                // The direction is both pushed to the control and stored in the parameters with
                // the codes Refresh reads; if no radio button is checked, neither happens.
                _sviewControl?.SetDefaultModelDirection(0);
                designerPara.DefaultModelDirection = 0;
            }
            else if ((bool)this.YForward.IsChecked)
            {
                _sviewControl?.SetDefaultModelDirection(2);
                designerPara.DefaultModelDirection = 2;
            }
            else if ((bool)this.ZForward.IsChecked)
            {
                _sviewControl?.SetDefaultModelDirection(4);
                designerPara.DefaultModelDirection = 4;
            }
            else if ((bool)this.XNegative.IsChecked)
            {
                _sviewControl?.SetDefaultModelDirection(1);
                designerPara.DefaultModelDirection = 1;
            }
            else if ((bool)this.YNegative.IsChecked)
            {
                _sviewControl?.SetDefaultModelDirection(3);
                designerPara.DefaultModelDirection = 3;
            }
            else if ((bool)this.ZNegative.IsChecked)
            {
                _sviewControl?.SetDefaultModelDirection(5);
                designerPara.DefaultModelDirection = 5;
            }

            float fieldSize;
            // Text that does not parse as a float keeps the previous FieldSize.
            if (float.TryParse(this.textBox_Camera_ViewAngles.Text, out fieldSize))
            {
                designerPara.FieldSize = fieldSize;
            }
            designerPara.UseCullFace = this.comboBox_Render_CullFace.SelectedIndex;
            // Stored as twice the combo index, the inverse of the division in Refresh.
            designerPara.Antialiasing = this.comboBox_Render_Antialiasing.SelectedIndex * 2;
        }

        /// <summary>
        /// 设置视口背景颜色
        /// </summary>
        private void SetBackgroundColor()
        {
            SViewDesignerParameters designerPara = this._sviewControl?.GetDesignerParameters();

            // Clearing both flags makes the gradient colors the active background.
            designerPara.UseBackImage = false;
            designerPara.UseSkybox = false;

            System.Windows.Media.Color topColor = this.BackgroundColor.SelectedColor.Value;
            System.Windows.Media.Color bottomColor = this.footColor.SelectedColor.Value;

            // The engine color takes r,g,b,a, the reverse of the a,r,g,b order used when loading
            // into the pickers.
            SyriNex.Color backgroundTopColor = new SyriNex.Color(topColor.ScR, topColor.ScG, topColor.ScB, topColor.ScA);
            designerPara.BackgroudTopColor = backgroundTopColor;

            SyriNex.Color backgroundBottomColor = new SyriNex.Color(bottomColor.ScR, bottomColor.ScG, bottomColor.ScB, bottomColor.ScA);
            designerPara.BackgroudBottomColor = backgroundBottomColor;
        }

        /// <summary>
        /// 设置视口背景图片
        /// </summary>
        private void SetBackgroundImage()
        {
             SViewDesignerParameters designerPara = this._sviewControl?.GetDesignerParameters();
             designerPara.UseBackImage = true;
             designerPara.UseSkybox = false;

             // The path is stored as typed, with no check that the file exists.
             designerPara.BackgroundImage = this.textBox_BackgroundImagePath.Text;
        }

        /// <summary>
        /// 设置视口背景天空盒
        /// </summary>
        private void SetSkybox()
        {
             SViewDesignerParameters designerPara = this._sviewControl?.GetDesignerParameters();

             // The flags are set before the folder check, so a missing folder still switches the
             // mode to skybox but keeps the previous SkyboxName.
             designerPara.UseBackImage = false;
             designerPara.UseSkybox = true;

             String skyboxPath = null;

             String selectedName = comboBox_SkyboxName.SelectedItem as String;
             // BlueSky and Street resolve to the install folder; any other name resolves to the
             // per-user folder that InitSkyboxes scans.
             if ("BlueSky".Equals(selectedName) || "Street".Equals(selectedName))
             {
                 skyboxPath = System.AppDomain.CurrentDomain.BaseDirectory + @"data\background\skyboxes\" + comboBox_SkyboxName.SelectedItem.ToString();
             }
             else
             {
                 String dataFolder = Environment.Is64BitProcess ? "64" : "32";
                 skyboxPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\HoteamSoft\SView Designer\" + dataFolder + @"\background\skyboxes\" + selectedName;
             }



             DirectoryInfo directoryInfo = new DirectoryInfo(skyboxPath);
             if (!directoryInfo.Exists)
             {
                 return;
             }
             // The full folder path is stored, which is why InitSkyboxes matches names with
             // Contains.
             designerPara.SkyboxName = skyboxPath;
        }

        

        private SyriNex.Color GetSharpColor(System.Windows.Media.Color color)
        {
            // Same r,g,b,a channel order as SetBackgroundColor uses inline.
            return new SyriNex.Color(color.ScR, color.ScG, color.ScB, color.ScA);
        }

        /// <summary>
        /// Backing fields filled by GetCommander.
        /// </summary>
        ICommand _checkCommand;
        ICommand _radioCommand;

        public ICommand CheckCommand { get { return _checkCommand; } }

        public ICommand RadioCommand { get { return _radioCommand; } }

        /// <summary>
        /// 初始化命令
        /// </summary>
        private void GetCommander()
        {
            // Both commands only enable Apply, and only when invoked with a non-null control.
            _checkCommand = new ControlData.DelegateCommand<System.Windows.Controls.CheckBox>(ExcuteCheckBoxCmd);
            _radioCommand = new ControlData.DelegateCommand<System.Windows.Controls.RadioButton>(ExcuteRadioButtonCmd);
        }


        /// <summary>
        /// 执行CheckBoxCmd命令
        /// </summary>
        protected virtual void ExcuteCheckBoxCmd(System.Windows.Controls.CheckBox checkBox)
        {
            // Unlike the picker and text handlers, this does not wait for finishedInit.
            if (checkBox != null && !this.Apply.IsEnabled)
            {
                this.Apply.IsEnabled = true;
            }
        }

        /// <summary>
        /// 执行RadioButtonCmd命令
        /// </summary>
        protected virtual void ExcuteRadioButtonCmd(System.Windows.Controls.RadioButton radioButton)
        {
            if (radioButton != null && !this.Apply.IsEnabled)
            {
                this.Apply.IsEnabled = true;
            }
        }

        /// <summary>
        /// 属性配置面板下拉框中内容值发生变化
        /// </summary>
        private void comboxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Combo changes enable Apply even while Refresh fills the controls, because this
            // handler does not check finishedInit.
            if (!this.Apply.IsEnabled)
            {
                this.Apply.IsEnabled = true;
            }
        }

        private void ColorPickerSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color?> e)
        {
            // finishedInit keeps the initial picker values set by RefresViewporthBackground from
            // counting as user edits.
            if (!this.Apply.IsEnabled && finishedInit)
            {
                this.Apply.IsEnabled = true;
            }
        }

        private void TextBoxChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!this.Apply.IsEnabled && finishedInit)
            {
                this.Apply.IsEnabled = true;
            }
        }

        /// <summary>
        /// 应用
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Apply is disabled before saving; the next change handler that fires enables it
            // again.
            this.Apply.IsEnabled = false;
            SaveDocOption();
        }
    }
}
