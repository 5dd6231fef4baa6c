/*
 * Presents and edits the viewer's option settings in a tabbed dialog. Refresh copies each field of
 * the control's designer parameters into the WPF controls. SaveOption, run from OK or Apply,
 * copies them back, maps list positions to stored codes, and pushes animation, background, seal
 * and shortcut settings to the control. Seal images are copied or shrunk into the seal folder and
 * registered with both the dialog's list and the designer's manager. Shortcuts come from the saved
 * "command:key;..." string or from Menu.xml defaults, are shown one menu module at a time in a
 * grid, are checked for format and clashes, and are folded back into one dictionary before being
 * saved.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.ControlData;
using SyriNex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using System.Windows.Controls.Primitives;
using MessageBox = System.Windows.MessageBox;
using Color = System.Windows.Media.Color;
using MenuItem = System.Windows.Controls.MenuItem;
using RadioButton = System.Windows.Controls.RadioButton;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// OptionsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OptionsWindow : Window
    {
        /// <summary>
        /// Source and destination of every setting. GetDesignerParameters returns the parameter
        /// object that Refresh reads and SaveOption writes.
        /// </summary>
        private SViewControl _sviewControl;
        #region 字段
        /// <summary>
        /// Counter for default seal names. GetDefaultName post-increments it, so the first name
        /// uses 1 and the next uses 2. It lives per window, so numbering restarts each time the
        /// dialog opens.
        /// </summary>
        private int _index = 1;
        /// <summary>
        /// Maps playSpeed positions to play speeds in both directions: Refresh uses IndexOf and
        /// SaveOption indexes into the list. Position 2 means 2.0f, so the combo's items must
        /// follow this order.
        /// </summary>
        private List<float> speed = new List<float>() { 0.5f, 1.0f, 2.0f, 4.0f };
        /// <summary>
        /// Maps keyLength positions to automatic key-frame lengths in the same way, for example 25
        /// at position 3.
        /// </summary>
        private List<int> autoKey = new List<int>() { 10, 15, 20, 25, 30, 35, 40, 45, 50 };
        /// <summary>
        /// Refresh selects StripPercent by the position of RemoveSize in this list, for example 10
        /// at position 5. SaveOption parses the selected item's shown text, so the combo must list
        /// these same numbers in this order.
        /// </summary>
        private List<int> cullingPercents = new List<int>() {0,2,4,6,8,10,12,14,16,18,20,30,40,50};
        /// <summary>
        /// Folder that receives seal images. Refresh sets it from sdParam.sealPath, and AddSeal
        /// combines it with the chosen file name.
        /// </summary>
        private string destPath = "";
        /// <summary>
        /// Items bound to backgroundColorTemplate. InitBackgroundColorTemplate appends one entry
        /// per template image each time it runs.
        /// </summary>
        private ObservableCollection<BackgroundColorTemplateData> backgroundColorTemplateDataCollection = new ObservableCollection<BackgroundColorTemplateData>();
        /// <summary>
        /// Menu.xml as loaded by LoadKeyBoardDicInfo. InitialiseKeyBoard, LoadMenuCommand and
        /// LoadApplicationMenu all read this same document.
        /// </summary>
        private XmlDocument _KeyMenudoc = new XmlDocument();
        /// <summary>
        /// Command name to shortcut text for every menu module, not only the one on screen.
        /// SaveKeyBoardIndo serializes this whole dictionary.
        /// </summary>
        private Dictionary<string, string> _dicCommandKeyBoard = new Dictionary<string, string>();
        /// <summary>
        /// Grid rows for the module currently shown. After the first ShowCommandyBoardList call
        /// this is the list bound to KeyBoardList, so cell edits land in these objects until
        /// UpdateKeyBoardDicValue copies them into _dicCommandKeyBoard.
        /// </summary>
        private List<KeyBoardData> _KeyBoarditems = new List<KeyBoardData>();
        private string _backgroundColorTemplatePath = AppDomain.CurrentDomain.BaseDirectory + "data\\background\\color\\";
        #endregion

        #region 构造析构函数

        /// <summary>构造函数</summary>
        /// <param name="viewControl"></param>
        public OptionsWindow(SViewControl viewControl)
        {
            // Assigned before InitializeComponent so that Window_Initialized can find the control;
            // that handler returns early when the field is null.
            _sviewControl = viewControl;
            InitializeComponent();
            // Creates the objects returned by CheckCommand and RadioCommand; the getters return
            // null before this runs.
            GetCommander();
            // Reads _KeyMenudoc, which only LoadKeyBoardDicInfo fills through Refresh. If the
            // document was never loaded, no nodes are found and the module list stays empty.
            InitialiseKeyBoard();
        }
        #endregion

        #region Event Function
        /// <summary>
        /// Switches the tab page by comparing the clicked node's header with localized resource
        /// strings, so the tree headers must come from the same resource keys. Page numbers do not
        /// follow tree order; for example, Performance opens page 16. A header that matches nothing
        /// leaves the page unchanged.
        /// </summary>
        private void treeView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks whose source is not a TreeViewItem, such as clicks on empty tree space, are
            // ignored.
            TreeViewItem item = e.Source as TreeViewItem;
            if(item == null)
            {
                return;
            }
            // A header that is not a string becomes null and matches none of the branches below.
            string name = item.Header as string;
            //常规
            if (name == ControlResource.FindString("Option_General")
             || name == ControlResource.FindString("Option_File"))
            {
                // General and File share page 0.
                optionTab.SelectedIndex = 0;
            }
            else if (name == ControlResource.FindString("Option_Performance"))
            {
                optionTab.SelectedIndex = 16;
            }
            else if ( name == ControlResource.FindString("Option_Show"))
            {
                optionTab.SelectedIndex = 1;
            }
            else if (name == ControlResource.FindString("Option_Language"))
            {
                optionTab.SelectedIndex = 2;
            }
            else if (name == ControlResource.FindString("Option_Mouse"))
            {
                optionTab.SelectedIndex = 3;
            }
            else if (name == ControlResource.FindString("Option_Log"))
            {
                optionTab.SelectedIndex = 4;
            }
            else if (name == ControlResource.FindString("Option_Load"))
            {
                optionTab.SelectedIndex = 5;
            }
            //视图
            else if (name == ControlResource.FindString("Option_Home") 
                            || name == ControlResource.FindString("RenderMode"))
            {
                // Home and RenderMode share page 17. The view-related pages occupy 17 to 22.
                optionTab.SelectedIndex = 17;
            }
            else if (name == ControlResource.FindString("Option_Camera")  )
            {
                optionTab.SelectedIndex = 18;
            }
            else if (name == ControlResource.FindString("Option_Selection")  )
            {
                optionTab.SelectedIndex = 19;
            }
            else if (name == ControlResource.FindString("Option_Render") 
                || name == ControlResource.FindString("Option_Viewport")  )
            {
                optionTab.SelectedIndex = 20;
            }
            else if (name == ControlResource.FindString("Option_ViewportBackground") )
            {
                optionTab.SelectedIndex = 21;
            }
            else if (name == ControlResource.FindString("Option_Light")  )
            {
                optionTab.SelectedIndex = 22;
            }
            //标记
            else if (name == ControlResource.FindString("Option_MarkUp")
                         || name == ControlResource.FindString("Option_Stamp"))
            {
                // MarkUp and Stamp share page 8. The markup pages occupy 8 to 11.
                optionTab.SelectedIndex = 8;
            }
            else if (name == ControlResource.FindString("Option_tagging"))
            {
                optionTab.SelectedIndex = 9;
            }
            else if (name == ControlResource.FindString("Option_MagneticLine")
                         )
            {
                optionTab.SelectedIndex = 10;
            }
            else if (name == ControlResource.FindString("Option_Hotspot")
                         )
            {
                optionTab.SelectedIndex = 11;
            }
            //场景
            else if (name == ControlResource.FindString("Option_ClipPlane") )
            {
                // The scene pages occupy 12 to 15.
                optionTab.SelectedIndex = 12;
            }
            else if (name == ControlResource.FindString("Option_SceneOption") )
            {
                optionTab.SelectedIndex = 13;
            }
            else if (name == ControlResource.FindString("Option_Update")  )
            {
                optionTab.SelectedIndex = 14;
            }
            else if (name == ControlResource.FindString("Option_UserNote")  )
            {
                optionTab.SelectedIndex = 15;
            }
            //动画
            else if (name == ControlResource.FindString("Option_Animation")
                 || name == ControlResource.FindString("Option_Play")  )
            {
                // Animation and Play share page 6, and Transcribe follows on page 7.
                optionTab.SelectedIndex = 6;
            }
            else if (name == ControlResource.FindString("Option_Transcribe") )
            {
                optionTab.SelectedIndex = 7;
            }
            //快捷键
            else if (name == ControlResource.FindString("Option_KeyBoard"))
            {
                // The shortcut page is the last one, 23.
                optionTab.SelectedIndex = 23;
            }
        }
        /// <summary>
        /// 添加图章
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addSeal_Click(object sender, RoutedEventArgs e)
        {
            // Offers jpg and png files, starting in the user's Pictures folder; any result other
            // than Cancel adds the chosen file as a seal.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "图片文件(*.jpg)|*.jpg|PNG(*.png)|*.png";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                // SafeFileName has no folder part. It becomes both the destination file name and
                // the stored SealPath, so a second file with the same name overwrites the first
                // copy.
                string name = dialog.SafeFileName;
                string path = dialog.FileName;
                AddSeal(path, name);
                // Apply is enabled, although AddSeal has already added the seal to the designer's
                // manager.
                Apply.IsEnabled = true;
            }
        }

        /// <summary>
        /// Puts the image into destPath, shrunk so its longer side is at most 400 pixels, then adds
        /// a SealModel to the dialog's manager and to the designer's, and asks the plugin manager
        /// to rebuild menus. A missing source file stops before anything is written.
        /// </summary>
        private void AddSeal(string file_path, string name)
        {
            FileInfo sourceFile = new FileInfo(file_path);
            if(!sourceFile.Exists) {
                return;
            }
            // With destPath still empty, Path.Combine returns just the file name, which resolves
            // against the current directory.
            string destinationPath = Path.Combine(destPath, name);
            if (System.IO.File.Exists(file_path))
            {
                // The image is opened only to read its size and is disposed before GetThumbnail
                // opens the file again.
                System.Drawing.Image image = System.Drawing.Image.FromFile(file_path);
                double height = image.Height;
                double width = image.Width;
                image.Dispose();
                // Scales by the longer side. A 1200x800 image gives rate 3 and a target of
                // 400x266, since 266.67 is truncated by the int casts.
                double maxNum = Math.Max(width, height);
                if (maxNum > 400)
                {
                    double rate = maxNum / 400;
                    height = height / rate;
                    width = width / rate;
                    GetThumbnail(file_path, destinationPath, (int)width, (int)height);
                }
                else
                {
                    // Images already within 400 pixels on both sides are copied unchanged,
                    // overwriting any file of that name.
                    sourceFile.CopyTo(destinationPath, true);
                }
            }
            // Refresh sets DataContext to an SSealManager. If it is anything else, the image file
            // is still written but no seal model is added.
            SSealManager sealManager = sealContainer.DataContext as SSealManager;
            if (sealManager != null)
            {
                SealModel seal = new SealModel();
                // Each added seal consumes one value of the name counter.
                seal.Name = GetDefaultName();
                // SealPath keeps only the file name, while the icon is loaded from the full
                // destination path.
                seal.SealPath = name;
                seal.SetIcon(destinationPath);
                sealManager.FirstGeneration.Add(seal);
                // Rebuilds the list view so the new seal appears.
                sealContainer.Items.Refresh();
                // The designer's own manager changes at once, not on OK. SaveSeals later rebuilds
                // it from the dialog's list.
                _sviewControl.GetDesignerParameters().SealManager.Add(seal);
                PluginManager.GetInstance().ExecuteCmd("RefreshMenuItem");
            }
        }
        /// <summary>
        /// 获取图片指定高度缩略图
        /// </summary>
        /// <param name="srcImagePath">原图片</param>
        /// <param name="desImagePath">目的图片</param>
        /// <param name="width">缩略宽</param>
        /// <param name="height">缩略高</param>
        public static void GetThumbnail(string srcImagePath, string desImagePath, int width, int height)
        {
            // Draws the source centred on a white canvas of exactly width by height, keeping its
            // aspect ratio, and saves the result as JPEG.
            System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(srcImagePath);
            int drawWidth = width;
            int drawHeight = height;
            int sourceWidth = sourceImage.Width;
            int sourceHeight = sourceImage.Height;
            // The side that is longer in the source keeps the requested size, and the other is
            // recomputed with integer arithmetic. For a 1200x800 source and a 400x266 target,
            // drawHeight = 800*400/1200 = 266 and drawWidth stays 400.
            if (sourceWidth > sourceHeight)
            {
                drawHeight = sourceImage.Height * width / sourceImage.Width;
            }
            else
            {
                drawWidth = sourceImage.Width * height / sourceImage.Height;
            }
            // The canvas has the requested size. Clear paints it white first, so any strip not
            // covered by the drawn image, for example after rounding, is white.
            System.Drawing.Image destinationImage = new System.Drawing.Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(destinationImage);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;    //设置高质量插值法
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;  //设置高质量,低速度呈现平滑程度  
            graphics.Clear(System.Drawing.Color.White);
            // The destination rectangle is offset by half the spare space on each axis, which
            // centres the image. The full source rectangle is scaled into it.
            graphics.DrawImage(sourceImage, new System.Drawing.Rectangle((width - drawWidth) / 2, (height - drawHeight) / 2, drawWidth, drawHeight), 0, 0, sourceWidth, sourceHeight, GraphicsUnit.Pixel);
            // 以jpg格式保存缩略图  
            try
            {
                // The output is JPEG-encoded whatever extension desImagePath carries.
                destinationImage.Save(desImagePath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                // The finally block releases the source image, the canvas and the Graphics object
                // even when Save throws; the catch above only rethrows.
                sourceImage.Dispose();
                destinationImage.Dispose();
                graphics.Dispose();
            }
        }
        /// <summary>
        /// 获取默认的图章名称
        /// </summary>
        /// <returns></returns>
        private string GetDefaultName()
        {
            // Formats a fixed prefix with the counter, for example index 1 and then 2. Existing
            // seal names are not checked, so names can repeat across dialog sessions.
            return string.Format("图章{0}", _index++);
        }
        /// <summary>
        /// 重命名图章
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void renameSeal_Click(object sender, RoutedEventArgs e)
        {
            // Returns when nothing is selected or when DefaultPicture is "1".
            // sealContainer_SelectionChanged disables the button for those cases as well.
            SealModel seal = sealContainer.SelectedItem as SealModel;
            if (seal == null || seal.DefaultPicture.Equals("1"))
            {
                return;
            }
            // The rename dialog is owned by this window and prefilled with the current name.
            RenameWindow rename = new RenameWindow();
            rename.Owner = this;
            rename.reName.Text = seal.Name;
            // Only a true dialog result renames the seal. The model is changed in place and the
            // list is redrawn.
            if (rename.ShowDialog().Value)
            {
                string strName = rename.reName.Text;
                seal.Name = strName;
                sealContainer.Items.Refresh();
                Apply.IsEnabled = true;
            }
        }

        private void sealContainer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rename and delete are enabled only when DefaultPicture is exactly "0". Any other
            // value, or no selection, disables both buttons.
            SealModel seal = sealContainer.SelectedItem as SealModel;
            if (seal != null && seal.DefaultPicture.Equals("0"))
            {
                renameSeal.IsEnabled = true;
                deleteSeal.IsEnabled = true;
            }
            else
            {
                renameSeal.IsEnabled = false;
                deleteSeal.IsEnabled = false;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without SaveOption, so control values are dropped. Seal additions and
            // deletions were already applied to the designer's manager when they were made.
            this.Close();
        }

        /// <summary>
        /// 删除图章
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteSeal_Click(object sender, RoutedEventArgs e)
        {
            // The seal leaves the dialog's list only when it exists and its DefaultPicture is "0".
            SSealManager sealManager = sealContainer.DataContext as SSealManager;
            SealModel seal = sealContainer.SelectedItem as SealModel;
            if (sealManager != null && seal != null && seal.DefaultPicture.Equals("0"))
            {
                sealManager.FirstGeneration.Remove(seal);
                sealContainer.Items.Refresh();
                Apply.IsEnabled = true;
            }
            // The designer's manager and the menus are updated immediately, as in AddSeal.
            _sviewControl.GetDesignerParameters().SealManager.Remove(seal);
            PluginManager.GetInstance().ExecuteCmd("RefreshMenuItem");
        }

        private void attributeList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SetListStatus runs before the menu shows and clears the selection when the click was
            // not over a row. The loop then hides every menu entry after the first when nothing is
            // selected; entry 0 stays visible.
            SetListStatus();
            object selectedItem = attributeList.SelectedItem;
            for (int i = 1; i < attributeList.ContextMenu.Items.Count; i++)
            {
                // Context menu entries that are not MenuItem instances are skipped.
                MenuItem item = attributeList.ContextMenu.Items[i] as MenuItem;
                if (item!=null)
                {
                    item.Visibility = selectedItem == null ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        private void SetListStatus()
        {
            // Commits any cell still being edited, so its text reaches the AttributeData before
            // the selection may be cleared.
            attributeList.CommitEdit();
            bool status = true;
            if (attributeList.Items != null)
            {
                for (int i = 0; i < attributeList.Items.Count; i++)
                {
                    // ContainerFromIndex returns null for rows that have no generated container,
                    // for example rows virtualized out of view; those rows cannot block the clear.
                    DataGridRow row = (DataGridRow)attributeList.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row != null && row.IsMouseOver)
                    {
                        status = false;
                    }
                }
            }
            // Only a click over no visible row deselects, so clicking empty grid space drops the
            // selection.
            if (status)
            {
                attributeList.SelectedItem = null;
            }
        }

        private void InitProperty(List<string> dataList)
        {
            // Rebuilds the grid from stored entries of the form
            // "Checked;ChiName;EngName;Language", for example "True;名称0;Name0;中文", which is the
            // format SaveProperty writes.
            List<AttributeData> items = new List<AttributeData>();
            foreach (string str in dataList)
            {
                string[] fields = str.Split(';');
                // Entries that do not split into exactly four fields are skipped.
                if (fields.Count() == 4)
                {
                    AttributeData data = new AttributeData();
                    // bool.Parse accepts only True or False, in any letter case.
                    data.Checked = bool.Parse(fields.First());
                    data.ChiName = fields[1];
                    data.EngName = fields[2];
                    // Either the enum's own name or the word Chinese selects the first language
                    // option. Any other text selects the second.
                    data.Language = (fields[3].Equals("中文") || fields[3].Equals("Chinese")) ? LanguageOpt.中文 : LanguageOpt.英文;
                    items.Add(data);
                }
            }
            // Add, Delete, Up and Down later recover this same List through the default view's
            // SourceCollection and change it in place.
            attributeList.ItemsSource = items;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // A new row is checked, uses the first language option, and is named after the current
            // row count. With 3 rows the new row gets index 3, so names can repeat after
            // deletions.
            AttributeData data = new AttributeData();
            List<AttributeData> attributeItems = new List<AttributeData>();
            if (attributeList.ItemsSource != null)
            {
                // The cast depends on ItemsSource having been set to a List<AttributeData> by
                // InitProperty or by the else branch below.
                attributeItems = CollectionViewSource.GetDefaultView(attributeList.ItemsSource).SourceCollection as List<AttributeData>;
                int index = attributeItems.Count;
                data.Checked = true;
                data.ChiName = string.Format("名称{0}", index);
                data.EngName = string.Format("Name{0}", index);
                data.Language = LanguageOpt.中文;
                attributeItems?.Add(data);
                // List<AttributeData> raises no change notifications, so the grid is refreshed by
                // hand after each change.
                attributeList.Items.Refresh();
            }
            else
            {
                // With no source yet, the first row gets index 0, and a new list becomes the
                // source.
                data.Checked = true;
                data.ChiName = "名称0";
                data.EngName = "Name0";
                data.Language = LanguageOpt.中文;
                attributeItems.Add(data);
                attributeList.ItemsSource = attributeItems;
            }

        }

        private void attributeList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click also commits edits and may clear the selection, as it does for right
            // clicks.
            SetListStatus();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected row from the bound list and redraws; with no selection nothing
            // happens.
            AttributeData data = attributeList.SelectedItem as AttributeData;
            if (attributeList.ItemsSource != null && data != null)
            {
                List<AttributeData> attributeItems = CollectionViewSource.GetDefaultView(attributeList.ItemsSource).SourceCollection as List<AttributeData>;
                attributeItems.Remove(data);
                attributeList.Items.Refresh();
            }
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            AttributeData data = attributeList.SelectedItem as AttributeData;
            if (attributeList.ItemsSource != null && data != null)
            {
                List<AttributeData> attributeItems = CollectionViewSource.GetDefaultView(attributeList.ItemsSource).SourceCollection as List<AttributeData>;
                // Moves the row up one place by removing it and reinserting it at index - 1. From
                // index 2 it ends at 1, and the first row (index 0) stays where it is.
                int index = attributeItems.IndexOf(data);
                if (index > 0)
                {
                    attributeItems.Remove(data);
                    attributeItems.Insert(index - 1, data);
                    attributeList.Items.Refresh();
                }
            }
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            AttributeData data = attributeList.SelectedItem as AttributeData;
            if (attributeList.ItemsSource != null && data != null)
            {
                List<AttributeData> attributeItems = CollectionViewSource.GetDefaultView(attributeList.ItemsSource).SourceCollection as List<AttributeData>;
                int index = attributeItems.IndexOf(data);
                // The last row stays where it is. Otherwise, removing and reinserting at index + 1
                // puts the row after its former successor: with 5 rows, index 1 becomes index 2.
                if (index < attributeItems.Count - 1)
                {
                    attributeItems.Remove(data);
                    attributeItems.Insert(index + 1, data);
                    attributeList.Items.Refresh();
                }
            }
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // Loads the controls only when a control was passed in. Refresh is also what loads the
            // menu document used for shortcuts.
            if (_sviewControl == null)
            {
                return;
            }
            Refresh();
        }

        /// <summary>
        /// Stays false until Refresh has filled every control. The colour and text handlers check
        /// it, so values set during loading do not enable Apply.
        /// </summary>
        bool finishedInit = false;

        private void Refresh()
        {
            // Several stored codes differ from list positions, and SaveOption applies the reverse
            // maps. OpenGlesVersion is one more than its index (version 2 is index 1),
            // Antialiasing is twice its index, and RenderMode and SelectionEffect go through the
            // switches below.
            SViewDesignerParameters sdParam = _sviewControl.GetDesignerParameters();
            SampleDoc.IsChecked = sdParam.bExampleFile;
            DownLoadDoc.IsChecked = sdParam.bNetWorkDownLoad;
            NetDownLoadAddress.Text = sdParam.strNetWorkDownLoadAddress;
            // Defaultlayout, like strLanguage below, is a static member of SViewDesignerParameters
            // rather than a field of this instance.
            Layout.IsChecked = SViewDesignerParameters.Defaultlayout;
            //显示当前绘制模式
            CacheSet.SelectedIndex = sdParam.DrawBufferType;
            //显示当前使用的OpenGl ES版本
            GLESVersion.SelectedIndex = sdParam.OpenGlesVersion - 1;
            //剔除模式
            StripPattern.SelectedIndex = sdParam.RemoveMode;
            // A RemoveSize that is not in cullingPercents gives index -1, which selects no item.
            StripPercent.SelectedIndex = cullingPercents.IndexOf(sdParam.RemoveSize);

            doubleLight.IsChecked = sdParam.UseTsl;

            language.SelectedIndex = SViewDesignerParameters.strLanguage;
            mouseType.SelectedIndex = sdParam.strMouseStyle;

            // Codes 0, 1 and 2 check one radio button each. Any other code leaves all three
            // unchecked.
            switch (sdParam.LogOutputMode)
            {
                case 0:
                    noOut.IsChecked = true;
                    break;
                case 1:
                    bufferOut.IsChecked = true;
                    break;
                case 2:
                    timeOut.IsChecked = true;
                    break;
            }
            onlyAssembly.IsChecked = sdParam.OnlyLoadAssy;
            checkBoxLoadExternInfo.IsChecked = sdParam.LoadExternInfo;
            checkBoxBoundaryLine.IsChecked = sdParam.LoadBoundaryLine;
            checkBoxLoadPMI.IsChecked = sdParam.LoadPMI;
            checkBoxLoadView.IsChecked = sdParam.LoadView;
            logMode.SelectedIndex = sdParam.LogLevel;
            //常规->选择
            selectColor.SelectedColor = sdParam.HighLightColor;
            hightLight.IsChecked = sdParam.IsSearchAllHighlight;
            partsInside.IsChecked = sdParam.IsShowPartsInside;
            shelter.IsChecked = sdParam.IsSemiTrans;
            // Render codes map to positions as 0→0, 4→1, 3→2, 5→3 and 1→4; other codes leave the
            // selection alone. SaveOption reads the code back from each item's Tag, so the Tags
            // must hold these numbers.
            switch (sdParam.RenderMode)
            {
                case 0:
                    RederMode.SelectedIndex = 0;
                    break;
                case 4:// 0x00000004:
                    RederMode.SelectedIndex = 1;
                    break;
                case 3:// 0x00000003:
                    RederMode.SelectedIndex = 2;
                    break;
                case 5:// 0x00000005:
                    RederMode.SelectedIndex = 3;
                    break;
                case 1:// 0x00000001:
                    RederMode.SelectedIndex = 4;
                    break;
            }
            // Even codes are positive axes (0 X, 2 Y, 4 Z) and odd codes are the matching negative
            // axes (1, 3, 5).
            switch (sdParam.DefaultModelDirection)
            {
                case 0:
                    XForward.IsChecked = true;
                    break;
                case 2:
                    YForward.IsChecked = true;
                    break;
                case 4:
                    ZForward.IsChecked = true;
                    break;
                case 1:
                    XNegative.IsChecked = true;
                    break;
                case 3:
                    YNegative.IsChecked = true;
                    break;
                case 5:
                    ZNegative.IsChecked = true;
                    break;
            }
            // Written with the current culture's number format, which float.TryParse in SaveOption
            // also uses.
            textBoxViewAngles.Text = sdParam.FieldSize.ToString();
            Bounding.IsChecked = sdParam.ShowBoundingBox;
            PreSelect.IsChecked = sdParam.IsPreview;
            MultiSelect.IsChecked = sdParam.IsMultiSelect;
            // Effect code 3 is position 0 and code 1 is position 1. Other codes leave the combo
            // unchanged.
            switch (sdParam.SelectionEffect)
            {
                case 1:
                    comboBoxSelectionEffect.SelectedIndex = 1;
                    break;
                case 3:
                    comboBoxSelectionEffect.SelectedIndex = 0;
                    break;
            }

            comboBoxBackCulling.SelectedIndex = sdParam.UseCullFace;
            bgTransparent.IsChecked = sdParam.BackgroundTransparent;
            // Viewing->CoordinateSys
            CoordinateSys.IsChecked = sdParam.Coordinate;
            FPS.IsChecked = sdParam.Browseframe;
            checkBoxGrid.IsChecked = sdParam.UseGroundGrid;
            // Integer division: 4 gives position 2, and an odd value such as 3 gives 1, which
            // SaveOption stores back as 2.
            antiAlisa.SelectedIndex = sdParam.Antialiasing / 2;
            // Also fills the colour template list and the skybox names, whichever background mode
            // is active.
            RefresViewporthBackground();
            checkBoxShadow.IsChecked = sdParam.ShadowMapEnable;
            textBoxSpecular.Text = sdParam.DefaultSpecularity.ToString();
            //Tag
            pmiPreview.SelectedColor = sdParam.PMIHighlightColor;
            pmiDisplay.SelectedColor = sdParam.PMIDispColor;
            pmiFillColor.SelectedColor = sdParam.PMIEnvelopeBackColor;
            pmiFrameColor.SelectedColor = sdParam.PMIEnvelopeFrameColor;
            tabType.SelectedIndex = sdParam.TagType;
            magneticPreview.SelectedColor = sdParam.MagneticlineHighLight;
            magneticDisplay.SelectedColor = sdParam.MagneticlineDisplay;
            hotspotShow.IsChecked = sdParam.IsShowHotSpot;
            hotspotLine.IsChecked = sdParam.IsShowLeader;

            //Scene Option
            //图章
            SSealManager manager = new SSealManager();
            // The dialog edits its own SSealManager filled from the designer's seals. SaveSeals
            // copies that list back on save.
            foreach (SealModel seal in sdParam.SealManager.FirstGeneration)
            {
                manager.Add(seal);
            }
            sealContainer.DataContext = manager;
            // Must be set before AddSeal runs, since every new image is written under this folder.
            destPath = sdParam.sealPath;
            //剖面
            sectionColor.SelectedColor = sdParam.ClipPlaneColor;
            sectionLineColor.SelectedColor = sdParam.ClipLineColor;
            capColor.SelectedColor = sdParam.CapColor;
            //Update
            update.IsChecked = sdParam.strUpdate;

            //User Note
            User.Text = sdParam.Username;
            Department.Text = sdParam.Department;
            Character.Text = sdParam.Role;
            annomationPreview.SelectedColor = sdParam.NoteHighlightColor;
            annomationDisplay.SelectedColor = sdParam.NoteDispColor;
            annomationSave.IsChecked = sdParam.SaveUserNoteToSVL;

            //Play
            autoLoadChildAnimation.IsChecked = sdParam.IsAutoLoadChildAnimation;
            // Float equality means only a stored speed equal to one of the list values selects an
            // item.
            playSpeed.SelectedIndex = speed.IndexOf(sdParam.PlaySpeed);
            intervalTime.Text = $"{sdParam.CollisionDelay}";
            stopPlay.IsChecked = sdParam.IsStopPlayAfterCollision;
            Trochoid.IsChecked = sdParam.IsShowTrochoid;
            Scene.IsChecked = sdParam.IsPlayScene;
            showHide.IsChecked = sdParam.IsPlayShowHide;
            color.IsChecked = sdParam.IsPlayColor;
            sound.IsChecked = sdParam.IsPlaySound;
            picture.IsChecked = sdParam.IsPlayPic;
            section.IsChecked = sdParam.IsPlayClipPlane;
            interference.IsChecked = sdParam.IsPlayCollision;
            position.IsChecked = sdParam.IsPlayPosRot;
            clearSection.IsChecked = sdParam.IsClearClipPlane;
            // Selects the position of the stored key-frame length in autoKey, for example 25 at
            // position 3.
            keyLength.SelectedIndex = autoKey.IndexOf(sdParam.AutoKeyFrameLength);
            saveAnimation.IsChecked = sdParam.IsAutoSave;
            animationAutoRecordInsState.IsChecked = sdParam.IsSAAutoRecordInsState;

            string strKeyBoard = sdParam.KeyBoard;
            // Loads Menu.xml and the shortcut dictionary. InitialiseKeyBoard, which the
            // constructor calls after InitializeComponent, depends on this document.
            LoadKeyBoardDicInfo(strKeyBoard);
            //Transcribe
            InitProperty(sdParam.PropertyTable);
            // Set last, so colour and text change events raised by the assignments above do not
            // enable Apply.
            finishedInit = true;
        }
        private void RefresViewporthBackground()
        {
            // Picks the background page from the flags. The image mode wins when both flags are
            // set, and the other flag is then cleared in the parameters themselves, not only in
            // the dialog.
            if (_sviewControl == null)
            {
                return;
            }
            SViewDesignerParameters viewDesignerParameters = _sviewControl?.GetDesignerParameters();
            //初始回显
            if (viewDesignerParameters.UseBackImage)
            {
                viewDesignerParameters.UseSkybox = false;
                comboBoxBackgroundType.SelectedIndex = 1;
                textBox_BackgroundImagePath.Text = viewDesignerParameters.BackgroundImage;
                gridBackgroundColor.Visibility = Visibility.Hidden;
                gridBackgroundPictrue.Visibility = Visibility.Visible;
                gridSkybox.Visibility = Visibility.Hidden;
            }
            else if (viewDesignerParameters.UseSkybox)
            {
                viewDesignerParameters.UseBackImage = false;
                comboBoxBackgroundType.SelectedIndex = 2;
                gridBackgroundColor.Visibility = Visibility.Hidden;
                gridBackgroundPictrue.Visibility = Visibility.Hidden;
                gridSkybox.Visibility = Visibility.Visible;
            }
            else
            {
                comboBoxBackgroundType.SelectedIndex = 0;
                gridBackgroundColor.Visibility = Visibility.Visible;
                gridBackgroundPictrue.Visibility = Visibility.Hidden;
                gridSkybox.Visibility = Visibility.Hidden;
                // Both colours are converted from the engine colour's ScRGB fields, with alpha
                // passed first as FromScRgb expects. A null colour leaves its picker unchanged.
                SyriNex.Color color = viewDesignerParameters.BackgroudTopColor;
                if (color != null)
                {
                    Color bgColor = System.Windows.Media.Color.FromScRgb(color.m_a, color.m_r, color.m_g, color.m_b);
                    BackgroundColor.SelectedColor = bgColor;
                }
                color = viewDesignerParameters.BackgroudBottomColor;
                if (color != null)
                {
                    Color bgColor = System.Windows.Media.Color.FromScRgb(color.m_a, color.m_r, color.m_g, color.m_b);
                    footColor.SelectedColor = bgColor;
                }
            }
            // Templates and skybox names are loaded in every mode, so switching the combo later
            // shows filled lists.
            InitBackgroundColorTemplate();
            InitSkyboxes();
        }
        /// <summary>
        /// 初始化背景颜色模板
        /// </summary>
        private void InitBackgroundColorTemplate()
        {
            // Lists each png in the template folder. Its name without extension later becomes the
            // pair of colours parsed by backgroundColorTemplate_MouseLeftButtonUp, for example
            // "10.20.30-200.210.220.png" giving "10.20.30-200.210.220".
            if (!Directory.Exists(_backgroundColorTemplatePath))
            {
                return;
            }
            DirectoryInfo info = new DirectoryInfo(_backgroundColorTemplatePath);
            FileInfo[] fileList = info.GetFiles("*.png");
            foreach (FileInfo item in fileList)
            {
                BackgroundColorTemplateData templateData = new BackgroundColorTemplateData();
                string name = item.Name;
                string path = item.FullName;
                // Only the part after the last dot is removed, so the dots inside the colour
                // values stay.
                templateData.TemplateName = name.Substring(0, name.LastIndexOf("."));
                BitmapImage icon = new BitmapImage();
                icon.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the in-memory stream can be
                // closed right after. Freeze makes the bitmap read-only and usable across threads,
                // and reading the bytes first leaves the file itself unlocked.
                icon.CacheOption = BitmapCacheOption.OnLoad;
                if (System.IO.File.Exists(path))
                {
                    using (Stream memoryStream = new MemoryStream(System.IO.File.ReadAllBytes(path)))
                    {
                        icon.StreamSource = memoryStream;
                        icon.EndInit();
                        icon.Freeze();
                    }
                    templateData.BackgroundColorTemplateImge = icon;
                }
                // The entry is added even if the file vanished after listing, in which case it has
                // no image.
                backgroundColorTemplateDataCollection.Add(templateData);
            }
            backgroundColorTemplate.ItemsSource = backgroundColorTemplateDataCollection;
        }

        /// <summary>
        /// 初始化天空盒下拉列表中的选项
        /// </summary>
        private void InitSkyboxes()
        {
            // Each subfolder of the application's skybox folder becomes one entry, named after the
            // folder.
            DirectoryInfo dir = new DirectoryInfo($"{AppDomain.CurrentDomain.BaseDirectory}data\\background\\skyboxes\\");
            if (!dir.Exists)
            {
                return;
            }
            DirectoryInfo[] dirInfo = dir.GetDirectories();
            for (int i = 0; i < dirInfo.Length; i++)
            {
                string path = dirInfo[i].FullName;
                string name = dirInfo[i].Name;
                comboBox_SkyboxName.Items.Add(name);
            }

            #region 放用户目录下
            string bit = Environment.Is64BitProcess ? "64" : "32";
            string _pilotPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // A second source is a per-user folder under Documents whose path includes the process
            // bitness, 64 or 32. Names found in both places appear twice.
            DirectoryInfo dir2 = new DirectoryInfo($"{_pilotPath}\\TalraTo\\SView Designer\\{bit}\\background\\skyboxes\\");
            DirectoryInfo[] dirInfo2 = dir2.Exists ? dir2.GetDirectories() : new DirectoryInfo[0];
            // SetSkybox stores a full folder path as SkyboxName, so an entry is selected when its
            // name occurs anywhere in that path.
            string skyboxName = _sviewControl?.GetDesignerParameters().SkyboxName;
            for (int i = 0; i < dirInfo2.Length; i++)
            {
                string name = dirInfo2[i].Name;
                comboBox_SkyboxName.Items.Add(name);
            }
            // The loop does not stop at the first match, so the last matching entry wins. With
            // entries "sky" and "sky2" and a path ending in "sky2", both match and the later index
            // is kept.
            for (int i = 0; i < comboBox_SkyboxName.Items.Count; i++)
            {
                string item = comboBox_SkyboxName.Items[i] as string;
                if (skyboxName.Contains(item))
                {
                    comboBox_SkyboxName.SelectedIndex = i;
                }
            }
            #endregion
        }

        private Color GetColor(SyriNex.Color sharpColor)
        {
            // Converts an engine colour to a WPF colour, passing the ScRGB components in the
            // alpha, red, green, blue order that FromScRgb takes.
            return Color.FromScRgb(sharpColor.m_a, sharpColor.m_r, sharpColor.m_g, sharpColor.m_b);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // SaveOption returns early when the interval box is empty. The same test here keeps
            // the window open after its message.
            SaveOption();
            if (intervalTime.Text != "")
            {
                Close();
            }
        }

        private void SaveOption()
        {
            #region 断言
            // Checked before any field is written, so an empty interval leaves every parameter
            // unchanged.
            if (intervalTime.Text == "")
            {
                MessageBox.Show(ControlResource.FindString("InterferenceIntervalInfo"));
                return;
            }
            #endregion

            SViewDesignerParameters sdParam = _sviewControl.GetDesignerParameters();
            //文件
            sdParam.bExampleFile = SampleDoc.IsChecked.Value;
            sdParam.bNetWorkDownLoad = DownLoadDoc.IsChecked.Value;
            sdParam.strNetWorkDownLoadAddress = NetDownLoadAddress.Text;
            // Static and shared, like strLanguage below.
            SViewDesignerParameters.Defaultlayout = Layout.IsChecked.Value;
            //性能
            sdParam.OnlyLoadAssy = onlyAssembly.IsChecked.Value;
            sdParam.LoadExternInfo = checkBoxLoadExternInfo.IsChecked.Value;
            sdParam.LoadBoundaryLine = checkBoxBoundaryLine.IsChecked.Value;
            sdParam.LoadPMI = checkBoxLoadPMI.IsChecked.Value;
            sdParam.LoadView = checkBoxLoadView.IsChecked.Value;
            //
            sdParam.IsSearchAllHighlight = hightLight.IsChecked.Value;
            sdParam.IsShowPartsInside = partsInside.IsChecked.Value;
            sdParam.IsSemiTrans = shelter.IsChecked.Value;
            //鼠标
            sdParam.strMouseStyle = mouseType.SelectedIndex;
            //日志
            if (noOut.IsChecked == true)
            {
                // The buttons are tested in order. If neither of the first two is checked, mode 2
                // is stored even when no button is checked.
                sdParam.LogOutputMode = 0;
            }
            else if (bufferOut.IsChecked == true)
            {
                sdParam.LogOutputMode = 1;
            }
            else
            {
                sdParam.LogOutputMode = 2;
            }
            sdParam.LogLevel = logMode.SelectedIndex;
            //绘制方式
            sdParam.DrawBufferType = CacheSet.SelectedIndex;
            //OpenGlES版本
            sdParam.OpenGlesVersion = GLESVersion.SelectedIndex + 1;
            //剔除模式
            sdParam.RemoveMode = StripPattern.SelectedIndex;
            // Parses the text shown in the box, for example "10" becomes 10, so each item's shown
            // content must be a plain integer.
            sdParam.RemoveSize = int.Parse(StripPercent.SelectionBoxItem.ToString());

            sdParam.UseTsl = doubleLight.IsChecked.Value;

            //常规
            SViewDesignerParameters.strLanguage = language.SelectedIndex;
            ComboBoxItem selectItem = RederMode.SelectedItem as ComboBoxItem;
            // Reads the render code from the selected item's Tag. Convert.ToInt32 turns a null
            // Tag, as with no selection, into 0.
            sdParam.RenderMode = Convert.ToInt32(selectItem?.Tag);
            //自动修正模型方位
            if (XForward.IsChecked == true)
            {
                // The first checked direction is applied to the live control and also stored. If
                // none is checked, neither changes.
                _sviewControl?.SetDefaultModelDirection(0);
                sdParam.DefaultModelDirection = 0;
            }
            else if (YForward.IsChecked == true)
            {
                _sviewControl?.SetDefaultModelDirection(2);
                sdParam.DefaultModelDirection = 2;
            }
            else if (ZForward.IsChecked == true)
            {
                _sviewControl?.SetDefaultModelDirection(4);
                sdParam.DefaultModelDirection = 4;
            }
            else if (XNegative.IsChecked == true)
            {
                _sviewControl?.SetDefaultModelDirection(1);
                sdParam.DefaultModelDirection = 1;
            }
            else if (YNegative.IsChecked == true)
            {
                _sviewControl?.SetDefaultModelDirection(3);
                sdParam.DefaultModelDirection = 3;
            }
            else if (ZNegative.IsChecked == true)
            {
                _sviewControl?.SetDefaultModelDirection(5);
                sdParam.DefaultModelDirection = 5;
            }
            //视野大小
            float fieldSize;
            // Text that does not parse as a float leaves FieldSize at its previous value.
            if (float.TryParse(textBoxViewAngles.Text, out fieldSize))
            {
                sdParam.FieldSize = fieldSize;
            }
            //选择
            sdParam.IsPreview = PreSelect.IsChecked.Value;
            sdParam.IsMultiSelect = MultiSelect.IsChecked.Value;
            // The .Value reads require each picker to hold a colour.
            sdParam.HighLightColor = selectColor.SelectedColor.Value;
            sdParam.ShowBoundingBox = Bounding.IsChecked.Value;
            // Reverse of Refresh's map: position 0 stores 3 and position 1 stores 1. Other
            // positions leave the value unchanged.
            switch (comboBoxSelectionEffect.SelectedIndex)
            {
                case 0:
                    sdParam.SelectionEffect = 3;
                    break;
                case 1:
                    sdParam.SelectionEffect = 1;
                    break;
            }
            sdParam.UseCullFace = comboBoxBackCulling.SelectedIndex;//背面剔除
            //视口
            sdParam.BackgroundTransparent = bgTransparent.IsChecked.Value;
            sdParam.Coordinate = CoordinateSys.IsChecked.Value;
            sdParam.Browseframe = FPS.IsChecked.Value;
            // Position 2 stores 4, the inverse of the halving in Refresh.
            sdParam.Antialiasing = antiAlisa.SelectedIndex * 2;
            sdParam.UseGroundGrid = checkBoxGrid.IsChecked.Value;

            // Only the setter for the selected mode runs. Each setter writes both UseBackImage and
            // UseSkybox, and the colour mode clears both.
            switch (comboBoxBackgroundType.SelectedIndex)
            {
                case 0:
                    SetBackgroundColor();
                    break;
                case 1:
                    SetBackgroundImage();
                    break;
                #region 天空盒模式
                case 2:
                    SetSkybox();
                    break;
                    #endregion
            }
            sdParam.ShadowMapEnable = checkBoxShadow.IsChecked.Value;
            // The specular text must be an integer.
            sdParam.DefaultSpecularity = int.Parse(textBoxSpecular.Text);
            //Tag
            sdParam.PMIHighlightColor = pmiPreview.SelectedColor.Value;
            sdParam.PMIDispColor = pmiDisplay.SelectedColor.Value;
            sdParam.PMIEnvelopeBackColor = pmiFillColor.SelectedColor.Value;
            sdParam.PMIEnvelopeFrameColor = pmiFrameColor.SelectedColor.Value;
            //磁力线
            sdParam.MagneticlineHighLight = magneticPreview.SelectedColor.Value;
            sdParam.MagneticlineDisplay = magneticDisplay.SelectedColor.Value;
            //热点
            sdParam.IsShowHotSpot = hotspotShow.IsChecked.Value;
            sdParam.IsShowLeader = hotspotLine.IsChecked.Value;
            //剖切
            sdParam.ClipPlaneColor = sectionColor.SelectedColor.Value;
            sdParam.ClipLineColor = sectionLineColor.SelectedColor.Value;
            sdParam.CapColor = capColor.SelectedColor.Value;

            //图章
            SaveSeals(sdParam.SealManager);
            sdParam.Username = User.Text;
            sdParam.Department = Department.Text;
            sdParam.Role = Character.Text;
            sdParam.NoteHighlightColor = annomationPreview.SelectedColor.Value;
            sdParam.NoteDispColor = annomationDisplay.SelectedColor.Value;
            sdParam.SaveUserNoteToSVL = annomationSave.IsChecked.Value;
            sdParam.IsAutoLoadChildAnimation = autoLoadChildAnimation.IsChecked.Value;
            // The speed and key-length lists are indexed directly by the combo positions.
            sdParam.PlaySpeed = speed[playSpeed.SelectedIndex];
            if (intervalTime.Text != "")
            {
                // Stored as a float. SaveAnimation later truncates it to an int, so 1.7 becomes 1.
                sdParam.CollisionDelay = float.Parse(intervalTime.Text);
            }
            sdParam.IsStopPlayAfterCollision = stopPlay.IsChecked.Value;
            sdParam.IsShowTrochoid = Trochoid.IsChecked.Value;
            sdParam.IsPlayScene = Scene.IsChecked.Value;
            sdParam.IsPlayShowHide = showHide.IsChecked.Value;
            sdParam.IsPlayColor = color.IsChecked.Value;
            sdParam.IsPlaySound = sound.IsChecked.Value;
            sdParam.IsPlayPic = picture.IsChecked.Value;
            sdParam.IsPlayClipPlane = section.IsChecked.Value;
            sdParam.IsPlayCollision = interference.IsChecked.Value;
            sdParam.IsPlayPosRot = position.IsChecked.Value;
            sdParam.IsClearClipPlane = clearSection.IsChecked.Value;
            sdParam.AutoKeyFrameLength = autoKey[keyLength.SelectedIndex];
            sdParam.IsAutoSave = saveAnimation.IsChecked.Value;
            sdParam.IsSAAutoRecordInsState = animationAutoRecordInsState.IsChecked.Value;
            sdParam.strUpdate = update.IsChecked.Value;

            //hotfix 190123 标注类型变化更新tagType
            bool needUpdateAnnomationTag = false;
            // The annotation tag type is refreshed only when TagType moves into or out of value 2.
            // 1 to 2 triggers it and 0 to 1 does not. The test must run before TagType is
            // overwritten below.
            if ((tabType.SelectedIndex == 2 && sdParam.TagType != 2) || (tabType.SelectedIndex != 2 && sdParam.TagType == 2))
            {
                needUpdateAnnomationTag = true;
            }
            sdParam.TagType = tabType.SelectedIndex;
            if (needUpdateAnnomationTag)
            {
                // Called after the new TagType has been assigned.
                _sviewControl.UpdateAnnotationTagType();
            }

            // 更新保存快捷键
            UpdateKeyBoardDicValue();
            // UpdateKeyBoardDicValue first moves the visible grid's edits into the dictionary, and
            // then the whole dictionary is serialized.
            SaveKeyBoardIndo();
            //属性列表保存
            SaveProperty(sdParam.PropertyTable);
            // Called once every field above has been assigned.
            sdParam.SaveBaseControlParameters();
            if (_sviewControl.ReadFilePath != null)
            {
                // Runs whenever ReadFilePath is not null, even if it is empty. The document
                // options are written below only for a non-empty path.
                SaveAnimation();
            }
            if (!string.IsNullOrEmpty(_sviewControl?.ReadFilePath))
            {
                new FileWriter(_sviewControl, _sviewControl?.ReadFilePath, 0).SaveDocumentOption();
            }
        }
        #region Set Background
        private void SetBackgroundColor()
        {
            // Color mode clears both other flags. WPF colours are converted with the engine
            // constructor, which takes red, green, blue and then alpha; the reading side in
            // RefresViewporthBackground passes alpha first.
            SViewDesignerParameters sdParam = _sviewControl?.GetDesignerParameters();
            //设置背景为渐变色模式
            sdParam.UseBackImage = false;
            sdParam.UseSkybox = false;
            System.Windows.Media.Color bgColor = BackgroundColor.SelectedColor.Value;
            System.Windows.Media.Color fColor = footColor.SelectedColor.Value;
            SyriNex.Color color = new SyriNex.Color(bgColor.ScR, bgColor.ScG, bgColor.ScB, bgColor.ScA);
            sdParam.BackgroudTopColor = color;
            color = new SyriNex.Color(fColor.ScR, fColor.ScG, fColor.ScB, fColor.ScA);
            sdParam.BackgroudBottomColor = color;
        }
        private void SetBackgroundImage()
        {
            SViewDesignerParameters sdParam = _sviewControl?.GetDesignerParameters();
            //设置背景为背景图片模式
            sdParam.UseBackImage = true;
            sdParam.UseSkybox = false;
            // The path is stored as typed, with no check that the file exists.
            sdParam.BackgroundImage = textBox_BackgroundImagePath.Text;
        }
        private void SetSkybox()
        {
            // The flags switch to skybox mode before the folder is found. If the name matches no
            // folder in either location, SkyboxName keeps its old value.
            SViewDesignerParameters sdParam = _sviewControl?.GetDesignerParameters();
            //设置背景为天空盒模式
            sdParam.UseBackImage = false;
            sdParam.UseSkybox = true;
            // The application folder is tried first and the per-user Documents folder second,
            // matching the order InitSkyboxes lists them.
            string strSkyboxPath = AppDomain.CurrentDomain.BaseDirectory + "data\\background\\skyboxes\\" + comboBox_SkyboxName.SelectedItem.ToString();
            DirectoryInfo directoryInfo = new DirectoryInfo(strSkyboxPath);
            if (!directoryInfo.Exists)
            {
                string bit = Environment.Is64BitProcess ? "64" : "32";
                strSkyboxPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}\\TalraTo\\SView Designer\\{bit}\\background\\skyboxes\\" + comboBox_SkyboxName.SelectedItem.ToString();
                directoryInfo = new DirectoryInfo(strSkyboxPath);
            }
            if (!directoryInfo.Exists)
            {
                return;
            }
            // A full path is stored, which InitSkyboxes later matches by substring.
            sdParam.SkyboxName = strSkyboxPath;
        }
        private SyriNex.Color GetSharpColor(System.Windows.Media.Color color)
        {
            // Same conversion as SetBackgroundColor, with alpha passed last.
            return new SyriNex.Color(color.ScR, color.ScG, color.ScB, color.ScA);
        }

        #endregion
        private void SaveAnimation()
        {
            // Pushes the animation values that SaveOption has just written into the parameters on
            // to the animation manager, so it must run after those assignments. A null manager
            // skips all of them, including the child-animation setting.
            SViewDesignerParameters _designParameter = _sviewControl.GetDesignerParameters();
            AnimationManager _animationManager = _sviewControl.GetAnimationManager();
            if (_animationManager != null)
            {

                _sviewControl.SAManager.SetLoadChildrenAnimationWhenOpen(_designParameter.IsAutoLoadChildAnimation);

                _animationManager.SetPlaySpeed(_designParameter.PlaySpeed);
                // The int cast truncates the delay, so 2.9 becomes 2.
                _animationManager.SetCollisionDelay((int)_designParameter.CollisionDelay);
                _animationManager.SetStopPlayAfterCollision(_designParameter.IsStopPlayAfterCollision);
                _animationManager.SetShowTrochoid(_designParameter.IsShowTrochoid);
                _animationManager.SetCameraPlay(_designParameter.IsPlayScene);
                _animationManager.SetVisiblePlay(_designParameter.IsPlayShowHide);
                _animationManager.SetColorPlay(_designParameter.IsPlayColor);
                _animationManager.SetSoundPlay(_designParameter.IsPlaySound);
                _animationManager.SetPlayImage(_designParameter.IsPlayPic);
                _animationManager.SetClipPlay(_designParameter.IsPlayClipPlane);
                _animationManager.SetCollisionPlay(_designParameter.IsPlayCollision);
                _animationManager.SetPositionPlay(_designParameter.IsPlayPosRot);
                _animationManager.SetClearClipPlaneStatus(_designParameter.IsClearClipPlane);
                _animationManager.SetAutoSave(_designParameter.IsAutoSave);
                _animationManager.SetAutoKeyFrameNum(_designParameter.AutoKeyFrameLength);
            }
        }

        /// <summary>
        /// Writes each row as "Checked;ChiName;EngName;Language", for example "True;名称0;Name0;中文",
        /// which InitProperty parses. The list passed in is cleared and refilled in place.
        /// </summary>
        private void SaveProperty(List<string> propertyList)
        {
            //属性表设置
            if (propertyList == null)
            {
                propertyList = new List<string>();
            }
            propertyList.Clear();
            List<AttributeData> attributeItems = new List<AttributeData>();
            if (attributeList.ItemsSource != null)
            {
                attributeItems = CollectionViewSource.GetDefaultView(attributeList.ItemsSource).SourceCollection as List<AttributeData>;
                foreach (AttributeData data in attributeItems)
                {
                    string item = string.Format("{0};{1};{2};{3}", data.Checked.ToString(), data.ChiName, data.EngName, data.Language);
                    propertyList.Add(item);
                }
            }
        }

        private void SaveSeals(SSealManager sealManager)
        {
            // Replaces the designer's seals with the dialog's list in its current order. An empty
            // list leaves the designer with none.
            sealManager.Clear();
            SSealManager seals = sealContainer.DataContext as SSealManager;
            if (seals != null && seals.FirstGeneration.Count > 0)
            {
                foreach (SealModel seal in seals.FirstGeneration)
                {
                    sealManager.Add(seal);
                }
            }
        }
        #endregion

        #region 命令响应

        /// <summary>被选中的命令</summary>
        public ICommand CheckCommand
        {
            get { return _checkCommand; }
        }
        /// <summary>被选中的的命令</summary>
        public ICommand RadioCommand
        {
            get { return _radioCommand; }
        }
        /// <summary>
        /// Backing fields set once by GetCommander in the constructor.
        /// </summary>
        private ICommand _checkCommand;
        private ICommand _radioCommand;
        /// <summary>
        /// 获取各种命令
        /// </summary>
        private void GetCommander()
        {
            // The command parameter must be the CheckBox or RadioButton itself. Both commands only
            // enable Apply.
            _checkCommand = new DelegateCommand<System.Windows.Controls.CheckBox>(ExcuteCheckBoxCmd);
            _radioCommand = new DelegateCommand<RadioButton>(ExcuteRadioButtonCmd);
        }

        /// <summary>
        /// 被选中的的命令
        /// </summary>
        protected virtual void ExcuteCheckBoxCmd(System.Windows.Controls.CheckBox checkBox)
        {
            // A null parameter leaves Apply as it is.
            if (null != checkBox && !Apply.IsEnabled)
            {
                Apply.IsEnabled = true;
            }

        }
        /// <summary>
        /// 单选按钮命令
        /// </summary>
        protected virtual void ExcuteRadioButtonCmd(RadioButton radioButton)
        {
            if (null != radioButton && !Apply.IsEnabled)
            {
                Apply.IsEnabled = true;
            }
        }


        #endregion

        #region 控件属性值改变事件
        private void comboxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the colour and text handlers, this one does not wait for finishedInit, so
            // selections made during Refresh can already enable Apply.
            if (!Apply.IsEnabled)
            {
                Apply.IsEnabled = true;
            }
        }

        private void ColorPickerSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Nullable<System.Windows.Media.Color>> e)
        {
            // Ignored until Refresh finishes, so loading the pickers does not count as a change.
            if (!Apply.IsEnabled && finishedInit)
            {
                Apply.IsEnabled = true;
            }
        }

        private void TextBoxChanged(object sender, TextChangedEventArgs e)
        {
            // Same guard as for the colour pickers.
            if (!Apply.IsEnabled && finishedInit)
            {
                Apply.IsEnabled = true;
            }
        }
        #endregion

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Apply is disabled before saving. If SaveOption stops on an empty interval, Apply
            // stays disabled until another change enables it.
            Apply.IsEnabled = false;
            SaveOption();
        }

        #region 背景

        /// <summary>浏览图片</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_BackgroundImagePath_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The first filter covers all supported formats and is the one selected by FilterIndex
            // 1.
            dialog.Filter = "所有受支持的图像文件|*.bmp;*.jpg;*.jpeg;*.jpe;*.tga;*.rgb;*.png|Bitmap(*.bmp)|*.bmp|Jpeg(*.jpg, .jpeg, .jpe)|*.jpg;*.jpeg;*.jpe|Targa(*.tga)|*.tga|Rgb(.rgb)|*.rgb|PNG(*.png)|*.png";
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                string name = dialog.SafeFileName;
                string path = dialog.FileName;
                // Only the text box changes. The path reaches the parameters when the image mode
                // is selected at save time.
                textBox_BackgroundImagePath.Text = path;
            }
        }

        private void textBox_Transparent_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        /// <summary>滑动条滑动</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }


        /// <summary>下拉列表框切换</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxBackgroundType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Shows the grid for the chosen mode. The parameters change only on save, through
            // SetBackgroundColor, SetBackgroundImage or SetSkybox.
            if (comboBoxBackgroundType.SelectedIndex == 0)
            {
                //颜色模式
                gridBackgroundColor.Visibility = Visibility.Visible;
                gridBackgroundPictrue.Visibility = Visibility.Hidden;
                gridSkybox.Visibility = Visibility.Hidden;
            }
            else if (1 == comboBoxBackgroundType.SelectedIndex)
            {
                //图片模式
                gridBackgroundColor.Visibility = Visibility.Hidden;
                gridBackgroundPictrue.Visibility = Visibility.Visible;
                gridSkybox.Visibility = Visibility.Hidden;
            }
            else if (2 == comboBoxBackgroundType.SelectedIndex)
            {
                //天空盒模式
                gridBackgroundColor.Visibility = Visibility.Hidden;
                gridBackgroundPictrue.Visibility = Visibility.Hidden;
                gridSkybox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>选中背景颜色模板项</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundColorTemplate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //获取颜色
            BackgroundColorTemplateData data = backgroundColorTemplate.SelectedItem as BackgroundColorTemplateData;
            // A template name "R.G.B-R.G.B" sets both pickers. For example, "10.20.30-200.210.220"
            // gives top (10,20,30)/255 and bottom (200,210,220)/255, both opaque.
            if (data == null)
            {
                return;
            }
            string[] strArray = data.TemplateName.Split('-');
            // Names without exactly one '-' are ignored.
            if (2 != strArray.Length)
            {
                return;
            }
            string strTop = strArray[0];
            string strBottom = strArray[1];
            string[] strTopArray = strTop.Split('.');
            string[] strBottomArray = strBottom.Split('.');
            // Each half must split into exactly three parts, or nothing changes.
            if (strTopArray.Length != 3 || strBottomArray.Length != 3)
            {
                return;
            }
            BackgroundColor.SelectedColor = Color.FromScRgb(
                1.0f,
                float.Parse(strTopArray[0]) / 255,
                float.Parse(strTopArray[1]) / 255,
                float.Parse(strTopArray[2]) / 255);
            footColor.SelectedColor = Color.FromScRgb(
               1.0f,
               float.Parse(strBottomArray[0]) / 255,
               float.Parse(strBottomArray[1]) / 255,
               float.Parse(strBottomArray[2]) / 255);
        }

        #endregion

        #region 快捷键属性

        /// <summary>
        /// 初始化设置快捷键的选项板
        /// </summary>
        private void InitialiseKeyBoard()
        {
            // Builds the module list. Each Root/ApplicationMenu element shows its localized
            // ToolTip text, and each Root/Control element shows its localized Name; the Name
            // attribute is the value in both cases.
            XmlNodeList nodeList = _KeyMenudoc.SelectNodes("Root/ApplicationMenu");
            if (nodeList == null)
            {
                return;
            }
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("DisplayName");
            dataTable.Columns.Add("TabName");

            foreach (XmlNode xmlNode in nodeList)
            {
                DataRow dataRow = dataTable.NewRow();
                XmlElement element = xmlNode as XmlElement;

                string strName = element.GetAttribute("Name");
                string strLebelPublic = ControlResource.FindString(element.GetAttribute("ToolTip"));
                dataRow["DisplayName"] = strLebelPublic;
                dataRow["TabName"] = strName;
                dataTable.Rows.Add(dataRow);
            }
            XmlNodeList xmlNodeList = _KeyMenudoc.SelectNodes("Root/Control");
            if (xmlNodeList == null)
            {
                return;
            }
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                DataRow dataRow = dataTable.NewRow();
                XmlElement element = xmlNode as XmlElement;
                string strName = element.GetAttribute("Name");
                string strLebelPublic = ControlResource.FindString(strName);
                dataRow["DisplayName"] = strLebelPublic;
                dataRow["TabName"] = strName;
                dataTable.Rows.Add(dataRow);
            }
            // SelectedValue is the raw Name attribute. CommandModule_SelectionChanged compares it
            // with "menu_Text", and LoadMenuCommand matches it against Control names.
            CommandModule.DisplayMemberPath = "DisplayName";
            CommandModule.SelectedValuePath = "TabName";
            CommandModule.ItemsSource = dataTable.DefaultView;
            // Selects the first module, the application menu entries having been added first.
            CommandModule.SelectedIndex = 0;

        }

        /// <summary>
        /// 加载快捷键设置对话框
        /// </summary>
        /// <param name="strKeyBoard">命令地址，找到菜单栏中的每个命令</param>
        private void LoadKeyBoardDicInfo(string strKeyBoard)
        {
            // Menu.xml sits in a Config folder under the application base. If it is absent, the
            // document and the dictionary both stay empty.
            string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "Config\\Menu.xml";
            if (!System.IO.File.Exists(strFilePath))
            {
                return;
            }
            XmlReaderSettings xmlReaderSetting = new XmlReaderSettings();
            // Comments are skipped, so they do not show up among the ChildNodes visited below with
            // as XmlElement casts.
            xmlReaderSetting.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(strFilePath, xmlReaderSetting))
            {
                _KeyMenudoc.Load(reader);
            }

            #region 获取已存的快捷键值
            // A non-empty saved string wins over the XML defaults. "Open:Ctrl+O;Save:Ctrl+S"
            // yields two entries. Dictionary.Add throws if a command name repeats.
            if (!strKeyBoard.Equals(""))
            {
                string[] strArray = strKeyBoard.Split(';');
                //存储命名及对应键
                foreach (string str in strArray)
                {
                    string[] tempArray = str.Split(':');
                    _dicCommandKeyBoard.Add(tempArray[0], tempArray[1]);
                }
            }
            #endregion

            else
            {
                //应用菜单.
                XmlNodeList ApplicationMenuNodeList = _KeyMenudoc.SelectNodes("Root/ApplicationMenu/ApplicationMenu");
                if (ApplicationMenuNodeList == null)
                {
                    return;
                }
                // A menu with no children contributes its own Command and KeyBinding, and a menu
                // with children contributes each child's instead. Only non-empty bindings are
                // recorded.
                foreach (XmlNode menu in ApplicationMenuNodeList)
                {
                    XmlElement menu_element = menu as XmlElement;
                    string menu_command = menu_element.GetAttribute("Command");
                    XmlNodeList menu_childNodes = menu_element.ChildNodes;
                    if (menu_childNodes.Count < 1)
                    {
                        string menu_keyBoard = menu_element.GetAttribute("KeyBinding");
                        if (!menu_keyBoard.Equals(""))
                        {
                            _dicCommandKeyBoard.Add(menu_command, menu_keyBoard);
                        }
                    }
                    else
                    {
                        foreach (XmlNode menuChild in menu_childNodes)
                        {
                            XmlElement menuChild_element = menuChild as XmlElement;
                            string childMenu_command = menuChild_element.GetAttribute("Command");
                            string childMenu_shortcut = menuChild_element.GetAttribute("KeyBinding");
                            if (!childMenu_shortcut.Equals(""))
                            {
                                _dicCommandKeyBoard.Add(childMenu_command, childMenu_shortcut);
                            }
                        }
                    }
                }

                //控制子菜单.
                XmlNodeList controlNodeList = _KeyMenudoc.SelectNodes("Root/Control");
                if (controlNodeList == null)
                {
                    return;
                }
                // Control elements nest as groups, then items, then optional sub-items. Items
                // without sub-items contribute themselves, and the others contribute their
                // sub-items.
                foreach (XmlNode control in controlNodeList)
                {
                    XmlElement control_element = control as XmlElement;
                    //控制组底下的相应分组
                    foreach (XmlNode controlGroup in control_element.ChildNodes)
                    {
                        XmlElement controlGroup_element = controlGroup as XmlElement;
                        XmlNodeList controlMenu_childNodes = controlGroup_element.ChildNodes;
                        if (controlMenu_childNodes == null)
                        {
                            continue;
                        }
                        foreach (XmlNode controlMenuChild in controlMenu_childNodes)
                        {
                            XmlElement controlMenuChild_element = controlMenuChild as XmlElement;
                            XmlNodeList controlMenuGrandChild = controlMenuChild_element.ChildNodes;
                            if (controlMenuGrandChild.Count < 1)
                            {
                                string controlMenuChild_name = controlMenuChild_element.GetAttribute("Label");
                                string controlMenuChild_command = controlMenuChild_element.GetAttribute("Command");
                                string controlMenuChild_keyBoard = controlMenuChild_element.GetAttribute("KeyBinding");
                                if (!controlMenuChild_keyBoard.Equals(""))
                                {
                                    _dicCommandKeyBoard.Add(controlMenuChild_command, controlMenuChild_keyBoard);

                                }
                            }
                            else
                            {
                                foreach (XmlNode controlMenuGrandChildElement in controlMenuGrandChild)
                                {
                                    XmlElement controlGrandChildMenu_element = controlMenuGrandChildElement as XmlElement;
                                    string controlMenuGrandChild_name = controlGrandChildMenu_element.GetAttribute("Label");
                                    string controlMenuGrandChild_command = controlGrandChildMenu_element.GetAttribute("Command");
                                    string controlMenuGrandChild_keyBoard = controlGrandChildMenu_element.GetAttribute("KeyBinding");
                                    if (!controlMenuGrandChild_keyBoard.Equals(""))
                                    {
                                        _dicCommandKeyBoard.Add(controlMenuGrandChild_command, controlMenuGrandChild_keyBoard);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 改变所选的菜单项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandModule_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (CommandModule.SelectedValue == null)
            {
                return;
            }
            // Folds the current rows into the dictionary before clearing them. Otherwise edits
            // made on the previous module would be lost.
            string strCommandSelectIndex = CommandModule.SelectedValue.ToString();
            //先更新再清空记录的项，然后再根据菜单名去加载该菜单的命令源（防止第一次打开窗体_dicCommandKeyBoard为空）
            UpdateKeyBoardDicValue();
            // _KeyBoarditems is the list bound to the grid, so clearing it empties the grid before
            // the new module's rows are appended.
            _KeyBoarditems.Clear();
            // The "menu_Text" module stands for the application menu, and every other value names
            // a Control element.
            if (strCommandSelectIndex.Equals("menu_Text"))
            {
                LoadApplicationMenu();
            }
            else
            {
                LoadMenuCommand(strCommandSelectIndex);
            }
        }

        /// <summary>
        /// 根据输入的快捷键框，保存用户的快捷键
        /// </summary>
        private void UpdateKeyBoardDicValue()
        {
            // Handles three cases per row: an unknown command with a non-empty key is added, a
            // known command is overwritten by a non-empty key, and a known command with an empty
            // key is removed. An unknown command with an empty or null key changes nothing.
            foreach (KeyBoardData Keyitem in _KeyBoarditems)
            {
                string strCurrentCommandMenuName = Keyitem.LabelCommand;
                string strCurrentKeyBindingName = Keyitem.KeyBoardName;

                string strExistingKeys = null;
                // TryGetValue sets the out value to null when the command is absent.
                _dicCommandKeyBoard.TryGetValue(strCurrentCommandMenuName, out strExistingKeys);
                if (strExistingKeys == null && strCurrentKeyBindingName != null && !strCurrentKeyBindingName.Equals(""))
                {
                    _dicCommandKeyBoard.Add(strCurrentCommandMenuName, strCurrentKeyBindingName);
                }
                else if (strExistingKeys != null && !strCurrentKeyBindingName.Equals(""))
                {
                    _dicCommandKeyBoard[strCurrentCommandMenuName] = strCurrentKeyBindingName;
                }
                else if (strExistingKeys != null && strCurrentKeyBindingName.Equals(""))
                {
                    //可清除当前快捷键
                    _dicCommandKeyBoard.Remove(strCurrentCommandMenuName);
                }
            }
        }

        /// <summary>
        /// 根据 <paramref name="strName"/>传入的菜单命名，加载相关菜单的快捷键对应文字
        /// </summary>
        /// <param name="strName">菜单名称</param>
        /// <returns></returns>
        private bool LoadMenuCommand(string strName)
        {
            // Adds a grid row for each item or sub-item of the matching Control element that has
            // both a Label and a Command, with its shortcut taken from the dictionary.
            bool blFlag = false;

            XmlNodeList controlNodeList = _KeyMenudoc.SelectNodes("Root/Control");
            if (controlNodeList == null)
            {
                return blFlag;
            }
            foreach (XmlNode control in controlNodeList)
            {
                XmlElement control_element = control as XmlElement;
                if (control_element.GetAttribute("Name").Equals(strName))
                {
                    //控制组底下的相应分组
                    foreach (XmlNode controlGroup in control_element.ChildNodes)
                    {
                        XmlElement controlGroup_element = controlGroup as XmlElement;
                        XmlNodeList controlMenu_childNodes = controlGroup_element.ChildNodes;
                        if (controlMenu_childNodes == null)
                        {
                            return blFlag;
                        }
                        foreach (XmlNode controlMenuChild in controlMenu_childNodes)
                        {
                            XmlElement controlMenuChild_element = controlMenuChild as XmlElement;
                            XmlNodeList controlMenuGrandChild = controlMenuChild_element.ChildNodes;

                            //元素没有子元素的时候
                            if (controlMenuGrandChild.Count < 1)
                            {
                                string controlMenuChild_name = controlMenuChild_element.GetAttribute("Label");
                                string controlMenuChild_command = controlMenuChild_element.GetAttribute("Command");
                                string controlMenuChild_keyBoard = "";
                                // TryGetValue replaces the "" initial value with null when the
                                // command has no shortcut, so such rows carry a null KeyBoardName.
                                _dicCommandKeyBoard.TryGetValue(controlMenuChild_command, out controlMenuChild_keyBoard);
                                if (!controlMenuChild_name.Equals("") && !controlMenuChild_command.Equals(""))
                                {
                                    ShowCommandyBoardList(controlMenuChild_name, controlMenuChild_keyBoard, controlMenuChild_command);
                                }
                            }
                            else
                            {
                                //元素有子元素
                                foreach (XmlNode controlMenuGrandChildElement in controlMenuGrandChild)
                                {
                                    XmlElement controlGrandChildMenu_element = controlMenuGrandChildElement as XmlElement;
                                    string controlMenuGrandChild_name = controlGrandChildMenu_element.GetAttribute("Label");
                                    string controlMenuGrandChild_command = controlGrandChildMenu_element.GetAttribute("Command");
                                    string controlMenuGrandChild_keyBoard = "";
                                    _dicCommandKeyBoard.TryGetValue(controlMenuGrandChild_command, out controlMenuGrandChild_keyBoard);
                                    if (!controlMenuGrandChild_name.Equals("") && !controlMenuGrandChild_command.Equals(""))
                                    {
                                        ShowCommandyBoardList(controlMenuGrandChild_name, controlMenuGrandChild_keyBoard, controlMenuGrandChild_command);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return blFlag;
        }

        /// <summary>
        /// 加载应用菜单的命令和快捷键
        /// </summary>
        private void LoadApplicationMenu()
        {
            // Lists application-menu entries the way LoadMenuCommand lists Control items. A menu
            // with children is not listed itself, only its children are.
            XmlNodeList ApplicationMenuNodeList = _KeyMenudoc.SelectNodes("Root/ApplicationMenu/ApplicationMenu");
            if (ApplicationMenuNodeList == null)
            {
                return;
            }
            foreach (XmlNode menu in ApplicationMenuNodeList)
            {
                XmlElement menu_element = menu as XmlElement;
                string application_name = menu_element.GetAttribute("Label");
                XmlNodeList application_childNodes = menu_element.ChildNodes;
                if (application_childNodes.Count < 1)
                {
                    string application_command = menu_element.GetAttribute("Command");
                    string application_keyBoard = "";
                    // As in LoadMenuCommand, a missing shortcut leaves a null key on the row.
                    _dicCommandKeyBoard.TryGetValue(application_command, out application_keyBoard);
                    if (!application_name.Equals("") && !application_command.Equals(""))
                    {
                        ShowCommandyBoardList(application_name, application_keyBoard, application_command);
                    }
                }
                else
                {
                    foreach (XmlNode menuChild in application_childNodes)
                    {
                        XmlElement menuChild_element = menuChild as XmlElement;
                        string childMenu_name = menuChild_element.GetAttribute("Label");
                        string childMenu_command = menuChild_element.GetAttribute("Command");
                        string childMenu_keyBoard = "";
                        _dicCommandKeyBoard.TryGetValue(childMenu_command, out childMenu_keyBoard);
                        if (!childMenu_name.Equals("") && !childMenu_command.Equals(""))
                        {
                            ShowCommandyBoardList(childMenu_name, childMenu_keyBoard, childMenu_command);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存用户的Menu快捷键
        /// </summary>
        private void SaveKeyBoardIndo()
        {
            // Joins entries as "command:key" separated by ';', for example
            // "Open:Ctrl+O;Save:Ctrl+S", the format LoadKeyBoardDicInfo parses. An empty
            // dictionary gives "", and the next load then falls back to the XML defaults.
            string keyValue = "";
            foreach (string strName in _dicCommandKeyBoard.Keys)
            {
                string strItem = strName + ":" + _dicCommandKeyBoard[strName];
                if (keyValue.Equals(""))
                {
                    keyValue = strItem;
                }
                else
                {
                    keyValue = keyValue + ";" + strItem;
                }
            }
            SViewDesignerParameters sdParam = _sviewControl.GetDesignerParameters();
            // Bindings are rebuilt only when the serialized string actually changed.
            if (sdParam.KeyBoard != keyValue)
            {
                sdParam.KeyBoard = keyValue;
                _sviewControl.KeyBoardBinding();
            }
        }

        /// <summary>
        /// 显示快捷键的命令
        /// </summary>
        /// <param name="strCommandMenuName">快捷键命令名称</param>
        /// <param name="strKeyBoardName">快捷键名称</param>
        /// <param name="strCommandName">快捷键命令</param>
        private void ShowCommandyBoardList(string strCommandMenuName, string strKeyBoardName, string strCommandName)
        {
            KeyBoardData Keyitem = new KeyBoardData();

            // Uses the localized label when the resource lookup returns text, and otherwise the
            // raw Label attribute.
            string strCommandMenuTranslate = ControlResource.FindString(strCommandMenuName);
            if (strCommandMenuTranslate != null && strCommandMenuTranslate != "")
            {
                strCommandMenuName = strCommandMenuTranslate;
            }

            if (KeyBoardList.ItemsSource != null)
            {
                // Points the field back at the grid's own list, so later clears and edits affect
                // the rows on screen.
                _KeyBoarditems = CollectionViewSource.GetDefaultView(KeyBoardList.ItemsSource).SourceCollection as List<KeyBoardData>;
                Keyitem.CommandName = strCommandMenuName;
                Keyitem.KeyBoardName = strKeyBoardName;
                Keyitem.LabelCommand = strCommandName;
                _KeyBoarditems?.Add(Keyitem);
                KeyBoardList.Items.Refresh();
            }
            else
            {
                // The first row binds _KeyBoarditems as the grid's source.
                Keyitem.CommandName = strCommandMenuName;
                Keyitem.KeyBoardName = strKeyBoardName;
                Keyitem.LabelCommand = strCommandName;
                _KeyBoarditems.Add(Keyitem);
                KeyBoardList.ItemsSource = _KeyBoarditems;
            }
        }

        /// <summary>
        /// 快捷键冲突 ,
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyBoardList_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            //获取当前设置的快捷键，并判断是否存命令冲突
            string strCurrentKeyBoard = (e.EditingElement as System.Windows.Controls.TextBox).Text;
            // An empty cell skips every check and only enables Apply. UpdateKeyBoardDicValue then
            // removes that shortcut.
            if (strCurrentKeyBoard != null && strCurrentKeyBoard.Length > 0)
            {
                bool isValidShortcut = true;
                // The shortcut is split on '+'. With two or three parts, every part before the
                // last must be Ctrl, Alt or Shift in any letter case, and the last part must be
                // non-empty: "Ctrl+S" and "Ctrl+Shift+S" pass, while "S" and "Ctrl+" fail.
                string[] strSplit = strCurrentKeyBoard.Split('+');
                if (strSplit.Length <= 1)
                {
                    isValidShortcut = false;
                }
                else if (strSplit.Length == 2)
                {
                    if ((strSplit[0].ToLower() != "ctrl" && strSplit[0].ToLower() != "alt" && strSplit[0].ToLower() != "shift"))
                    {
                        isValidShortcut = false;
                    }
                    else if (!(strSplit[1] != ""))
                    {
                        isValidShortcut = false;
                    }
                }
                else if (strSplit.Length == 3)
                {
                    if ((strSplit[0].ToLower() != "ctrl" && strSplit[0].ToLower() != "alt" && strSplit[0].ToLower() != "shift") ||
                        (strSplit[1].ToLower() != "ctrl" && strSplit[1].ToLower() != "alt" && strSplit[1].ToLower() != "shift"))
                    {
                        isValidShortcut = false;
                    }
                    else if (!(strSplit[2] != ""))
                    {
                        isValidShortcut = false;
                    }
                }

                if (!isValidShortcut)
                {
                    // Cancelling keeps the cell in edit mode. The text is cleared, and the message
                    // lists the accepted patterns.
                    e.Cancel = true;
                    (e.EditingElement as System.Windows.Controls.TextBox).Text = "";
                    string strErr = ControlResource.FindString("KeyBoardFormatErr");
                    System.Windows.MessageBox.Show(
                        "Ctrl+?|Alt+?|Shift+?|Ctrl+Alt+?|Ctrl+Shift+?|Alt+Shift+?",
                        strErr,
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    return;
                }

                // Finds the edited row by its grid index and compares display names. A clash means
                // another visible row already holds the same key; the edited row's stored key is
                // still the old one.
                string strCommandName = _KeyBoarditems.ToArray()[e.Row.GetIndex()].CommandName;
                foreach (KeyBoardData keyboard in _KeyBoarditems)
                {
                    string strName = keyboard.CommandName;
                    string stKeyItem = keyboard.KeyBoardName;
                    if ((strCurrentKeyBoard.Equals(stKeyItem) && !strCommandName.Equals(strName)))
                    {
                        e.Cancel = true;
                        (e.EditingElement as System.Windows.Controls.TextBox).Text = "";
                        string strValue = ControlResource.FindString("KeyBoardConflict");
                        System.Windows.MessageBox.Show(strValue, strValue, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                // Checks modules not on screen. Commands on the current page are excluded because
                // their dictionary values may be stale until UpdateKeyBoardDicValue runs.
                foreach (KeyValuePair<string, string> pair in _dicCommandKeyBoard)
                {
                    if (strCurrentKeyBoard.Equals(pair.Value) && !_KeyBoarditems.Exists(item => item.LabelCommand == pair.Key))
                    {
                        e.Cancel = true;
                        (e.EditingElement as System.Windows.Controls.TextBox).Text = "";
                        string strValue = ControlResource.FindString("KeyBoardConflict");
                        System.Windows.MessageBox.Show(strValue, strValue, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

            }
            // Reached only when the edit is accepted, so a rejected shortcut does not enable
            // Apply.
            if (!Apply.IsEnabled)
            {
                Apply.IsEnabled = true;
            }
        }

        #endregion
    }
}
