/*
 * Custom Xceed PropertyGrid editor for a Texture property. ResolveEditor binds the control's Value
 * to the grid's property item, and whenever Value becomes a texture with an image, the button
 * shows that image as a thumbnail. Choosing a file writes its path into the current Texture and
 * loads it as a BitmapImage. The context menu's delete item resets the button and sets the path to
 * the text Delete.
 */
using MIROVIA.SView.Base.Utils;
using System.Windows;
using MIROVIA.SView.Base;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid;
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Forms;


namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// PropertyGridImagePicker.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyGridImagePicker : System.Windows.Controls.UserControl, ITypeEditor
    {
        /// <summary>
        /// Every change to Value, including those pushed from the property item through the
        /// binding, runs ValuePropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Texture), typeof(PropertyGridImagePicker), new FrameworkPropertyMetadata(ValuePropertyChangedCallback));

        public PropertyGridImagePicker()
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
            Texture texture = e.NewValue as Texture;
            PropertyGridImagePicker picker = d as PropertyGridImagePicker;
            // A null texture, or one without an Image, leaves the button as it was, so an earlier
            // thumbnail stays.
            if (picker != null && texture != null)
            {
                if(texture.Image != null)
                {
                    picker.LoadImage(texture.Image);

                }
            }
        }

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("Value");
            binding.Source = propertyItem;
            // Read-only properties bind one way, so the editor cannot write back into the grid.
            binding.Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            BindingOperations.SetBinding(this, ValueProperty, binding);
            // The control returns itself, so each editor instance serves a single property item.
            return this;
        }

        private void SelectImageButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "图片(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";
            // Cancel leaves the texture unchanged. Otherwise the path is assigned to the Texture
            // object that Value refers to, changing that object in place.
            if (openFileDialog.ShowDialog() != DialogResult.Cancel && openFileDialog.CheckFileExists && Value != null)
            {
                Value.FilePath = openFileDialog.FileName;
                LoadImagePath(openFileDialog.FileName);
            }
        }

        private void LoadImagePath(string path)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(path);
            bitmapImage.EndInit();
            // Value remains the same object, so this does not raise the Value change callback, and
            // LoadImage is called directly.
            Value.Image = bitmapImage;
            LoadImage(bitmapImage);

        }

        public void LoadImage(BitmapImage source)
        {
            ImageBrush imageview = new ImageBrush();

            imageview.ImageSource = source;
            // Enlarges the button to 50 by 50 and clears its text, so the image brush fills it as
            // a thumbnail.
            SelectImageButton.Height = 50;
            SelectImageButton.Width = 50;
            SelectImageButton.Margin = new Thickness(5);
            SelectImageButton.Background = imageview;
            SelectImageButton.Content = "";
            AddContextMenu();
        }

        private void DeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SelectImageButton.Height = 24;
            SelectImageButton.Width = 75;
            SelectImageButton.Background = null;
            SelectImageButton.Content = "picture";
            // Records the text Delete as the texture's path; Value.Image keeps its previous
            // bitmap.
            Value.FilePath = "Delete";
            SelectImageButton.ContextMenu = null;
        }

        private void AddContextMenu()
        {
            // A new menu is built each time an image loads, replacing any earlier one.
            System.Windows.Controls.ContextMenu contextMenu = new System.Windows.Controls.ContextMenu();
            System.Windows.Controls.MenuItem deleteMenuItem = new System.Windows.Controls.MenuItem();
            deleteMenuItem.Header = "删除";
            deleteMenuItem.Click += DeleteMenuItem_Click;
            contextMenu.Items.Add(deleteMenuItem);
            SelectImageButton.ContextMenu = contextMenu;
        }
    }
}
