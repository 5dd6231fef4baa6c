/*
 * Edits a Texture property inside an Xceed property grid. The grid calls ResolveEditor, which
 * binds this control's Value to the property item. Each new non-null Texture that has an Image
 * refreshes the button preview and the X/Y text boxes. Picking a file writes its path and a newly
 * loaded bitmap into the current Texture, and shows the picture as a 50×50 thumbnail with a delete
 * menu. Deleting restores the plain 75×24 "picture" button and sets the Texture's FilePath to
 * "Delete".
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using System.Windows.Data;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// 属性视图文件选择器
    /// </summary>
    public partial class PropertyGridFilePicker : UserControl, ITypeEditor
    {
        /// <summary>
        /// The change callback fires only when the whole Texture is replaced, not when its members
        /// are edited.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
   DependencyProperty.Register("Value", typeof(Texture), typeof(PropertyGridFilePicker),
       new FrameworkPropertyMetadata(new PropertyChangedCallback(ValuePropertyChangedCallback)));

        public PropertyGridFilePicker()
        {
            InitializeComponent();
        }

        public Texture Value
        {
            get { return (Texture)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        private static void ValuePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Texture file = e.NewValue as Texture;
            PropertyGridFilePicker picker = d as PropertyGridFilePicker;

            // A null Texture, or one without an Image, leaves the button and text boxes showing
            // what they showed before.
            if (picker != null && file != null && file.Image != null)
            {
                picker.LoadImage(file.Image);
                picker.SetScale(file);
            }

        }

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            // A read-only property gets OneWay, so the editor never pushes changes back. The same
            // instance is returned, so each resolve rebinds this control.
            var bind = new Binding("Value")
            {
                Source = propertyItem,
                Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay
            };
            BindingOperations.SetBinding(this, PropertyGridFilePicker.ValueProperty, bind);
            return this;
        }

        private void SelectImageButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "图片(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";

            System.Windows.Forms.DialogResult dr = openFileDialog.ShowDialog();
            if (dr != System.Windows.Forms.DialogResult.Cancel)
            {
                if (openFileDialog.CheckFileExists && Value != null)
                {
                    // This changes the bound Texture in place rather than assigning a new one, so
                    // ValuePropertyChangedCallback does not fire and the preview is refreshed
                    // directly below.
                    Value.FilePath = openFileDialog.FileName;
                    LoadImagePath(openFileDialog.FileName);
                }
            }

        }

        private void LoadImagePath(string path)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // FileName from the dialog is a full path, which new Uri accepts as a file URI.
            bitmap.UriSource = new Uri(path);
            bitmap.EndInit();
            Value.Image = bitmap;
            LoadImage(bitmap);
        }

        public void LoadImage(BitmapImage source)
        {
            ImageBrush brush = new ImageBrush();
            brush.ImageSource = source;
            // Resizes the button from the XAML default of 75×24 to a 50×50 thumbnail;
            // DeleteMenuItem_Click restores those defaults.
            SelectImageButton.Height = 50;
            SelectImageButton.Width = 50;
            SelectImageButton.Margin = new System.Windows.Thickness(5);
            SelectImageButton.Background = brush;
            SelectImageButton.Content = "";
            AddContextMenu();
        }


        private void SetScale(Texture data)
        {
            // Display only: nothing here writes edited text back to ScaleX or ScaleY.
            textBoxX.Text = data.ScaleX.ToString();
            textBoxY.Text = data.ScaleY.ToString();
        }


        private void DeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SelectImageButton.Height = 24;
            SelectImageButton.Width = 75;
            SelectImageButton.Background = null;
            SelectImageButton.Content = "picture";
            // The Texture's Image stays set; removal is shown only through this FilePath value.
            Value.FilePath = "Delete";
            SelectImageButton.ContextMenu = null;
        }

        private void AddContextMenu()
        {
            ContextMenu menu = new ContextMenu();
            MenuItem deleteItem = new MenuItem();
            deleteItem.Header = "删除";
            deleteItem.Click += new RoutedEventHandler(DeleteMenuItem_Click);
            menu.Items.Add(deleteItem);
            SelectImageButton.ContextMenu = menu;
        }
    }
}
