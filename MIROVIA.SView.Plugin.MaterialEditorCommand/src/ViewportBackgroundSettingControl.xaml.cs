/*
 * Lets the user choose how the 3D view's background is drawn: a two-color gradient, an image file
 * or a named skybox folder. Once the view and the owning command are set, InitControl reads the
 * view's designer parameters, picks the mode, fills the pickers and shows the matching panel. It
 * then lists gradient presets from PNG files and skybox folders from disk. Edits stay in the
 * controls until OK writes the chosen mode and values back to the same parameters object and
 * refreshes the view. Cancel only closes the command.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Collections.ObjectModel;
using System.IO;
using MIROVIA.SView.Base;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Media3D;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// ViewportBackgroundSettingControl.xaml 的交互逻辑
    /// </summary>
    public partial class ViewportBackgroundSettingControl : UserControl
    {
        SViewControl _sviewControl;
        /// <summary>
        /// Items shown by the preset list; each holds a name taken from a PNG file name plus the
        /// loaded image, and the list is rebuilt on every InitControl.
        /// </summary>
        ObservableCollection<BackgroundColorTemplateData> backgroundColorTemplateDataCollection = new ObservableCollection<BackgroundColorTemplateData>();
        /// <summary>
        /// Gradient presets are read from this folder under the application directory, and their
        /// file names encode the two colors.
        /// </summary>
        string _backgroundColorTemplatePath = AppDomain.CurrentDomain.BaseDirectory + "data\\background\\color\\";
        /// <summary>
        /// Owning command, set through SetCommand; Cancel closes through it, so it must be set
        /// before the page is used.
        /// </summary>
        ViewportBackgroundCommand _cmd;
        public ViewportBackgroundSettingControl()
        {
            InitializeComponent();



        }

        public void SetSViewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        public void SetCommand(ViewportBackgroundCommand cmd)
        {
            _cmd = cmd;
        }

        public void InitControl()
        {
            // SetSViewControl must run first; without a view there are no parameters, so the
            // panels and lists stay as they are.
            if (_sviewControl == null)
            {
                return;
            }

            var designerParameters = _sviewControl?.GetDesignerParameters();
            // The image flag wins over the skybox flag: if both are set, UseSkybox is cleared on
            // the shared parameters object right away, before any OK click. The index mapping used
            // here (0 color, 1 image, 2 skybox) is the same one btnOk_Click and the selection
            // handler use.
            if(designerParameters.UseBackImage)
            {
                designerParameters.UseSkybox = false;
                comboBoxBackgroundType.SelectedIndex = 1;
                textBox_BackgroundImagePath.Text = designerParameters.BackgroundImage;
                this.gridBackgroundColor.Visibility = Visibility.Hidden;
                this.gridBackgroundPictrue.Visibility = Visibility.Visible;
                this.gridSkybox.Visibility = Visibility.Hidden;
            }
            else if(designerParameters.UseSkybox)
            {
                designerParameters.UseBackImage = false;
                comboBoxBackgroundType.SelectedIndex = 2;
                this.gridBackgroundColor.Visibility = Visibility.Hidden;
                this.gridBackgroundPictrue.Visibility = Visibility.Hidden;
                this.gridSkybox.Visibility = Visibility.Visible;
            }
            else
            {
                comboBoxBackgroundType.SelectedIndex = 0;
                this.gridBackgroundColor.Visibility = Visibility.Visible;
                this.gridBackgroundPictrue.Visibility = Visibility.Hidden;
                this.gridSkybox.Visibility = Visibility.Hidden;
                // FromScRgb takes alpha first and the float fields go across unchanged;
                // SetBackgroundColor writes ScR, ScG, ScB, ScA back in constructor order, so
                // loading and then pressing OK keeps the same values. A null color leaves that
                // picker's current value.
                SyriNex.Color topColor = designerParameters.BackgroudTopColor;
                if (topColor != null)
                    BackgroundColor.SelectedColor = Color.FromScRgb(topColor.m_a, topColor.m_r, topColor.m_g, topColor.m_b);

                SyriNex.Color bottomColor = designerParameters.BackgroudBottomColor;
                if (bottomColor != null)
                    footColor.SelectedColor = Color.FromScRgb(bottomColor.m_a, bottomColor.m_r, bottomColor.m_g, bottomColor.m_b);
            }

            InitBackgroundColorTemplate();

            InitSkyboxes();

        }

   

        private void InitBackgroundColorTemplate()
        {
            // A missing preset folder leaves the list and its ItemsSource as they were.
            if (!Directory.Exists(_backgroundColorTemplatePath))
            {
                return;
            }

            DirectoryInfo di = new DirectoryInfo(_backgroundColorTemplatePath);
            FileInfo[] files = di.GetFiles("*.png");
            backgroundColorTemplateDataCollection.Clear();
          
            foreach (var item in files)
            {
                BackgroundColorTemplateData itemData = new BackgroundColorTemplateData();
                string fileName = item.Name;
                string fullPath = item.FullName;
                // Only the last extension is cut, so "30.60.90-200.210.220.png" gives the name
                // "30.60.90-200.210.220", which the click handler later parses.
                itemData.TemplateName = fileName.Substring(0,fileName.LastIndexOf("."));
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit decode the whole stream at once, so the stream can be
                // disposed when the using block ends. Reading the bytes first means the PNG file
                // is not kept open, and Freeze makes the bitmap read-only and usable from other
                // threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (File.Exists(fullPath))
                {
                    using (Stream stream = new System.IO.MemoryStream(File.ReadAllBytes(fullPath)))
                    {
                        image.StreamSource = stream;
                        image.EndInit();
                        image.Freeze();
                    }
                    itemData.BackgroundColorTemplateImge = image;
                }
                // The entry is added even if the file vanished between listing and reading; it
                // then has a name but no image.
                backgroundColorTemplateDataCollection.Add(itemData);
            }

            backgroundColorTemplate.ItemsSource = backgroundColorTemplateDataCollection;
        }

        private void InitSkyboxes()
        {
            DirectoryInfo skyboxesInstall = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "data\\background\\skyboxes\\");
            // If the install folder is missing the method returns here, so the per-user folder
            // below is not listed either.
            if (!skyboxesInstall.Exists)
            {
                return;
            }

            var directory = skyboxesInstall.GetDirectories();
            // Only folder names are listed; SetSkybox rebuilds the full path from the selected
            // name.
            this.comboBox_SkyboxName.Items.Clear();

            for(int i=0;i< directory.Length;i++)
            {
                var dirName = directory[i].Name;

                this.comboBox_SkyboxName.Items.Add(dirName);
            }

            if(comboBox_SkyboxName.Items.Count > 0)
            {
                // The first installed skybox is preselected whenever one exists, even if the view
                // currently uses a gradient or image.
                comboBox_SkyboxName.SelectedIndex = 0;
            }

            // The per-user folder sits under Documents in a separate subfolder for 32- and 64-bit
            // processes, so each process kind sees its own custom skyboxes.
            string is32OrIs64 = Environment.Is64BitProcess ? "64" : "32";

            DirectoryInfo skyboxesCustome = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                @"\HoteamSoft\SView Designer\" + is32OrIs64+ @"\background\skyboxes\");
            if (skyboxesCustome.Exists)
            {
                var customDirectory = skyboxesCustome.GetDirectories();
                for (int i = 0; i < customDirectory.Length; i++)
                {
                    var dirName = customDirectory[i].Name;

                    // Custom names are appended after installed ones; a name found in both folders
                    // appears twice, and both entries resolve to the same folder in SetSkybox.
                    this.comboBox_SkyboxName.Items.Add(dirName);
                }
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A SelectedIndex of -1 matches no branch, so nothing is written, yet the view is
            // still refreshed; the same holds when SetSkybox returns early for lack of a
            // selection.
            if (comboBoxBackgroundType.SelectedIndex == 0)
            {
                SetBackgroundColor();
            }
            else if (comboBoxBackgroundType.SelectedIndex == 1)
            {
                SetBackgroundImage();
            }
            else if (comboBoxBackgroundType.SelectedIndex == 2)
            {
                SetSkybox();
            }
            _sviewControl.Refresh();


        }

        private void SetBackgroundColor()
        {
            var designerParameters = _sviewControl?.GetDesignerParameters();
            designerParameters.UseBackImage = false;
            designerParameters.UseSkybox = false;
            // SelectedColor is nullable; .Value requires each picker to hold a color.
            var topColor = this.BackgroundColor.SelectedColor.Value;
            var bottomColor = this.footColor.SelectedColor.Value;

            // The SyriNex.Color constructor takes red, green, blue, then alpha; the bottom color
            // gets its own new instance.
            SyriNex.Color color = new SyriNex.Color(topColor.ScR, topColor.ScG, topColor.ScB, topColor.ScA);
            designerParameters.BackgroudTopColor = color;
            color = new SyriNex.Color(bottomColor.ScR, bottomColor.ScG, bottomColor.ScB, bottomColor.ScA);
            designerParameters.BackgroudBottomColor = color;
        }

        private void SetBackgroundImage()
        {
            var designerParameters = _sviewControl?.GetDesignerParameters();
            designerParameters.UseBackImage = true;
            designerParameters.UseSkybox = false;
            // The path is stored exactly as typed or picked, with no existence check here.
            designerParameters.BackgroundImage = this.textBox_BackgroundImagePath.Text;
        }

        private void SetSkybox()
        {
            // With no selection nothing changes, not even the mode flags.
            if (this.comboBox_SkyboxName.SelectedItem == null)
            {
                return;
            }
            var designerParameters = _sviewControl?.GetDesignerParameters();
            // The flags are set before the folder lookup, so if neither folder exists the view
            // switches to skybox mode with SkyboxName left at its previous value.
            designerParameters.UseBackImage = false;
            designerParameters.UseSkybox = true;
            var installPath = AppDomain.CurrentDomain.BaseDirectory + "data\\background\\skyboxes\\" + this.comboBox_SkyboxName.SelectedItem.ToString();
            var dirInstall = new DirectoryInfo(installPath);

            string is32OrIs64 = Environment.Is64BitProcess ? "64" : "32";

            var customerPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                @"\HoteamSoft\SView Designer\" + is32OrIs64+ @"\background\skyboxes\" + this.comboBox_SkyboxName.SelectedItem.ToString();

            var dirCustomer = new DirectoryInfo(customerPath);

            // The per-user folder is tried first, so a custom skybox wins over an installed one
            // with the same name; SkyboxName receives a full folder path, not just the name.
            if (dirCustomer.Exists)
            {
                designerParameters.SkyboxName = customerPath;
                return;
            }

            if (dirInstall.Exists)
            {
                designerParameters.SkyboxName = installPath;
                return;
            }
            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _cmd.Close() ;
        }

        private void button_BackgroundImagePath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "所有受支持的图像文件|*.bmp;*.jpg;*.jpeg;*.jpe;*.tga;*.rgb;*.png|" +
              "Bitmap(*.bmp)|*.bmp|" +
              "Jpeg(*.jpg, .jpeg, .jpe)|*.jpg;*.jpeg;*.jpe|" +
              "Targa(*.tga)|*.tga|" +
              "Rgb(.rgb)|*.rgb|" +
              "PNG(*.png)|*.png";
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            // FilterIndex is 1-based, so 1 selects the first filter, the one covering every listed
            // format.
            dialog.FilterIndex = 1;
            string fullPath = "";

            // Only Cancel returns early; the picked path just goes into the text box and is
            // applied when OK is clicked.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            

             fullPath = dialog.FileName;

            this.textBox_BackgroundImagePath.Text = fullPath;


        }

        private void comboBoxBackgroundType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This only switches which panel is visible; no parameter changes until OK.
            if (comboBoxBackgroundType.SelectedIndex == 0)
            {

                this.gridBackgroundColor.Visibility = Visibility.Visible;
                this.gridBackgroundPictrue.Visibility = Visibility.Hidden;
                this.gridSkybox.Visibility = Visibility.Hidden;
                return;
            }
            else if (comboBoxBackgroundType.SelectedIndex == 1)
            {
                this.gridBackgroundColor.Visibility = Visibility.Hidden;
                this.gridBackgroundPictrue.Visibility = Visibility.Visible;
                this.gridSkybox.Visibility = Visibility.Hidden;
                return;
            }


            else if (comboBoxBackgroundType.SelectedIndex == 2)
            {
                this.gridBackgroundColor.Visibility = Visibility.Hidden;
                this.gridBackgroundPictrue.Visibility = Visibility.Hidden;
                this.gridSkybox.Visibility = Visibility.Visible;
                return;
            }

        }

        private void backgroundColorTemplate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This uses the list's current selection, so clicking the already selected template
            // applies it again.
            BackgroundColorTemplateData data = backgroundColorTemplate.SelectedItem as BackgroundColorTemplateData;
            if(data == null)
            {
                return;
            }

            // A template name must be two dash-separated groups of three dot-separated numbers;
            // any other shape returns without touching the pickers.
            string[] arrNames = data.TemplateName.Split('-');
            if(arrNames.Length != 2)
            {
                return;
            }
            string topColor = arrNames[0];
            string bottomColor = arrNames[1];

            string[] topArr = topColor.Split('.');
            string[] footArr = bottomColor.Split('.');
            if (topArr.Length != 3 || footArr.Length != 3)
            {
                return;
            }

            // Each number is divided by 255 and passed as an scRGB value with full alpha, so
            // "30.60.90" gives about 0.118, 0.235 and 0.353. float.Parse throws on a part that is
            // not a number. Only the pickers change; nothing is applied until OK.
            this.BackgroundColor.SelectedColor = Color.FromScRgb(1.0F, float.Parse(topArr[0])/255.0f, float.Parse(topArr[1]) / 255.0f, float.Parse(topArr[2]) / 255.0f);
            this.footColor.SelectedColor = Color.FromScRgb(1.0F, float.Parse(footArr[0]) / 255.0f, float.Parse(footArr[1]) / 255.0f, float.Parse(footArr[2]) / 255.0f);



        }
    }
}
