/*
 * Implements a WPF panel that manages two material lists and a category tree. One list holds the
 * model's materials and the other holds the template ("system") materials of the selected tree
 * node. The tree is built from the resource manager's category data. SetSViewControl must run
 * before InitControl or any handler, because almost every method goes through _sviewControl and
 * its ResourceManager. Any change to the tree or to the template list ends in SaveSystemMaterial,
 * which writes the category file and the template file. Changes to model materials (delete,
 * duplicate, add from a template) go to the ResourceManager first and then rebuild the lists
 * through RefreshControl. The editor windows are shared through the single
 * _sviewControl.MaterialWindow slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using M3DCLI;
using System.IO;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// MaterialLibraryDlg.xaml 的交互逻辑
    /// </summary>
    public partial class MaterialLibraryDlg : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the model's own materials. Only InitControl binds it to modelMaterialListView, so
        /// replacing this field elsewhere does not change what the list shows.
        /// </summary>
        private ObservableCollection<ModelMaterialData> dataCollection = new ObservableCollection<ModelMaterialData>();
        /// <summary>
        /// Holds the template materials of the tree node currently shown in systemMaterialListView.
        /// InitControl and SetItemSourceRefresh replace the whole reference, not its contents.
        /// </summary>
        private ObservableCollection<ModelMaterialData> dataTemplateMaterialCollection = new ObservableCollection<ModelMaterialData>();

        /// <summary>
        /// Absolute path to the category file. It is built by string concatenation, so it relies on
        /// BaseDirectory ending in a separator, which it normally does. SaveSystemMaterial copies
        /// it into MaterialCategroyManager.Path before every write.
        /// </summary>
        private string categroyPath = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialCategroy.material";
        /// <summary>
        /// Absolute path passed to TemplateMaterialManager.Write on every save.
        /// </summary>
        private string strTemplateMaterialFile = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialTemplate.material";
        /// <summary>
        /// Set only by SetSViewControl. Nearly every method dereferences it without a null check.
        /// </summary>
        private SViewControl _sviewControl;
        private MaterialEditorWindow editorWindow;
        private MaterialEditor materialEditor;
        public bool _bNeedPickModelMaterial = false;
        /// <summary>
        /// The setter also pushes the value into the toggle button's IsChecked, so setting the
        /// property from code keeps the button in step. The null check covers the case where the
        /// named element is not there yet.
        /// </summary>
        public bool NeedPickModelMaterial
        {
            get { return _bNeedPickModelMaterial; }
            set
            {
                _bNeedPickModelMaterial = value;
                if (toggleButtonPickModelMaterial != null)
                {
                    toggleButtonPickModelMaterial.IsChecked = _bNeedPickModelMaterial;
                }
            }
        }

        /// <summary>
        /// Only loads the XAML. No view control is attached yet, so SetSViewControl and then
        /// InitControl must follow before the panel is used.
        /// </summary>
        public MaterialLibraryDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the reference held right now. A caller that keeps it will not see later
        /// replacements made by InitControl or SetItemSourceRefresh.
        /// </summary>
        public ObservableCollection<ModelMaterialData> GetTemplateMaterialCollection()
        {
            return dataTemplateMaterialCollection;
        }

        /// <summary>
        /// Rebuilds the whole panel. It stores both collections and binds the model list. It then
        /// reloads the category manager and binds the tree to a freshly built MaterialTreeData. The
        /// system list is not bound here; SetItemSourceRefresh does that when a node's materials
        /// are shown. RefreshControl and the editor's change callback call this method again, so
        /// the tree is rebuilt after every model-material change.
        /// </summary>
        public void InitControl(ObservableCollection<ModelMaterialData> collect,ObservableCollection<ModelMaterialData> systemCollection)
        {
            dataTemplateMaterialCollection = systemCollection;

            dataCollection = collect;
            modelMaterialListView.ItemsSource = dataCollection;
            // Clears the selection left from the previous collection. The context-menu handlers
            // act on SelectedItem.
            this.modelMaterialListView.SelectedItem = null;

            // Load runs before TemplateMaterials is read, so the tree reflects the manager's
            // current state rather than what it held before.
            this._sviewControl.ResourceManager.MaterialCategroyManager.Load();
            var templateMaterials = this._sviewControl.ResourceManager.MaterialCategroyManager.TemplateMaterials;
            MaterialTreeData materilTree = new MaterialTreeData(_sviewControl,templateMaterials,this);
            MaterialTree.ItemsSource = materilTree.FirstGeneration;
        }

        /// <summary>
        /// Only swaps the field. The model list view keeps the ItemsSource that InitControl bound.
        /// </summary>
        public void RefreshenModelMaterialData(ObservableCollection<ModelMaterialData> data)
        {
            dataCollection = data;
        }

        /// <summary>
        /// Shows a tree node's template materials in the system list. First it fills in missing
        /// preview images through the TempSViewControlWindow stored in MateriaLibrarylControl. That
        /// cast must succeed whenever any item still has a null image, because sviewControl is
        /// dereferenced for each such item.
        /// </summary>
        public void SetItemSourceRefresh(ObservableCollection<ModelMaterialData> collect)
        {
            TempSViewControlWindow sviewControl = this._sviewControl.MateriaLibrarylControl as TempSViewControlWindow;
            // The count is read once, so the collection must not change while the images load.
            // Items that already have an image are skipped, so repeated calls do not reload them.
            for (int i = 0, iCollectCount = collect.Count; i < iCollectCount; i++)
            {
                if (collect[i].MaterialImge == null)
                {
                    collect[i].MaterialImge = sviewControl.LoadMaterialImage(collect[i].smaterial);
                }
            }
            dataTemplateMaterialCollection = collect;
            // Binding this collection means later Add and Remove calls on the node's
            // SingleDataCollection show up in the list directly.
            this.systemMaterialListView.ItemsSource = collect;
            this.systemMaterialListView.SelectedItem = null;
        }

        /// <summary>
        /// Copies a saved Phong template onto a live material. The template's Transparent value
        /// goes into SetOpacity.
        /// </summary>
        private void ClonePhongData(SPhongMaterial data,SPhongMaterialData cloneData)
        {
            data.SetDisplayName(cloneData.DisplayName);
            data.SetAmbientColor(cloneData.AmbientColor);
            data.SetDiffuseColor(cloneData.DiffuseColor);
            data.SetEmissiveColor(cloneData.EmissiveColor);
            data.SetSpecularColor(cloneData.SpecularColor);
            data.SetShininess(cloneData.Shininess);
            data.SetOpacity(cloneData.Transparent);

            // ImagePath is taken as relative to the application folder. The diffuse map is
            // replaced only when that file exists; otherwise the material keeps whatever map it
            // already had.
            string filepath = AppDomain.CurrentDomain.BaseDirectory + cloneData.ImagePath;
            if (System.IO.File.Exists(filepath))
            {
                var texture = _sviewControl.ResourceManager.GetOrCreateTexture(filepath, STexture.TEXTURE_2D);
                data.SetDiffuseMap(texture);
            }
        }

        /// <summary>
        /// PBR counterpart of ClonePhongData. Only display name, colors, roughness, metalness and
        /// opacity are copied; no texture is loaded.
        /// </summary>
        private void ClonePhysicalData(SPhysicsMaterial data, SPhysicsMaterialData cloneData)
        {
            data.SetDisplayName(cloneData.DisplayName);
            data.SetDiffuseColor(cloneData.DiffuseColor);
            data.SetEmissiveColor(cloneData.EmissiveColor);
            data.SetRougthnessFactor(cloneData.Roughness);
            
            data.SetMetalnessFactor(cloneData.Metalness);
            data.SetOpacity(cloneData.Transparent);
        }

        public void SetSViewControl(SViewControl viewControl)
        {
            this._sviewControl = viewControl;
        }

        public void Clear()
        {
            object iswindow = _sviewControl.MaterialWindow;
        }

        /// <summary>
        /// Opens the shared MaterialEditorWindow. On first use it creates the window, stores it in
        /// the view control's MaterialWindow slot and hooks the change callback. Later clicks show
        /// the stored window again and call InitData. The reuse branch assumes the slot holds a
        /// MaterialEditorWindow, but the create and edit handlers below store a MaterialEditor in
        /// the same slot.
        /// </summary>
        private void EditorButton_Click(object sender, RoutedEventArgs e)
        {
            if (this._sviewControl.MaterialWindow == null)
            {
                MaterialEditorWindow newWindow = new MaterialEditorWindow(this._sviewControl);
                _sviewControl.MaterialWindow = newWindow;
                MaterialEditorWindow window = this._sviewControl.MaterialWindow as MaterialEditorWindow;
                // Making the main window the owner keeps the editor above it and closes the editor
                // along with it.
                window.Owner = Application.Current.MainWindow;
                // Subscribed only when the window is created, so the reuse branch never adds a
                // second handler.
                window.MaterialChangedDelegate += MaterialWindow_MaterialChangedDelegate;
                editorWindow = window;
                window.Show();
            }
            else
            {
                MaterialEditorWindow window = this._sviewControl.MaterialWindow as MaterialEditorWindow;
                window.Visibility =Visibility.Visible;
                window.InitData();
            }
        }

        /// <summary>
        /// Same job as EditorButton_Click, but it first looks through every open application
        /// window. If any MaterialEditorWindow is found, it is activated and nothing is created.
        /// Otherwise it creates or re-shows the window through the viewControl argument instead of
        /// _sviewControl. Unlike the button handler, the re-show branch does not call InitData.
        /// </summary>
        public void MaterialWindowShow(SViewControl viewControl)
        {
            bool windowShown = false;
            foreach (Window item in Application.Current.Windows)
            {
                if (item is MaterialEditorWindow)
                {
                    windowShown = true;
                    item.Activate();
                }
            }

            if (!windowShown)
            {
                if (viewControl.MaterialWindow == null)
                {
                    MaterialEditorWindow newWindow = new MaterialEditorWindow(viewControl);
                    viewControl.MaterialWindow = newWindow;
                    MaterialEditorWindow window = viewControl.MaterialWindow as MaterialEditorWindow;
                    window.Owner = Application.Current.MainWindow;
                    window.MaterialChangedDelegate += MaterialWindow_MaterialChangedDelegate;
                    editorWindow = window;
                    window.Show();
                }
                else
                {
                    MaterialEditorWindow window = viewControl.MaterialWindow as MaterialEditorWindow;
                    window.Visibility = Visibility.Visible;
                    
                }
            }
        }

        /// <summary>
        /// Called when the editor reports a change. The host rebuilds its collections first, so the
        /// InitControl call that follows reads fresh dataCollection and
        /// dataTemplateMaterialCollection values.
        /// </summary>
        private void MaterialWindow_MaterialChangedDelegate()
        {
            TempSViewControlWindow sviewControl = this._sviewControl.MateriaLibrarylControl as TempSViewControlWindow;
            sviewControl.InitControl();
            InitControl(sviewControl.dataCollection, sviewControl.dataTemplateMaterialCollection);
        }

        /// <summary>
        /// Lighter variant that re-reads the host's model collection into the field only. The tree
        /// and the list bindings are left as they are.
        /// </summary>
        private void MaterialWindow_MaterialDataChange()
        {
            TempSViewControlWindow sviewControl = this._sviewControl.MateriaLibrarylControl as TempSViewControlWindow;
            sviewControl.InitControl();
            RefreshenModelMaterialData(sviewControl.dataCollection);
        }
   
        /// <summary>
        /// Walks up the visual tree until a node's exact runtime type equals T. Subclasses of T do
        /// not match. Returns null when no ancestor of that type exists.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            return source;
        }

        /// <summary>
        /// Finds the tree item under the mouse and builds its context menu while the button is
        /// still down, so the menu is in place before it opens. A click on empty space gives a null
        /// item, which clears the menu.
        /// </summary>
        private void MaterialTree_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            InsertMenuItem(item);
        }

        /// <summary>
        /// Builds the menu from the node's data type. Root-level nodes get only New, category nodes
        /// get New, Delete and Rename, and detail nodes get Delete and Rename. The DataContext must
        /// be a PropertyMaterialItem, because the result of each as-cast is dereferenced directly.
        /// </summary>
        private void InsertMenuItem(TreeViewItem treeItem)
        {
            // Cleared first, so a click that finds no item leaves no stale menu from an earlier
            // click.
            this.MaterialTree.ContextMenu = null;

            if (treeItem == null)
            {
                return;
            }

            ContextMenu newContextMenu = new ContextMenu();

            MenuItem newMenu = new MenuItem();
            if (!((treeItem.DataContext as MaterialTreeData.PropertyMaterialItem).MaterialObject is SMaterialCategroyDeatilData))
            {
                newMenu.Header = "新建";
                // The lambda captures treeItem, so the action applies to the right-clicked node
                // even if the tree selection is somewhere else.
                newMenu.Click += (object sender, RoutedEventArgs e) => { CreateNewItem_Click(sender, e, treeItem); };
                newContextMenu.Items.Add(newMenu);
            }

            if ((treeItem.DataContext as MaterialTreeData.PropertyMaterialItem).MaterialObject is SMaterialCategroyDeatilData ||
                (treeItem.DataContext as MaterialTreeData.PropertyMaterialItem).MaterialObject is SMaterialCategroyData)
            {
                MenuItem deleteMenu = new MenuItem();
                deleteMenu.Header = "删除";
                deleteMenu.Click += (object sender, RoutedEventArgs e) => { DeleteItem_Click(sender, e, treeItem); };


                newContextMenu.Items.Add(deleteMenu);

                MenuItem renameMenu = new MenuItem();
                renameMenu.Header = "重命名";
                renameMenu.Click += (object sender, RoutedEventArgs e) => { RenameItem_Click(sender, e, treeItem); };
                newContextMenu.Items.Add(renameMenu);
            }

            this.MaterialTree.ContextMenu = newContextMenu;

        }

        /// <summary>
        /// Finds the container again by searching the tree from its top for the node's Name. The
        /// first realized container with that Name is the one that switches to edit mode.
        /// </summary>
        private void RenameItem_Click(object sender, RoutedEventArgs e,TreeViewItem item)
        {
            MaterialTreeData.PropertyMaterialItem materialItem  = item.DataContext as MaterialTreeData.PropertyMaterialItem;
            TreeViewItem parentItem = GetTreeViewItem(MaterialTree, materialItem.Name);
            RenameMaterialCategroy(parentItem);
        }

        /// <summary>
        /// Starts an inline rename. It hides the first TextBlock found depth-first under the item
        /// and shows and focuses the first TextBox. The caret goes to the end of the text. The edit
        /// is committed in Renametextbox_LostFocus.
        /// </summary>
        public void RenameMaterialCategroy(TreeViewItem viewItem)
        {
            if (viewItem == null)
            {
                return;
            }
            else
            {
                MaterialTreeData.PropertyMaterialItem item = viewItem.DataContext as MaterialTreeData.PropertyMaterialItem;

                TextBlock block = FindVisualChild<TextBlock>(viewItem);
                if (block != null)
                {
                    block.Visibility = Visibility.Hidden;
                }
                TextBox textbox = FindVisualChild<TextBox>(viewItem);
                if (textbox != null)
                {
                    textbox.Visibility = Visibility.Visible;
                    textbox.Focus();
                    textbox.Select(textbox.Text.Length, 0);
                }

            }
            

        }

        /// <summary>
        /// Depth-first, pre-order search of the realized visual subtree. It returns the first
        /// descendant whose type is childItem, or null when there is none. The object passed in is
        /// never checked itself.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Removes the clicked node from its parent's Children and then saves the whole tree. A
        /// top-level node has no parent, so nothing is removed and nothing is saved. Only one
        /// branch below can apply to a given parent type, and the Contains checks make a repeated
        /// delete do nothing.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e, TreeViewItem item)
        {
            MaterialTreeData.PropertyMaterialItem materialItem = item.DataContext as MaterialTreeData.PropertyMaterialItem;
            MaterialTreeData.PropertyMaterialItem parent = materialItem.Parent;
            if (parent != null)
            {
                //1、父节点是分类明细
                if (parent.MaterialObject is SMaterialCategroyDeatilData)
                {
                    if (parent.Children.Contains(materialItem))
                    {
                        for(int i = materialItem.SingleDataCollection.Count - 1; i >= 0; --i)
                        {
                            ModelMaterialData data = materialItem.SingleDataCollection[i];                          
                        }
                        parent.Children.Remove(materialItem);
                    }
                }       
                //2、父节点是分类
                if (parent.MaterialObject is SMaterialCategroyData)
                {
                    if (parent.Children.Contains(materialItem))
                    {
                        for (int i = materialItem.SingleDataCollection.Count - 1; i >= 0; --i)
                        {
                            ModelMaterialData data = materialItem.SingleDataCollection[i];
                        }
                        parent.Children.Remove(materialItem);
                    }
                }
                //3、父节点是根节点
                else if(parent.MaterialObject == null)
                {
                    if (parent.Children.Contains(materialItem))
                    {
                        for (int i = materialItem.Children.Count - 1; i >= 0; --i )
                        {
                            MaterialTreeData.PropertyMaterialItem child = materialItem.Children[i];
                            for (int j = child.SingleDataCollection.Count - 1; j >= 0; --j )
                            {
                                ModelMaterialData data = child.SingleDataCollection[j];
                            }
                        }
                        parent.Children.Remove(materialItem);
                    }
                }
                // The save runs only after a removal attempt. UpdateCategroyItemdata then rebuilds
                // the saved data from the tree, which no longer holds the node.
                SaveSystemMaterial();
            }
        }

        /// <summary>
        /// On a category node, adds a detail child and selects it. On any other node that is not a
        /// detail (the root), adds a new category named "材质". New nodes get GUID names so that
        /// GetTreeViewItem can find them by Name without collisions. The save at the end also runs
        /// when the DataContext is not a PropertyMaterialItem.
        /// </summary>
        private void CreateNewItem_Click(object sender, RoutedEventArgs e, TreeViewItem treeViewItem)
        {
            if (treeViewItem == null)
            {
                return;
            }
            else
            {
                MaterialTreeData.PropertyMaterialItem item = treeViewItem.DataContext as MaterialTreeData.PropertyMaterialItem;
                if (item != null)
                {
                    //1、item为分类
                    if (item.MaterialObject is SMaterialCategroyData)
                    {
                        SMaterialCategroyDeatilData childNode = new SMaterialCategroyDeatilData();
                        childNode.DetailName = Guid.NewGuid().ToString();
                        // The new detail node starts with its parent category's display name as
                        // its own.
                        childNode.DisplayDetailName = item.DisplayName;

                        MaterialTreeData.PropertyMaterialItem materialItem = new MaterialTreeData.PropertyMaterialItem(_sviewControl, childNode, item,this);
                        materialItem.IsSelected = true;

                        item.IsExpanded = true;
                        item.IsSelected = false;
                        item.Children.Add(materialItem);

                        // The parent's container is found by Name and its items are refreshed, so
                        // the added child appears. The tree is not searched for the new node
                        // itself.
                        TreeViewItem parentItem = GetTreeViewItem(MaterialTree, item.Name);
                        if(parentItem != null)
                        {
                            parentItem.Items.Refresh();
                        }
                        
                    }
                    //2、item为根
                    else if (!(item.MaterialObject is SMaterialCategroyDeatilData))
                    {
                        SMaterialCategroyData childNode = new SMaterialCategroyData();
                        childNode.Name = Guid.NewGuid().ToString();
                        childNode.DisplayName = "材质";

                        MaterialTreeData.PropertyMaterialItem propertyItem = new MaterialTreeData.PropertyMaterialItem(_sviewControl, childNode, item, this);
                        item.Children.Add(propertyItem);

                        treeViewItem.Items.Refresh();
                    }
                }
            }

            SaveSystemMaterial();
        }

        /// <summary>
        /// Recursive depth-first search over containers that have already been generated.
        /// ContainerFromIndex returns null for items that are not realized, such as children of
        /// collapsed nodes, so those subtrees are skipped. Returns null when no match is found.
        /// </summary>
        private TreeViewItem GetTreeViewItem(ItemsControl node, string name)
        {
            TreeViewItem resultItem = null;
            if (node == null)
                return resultItem;
            bool found = false;
            for (int index = 0; index < node.Items.Count; index++)
            {
                TreeViewItem item = (TreeViewItem)node.ItemContainerGenerator.ContainerFromIndex(index);
                if (item != null)
                {
                    if ((item.DataContext as MaterialTreeData.PropertyMaterialItem).Name == name)
                    {
                        resultItem = item;
                        found = true;
                        break;
                    }
                    else if (!found)
                    {
                        resultItem = GetTreeViewItem(item, name);
                        if (resultItem != null)
                        {
                            break;
                        }
                    }

                }
            }

            return resultItem;
        }

        /// <summary>
        /// The type parameter is named TreeViewItem and hides the WPF class inside this method; it
        /// is limited to FrameworkElement. The search starts at the parent of obj, so obj itself
        /// never matches. It uses an is-check, so subclasses match, unlike VisualUpwardSearch.
        /// </summary>
        private TreeViewItem GetParentObjectEx<TreeViewItem>(DependencyObject obj) where TreeViewItem : FrameworkElement
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
           
            while (parent != null)
            {
                if (parent is TreeViewItem)
                    return (TreeViewItem)parent;

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        private void Renametextbox_GotFocus(object sender, RoutedEventArgs e)
        {
           TreeViewItem item = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
        }

        /// <summary>
        /// Ends an inline rename. It finds the enclosing tree item, copies the TextBox text into
        /// the TextBlock, swaps them back and saves the tree. If the TextBox or TextBlock cannot be
        /// found, it returns early and nothing is saved. Empty text is accepted as it is.
        /// </summary>
        private void Renametextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = GetParentObjectEx<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item == null)
            {
                return;
            }
            else 
            {
                string text = null;
                TextBox box = FindVisualChild<TextBox>(item);
                if (box != null)
                {
                    text = box.Text;
                }
                else
                {
                    return;
                }
                TextBlock block = FindVisualChild<TextBlock>(item);
                if (block == null)
                {
                    return;
                }
                if (box != null)
                {
                    box.Visibility = Visibility.Hidden;

                }
                if (block != null)
                {
                    block.Visibility = Visibility.Visible;
                    block.Text = text;
                }          
            }

            SaveSystemMaterial();
        }

        /// <summary>
        /// Opens the shared MaterialEditor in mode 0 with no material passed in. Both branches call
        /// SetMode, then SetMaterialLibraryControl, then InitControl; the reuse branch calls
        /// InitData first. The slot is shared with EditorButton_Click, so the reuse branch assumes
        /// it holds a MaterialEditor.
        /// </summary>
        private void buttonCreateMaterial_Click(object sender, RoutedEventArgs e)
        {
            if (this._sviewControl.MaterialWindow == null)
            {
                MaterialEditor window = new MaterialEditor(this._sviewControl);
                _sviewControl.MaterialWindow = window;
                MaterialEditor editor = this._sviewControl.MaterialWindow as MaterialEditor;
                editor.Owner = Application.Current.MainWindow;
                window = editor;
                editor.Show();
                window.SetMode(0);
                window.SetMaterialLibraryControl(this);
                window.InitControl();
            }
            else
            {
                MaterialEditor editor = this._sviewControl.MaterialWindow as MaterialEditor;
                editor.Visibility = Visibility.Visible;
                editor.InitData();
                editor.SetMode(0);
                editor.SetMaterialLibraryControl(this);
                editor.InitControl();
            }
        }

        /// <summary>
        /// Gives the selected model material to every model the view control's Selector returns,
        /// then redraws the view. Nothing happens without a selection or a view control.
        /// </summary>
        private void menuAssignToSelection_Click(object sender, RoutedEventArgs e)
        {
            ModelMaterialData selectedItem = modelMaterialListView?.SelectedItem as ModelMaterialData;
            if (selectedItem == null || this._sviewControl == null)
            {
                return;
            }

            var selectedModels = this._sviewControl.Selector.GetModels();
            foreach (SModel model in selectedModels)
            {
                model.SetMaterial(selectedItem.smaterial);
            }

            this._sviewControl.Refresh();
        }

        /// <summary>
        /// Assign and Edit act on a single SelectedItem, so they are hidden when more than one row
        /// is selected. Delete and Copy stay visible.
        /// </summary>
        private void modelMaterialListView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (modelMaterialListView.SelectedItems.Count > 1)
            {
                menuAssignToSelection.Visibility = System.Windows.Visibility.Collapsed;
                menuEditModelMaterial.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                menuAssignToSelection.Visibility = System.Windows.Visibility.Visible;
                menuEditModelMaterial.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Same open-or-reuse pattern as buttonCreateMaterial_Click, but it uses mode 1 and passes
        /// the selected material to InitControl.
        /// </summary>
        private void menuEditModelMaterial_Click(object sender, RoutedEventArgs e)
        {
            ModelMaterialData selectedItem = modelMaterialListView?.SelectedItem as ModelMaterialData;
            if (selectedItem == null || this._sviewControl == null)
            {
                return;
            }

            if (this._sviewControl.MaterialWindow == null)
            {
                MaterialEditor window = new MaterialEditor(this._sviewControl);
                _sviewControl.MaterialWindow = window;
                MaterialEditor editor = this._sviewControl.MaterialWindow as MaterialEditor;
                editor.Owner = Application.Current.MainWindow;
                window = editor;
                editor.Show();
                window.SetMode(1);
                window.SetMaterialLibraryControl(this);
                window.InitControl(selectedItem.smaterial);
            }
            else
            {
                MaterialEditor editor = this._sviewControl.MaterialWindow as MaterialEditor;
                editor.Visibility = Visibility.Visible;
                editor.InitData();
                editor.SetMode(1);
                editor.SetMaterialLibraryControl(this);
                editor.InitControl(selectedItem.smaterial);
            }
        }

        /// <summary>
        /// Each selected material is removed from the resource manager by name. The bound
        /// collection is not touched during the loop, so SelectedItems stays stable while it runs.
        /// The lists are rebuilt once at the end.
        /// </summary>
        private void menuDeleteModelMaterial_Click(object sender, RoutedEventArgs e)
        {
            IList selectedItems = modelMaterialListView?.SelectedItems;
            if (selectedItems == null)
            {
                return;
            }

            for (int i = 0; i < selectedItems.Count; ++i)
            {
                ModelMaterialData selectedItem = selectedItems[i] as ModelMaterialData;
                if ((selectedItem != null) && (this._sviewControl != null))
                {
                    DeleteMaterial(selectedItem.smaterial);
                }
            }

            RefreshControl();
        }

        private void DeleteMaterial(SMaterial smaterial)
        {
            this._sviewControl.ResourceManager.RemoveMaterial(smaterial.GetName());
        }

        /// <summary>
        /// Has the host re-read its collections and then rebuilds this panel from them. The model
        /// list, the tree and the selection are all reset.
        /// </summary>
        private void RefreshControl()
        {
            TempSViewControlWindow sviewControl = this._sviewControl.MateriaLibrarylControl as TempSViewControlWindow;
            sviewControl.InitControl();
            InitControl(sviewControl.dataCollection, sviewControl.dataTemplateMaterialCollection);
        }

        private void menuCopyModelMaterial_Click(object sender, RoutedEventArgs e)
        {
            ModelMaterialData selectedItem = modelMaterialListView?.SelectedItem as ModelMaterialData;
            if (selectedItem == null || this._sviewControl == null)
            {
                return;
            }
            DuplicateMaterial(selectedItem.smaterial); 
        }

        /// <summary>
        /// 注册ID
        /// </summary>
        /// <returns></returns>
        private string RegisterMaterialID()
        {
            // A new GUID string on every call. It is used as a suffix that gives duplicated
            // materials unique resource names.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 复制材质
        /// </summary>
        /// <param name="smaterial"></param>
        private void DuplicateMaterial(SMaterial smaterial)
        {
            // A null material is ignored and no refresh happens.
            if (smaterial == null)
            {
                return;
            }

            // Each known type gets a type-specific name prefix and a clone of the source. "(1)" is
            // added to the copy's display name: copying "Steel" gives "Steel(1)", and copying that
            // copy gives "Steel(1)(1)". Unknown types create nothing but still trigger the
            // refresh.
            int materialType = smaterial.GetMaterialType();
            switch (materialType)
            {
                case SMaterial.MaterialType_Phong://Phong材质
                    SPhongMaterial phong = smaterial as SPhongMaterial;
                    SPhongMaterial newMaterial = _sviewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + RegisterMaterialID(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                    newMaterial.clone(phong);
                    newMaterial.SetDisplayName(phong.GetDisplayName() + "(1)");
                    break;
                case SMaterial.MaterialType_Pbr://Pbr材质
                    SPhysicsMaterial physicsMaterial = smaterial as SPhysicsMaterial;
                    SPhysicsMaterial newPhysicsMaterial = _sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + RegisterMaterialID(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                    newPhysicsMaterial.clone(physicsMaterial);
                    newPhysicsMaterial.SetDisplayName(physicsMaterial.GetDisplayName() + "(1)");
                    break;
                case SMaterial.MaterialType_MatCap://matcap材质
                    SMatCapMaterial matCap = smaterial as SMatCapMaterial;
                    SMatCapMaterial newMatcap = _sviewControl.ResourceManager.GetOrCreateMaterial("material_matCap_" + RegisterMaterialID(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                    newMatcap.clone(matCap);
                    newMatcap.SetDisplayName(matCap.GetDisplayName() + "(1)");
                    break;
                default:
                    break;
            }

            RefreshControl();
        }

        /// <summary>
        /// Needs both a selected tree node and a selected model material; otherwise nothing
        /// happens.
        /// </summary>
        private void menuAddToSystemMaterial_Click(object sender, RoutedEventArgs e)
        {
            MaterialTreeData.PropertyMaterialItem selectedTreeItem = MaterialTree.SelectedItem as MaterialTreeData.PropertyMaterialItem;
            ModelMaterialData data = modelMaterialListView?.SelectedItem as ModelMaterialData;
            if (selectedTreeItem == null || data == null)
            {
                return;
            }
            AddToSystemMaterial(selectedTreeItem,data);
        }

        /// <summary>
        /// Only category and detail nodes accept materials. The material is added to the node's
        /// list and its name to the node's name list, and it is registered as a template. The
        /// node's list is then shown and everything is saved. There is no duplicate check, so
        /// adding the same material twice adds it twice.
        /// </summary>
        private void AddToSystemMaterial(MaterialTreeData.PropertyMaterialItem selectedTreeItem, ModelMaterialData data)
        {
            if (!(selectedTreeItem.MaterialObject is SMaterialCategroyDeatilData) && !(selectedTreeItem.MaterialObject is SMaterialCategroyData))
            {
                return;
            }
            selectedTreeItem.SingleDataCollection.Add(data);
            if (selectedTreeItem.MaterialObject is SMaterialCategroyDeatilData)
            {
                (selectedTreeItem.MaterialObject as SMaterialCategroyDeatilData).DetailCategroyList.Add(data.MaterialName);
            }
            if (selectedTreeItem.MaterialObject is SMaterialCategroyData)
            {
                (selectedTreeItem.MaterialObject as SMaterialCategroyData).CategroyList.Add(data.MaterialName);
            }
            this._sviewControl.ResourceManager.TemplateMaterialManager.AddMaterialTemplate(data.smaterial);
            SetItemSourceRefresh(selectedTreeItem.SingleDataCollection);
            SaveSystemMaterial();
        }

        /// <summary>
        /// UpdateCategroyItemdata runs before Write so that edits held in the tree reach the
        /// category data first. The tree's ItemsSource must be an ObservableCollection of
        /// PropertyMaterialItem, because a null result would make the loop throw.
        /// </summary>
        private void SaveSystemMaterial()
        {
            var list = this.MaterialTree.ItemsSource as ObservableCollection<MaterialTreeData.PropertyMaterialItem>;
            UpdateCategroyItemdata(list);
            _sviewControl.ResourceManager.MaterialCategroyManager.Path = categroyPath;
            _sviewControl.ResourceManager.MaterialCategroyManager.Write();
            _sviewControl.ResourceManager.TemplateMaterialManager.Write(strTemplateMaterialFile);
        }

        /// <summary>
        /// Category and root items are updated and then their children are handled recursively.
        /// Detail items are leaves and are updated without recursion.
        /// </summary>
        private void UpdateCategroyItemdata(ObservableCollection<MaterialTreeData.PropertyMaterialItem> list)
        {
            foreach (var item in list)
            {
                if (item.MaterialObject is SMaterialCategroyData)
                {
                    item.UpdateCategroData();
                    var childList = item.Children;
                    UpdateCategroyItemdata(childList);
                }
                else if (item.MaterialObject is SMaterialCategroyDeatilData)
                {
                    item.UpdateChildCategroyDeatilData();
                }
                else
                {
                    item.UpdateRootData();
                    var childList = item.Children;
                    UpdateCategroyItemdata(childList);
                }
            }
        }

        private void menuAddToModelMaterial_Click(object sender, RoutedEventArgs e)
        {
            ModelMaterialData data = systemMaterialListView?.SelectedItem as ModelMaterialData;
            if(data == null)
            {
                return;
            }
            AddToModelMaterial(data);
        }

        /// <summary>
        /// Turns a saved template into a live material. DataType 1 is Phong and 2 is PBR; any other
        /// value changes nothing but still refreshes. The template's Name becomes the resource
        /// name, so adding the same template again targets the same name instead of making a new
        /// material.
        /// </summary>
        private void AddToModelMaterial(ModelMaterialData data)
        {
            var cloneData  =  data.materialData;
            if (cloneData == null)
            {
                return;
            }
            int dataType = cloneData.DataType;
            switch (dataType)
            {
                case 1: //Phong
                    SPhongMaterialData phongCloneData = cloneData as SPhongMaterialData;
                    SPhongMaterial phongMateral = _sviewControl.ResourceManager.GetOrCreateMaterial(phongCloneData.Name, SMaterial.MaterialType_Phong) as SPhongMaterial;
                    ClonePhongData(phongMateral, phongCloneData);
                    break;
                case 2: //pbr
                    SPhysicsMaterialData physicalCloneData = cloneData as SPhysicsMaterialData;
                    SPhysicsMaterial cloneMaterial = _sviewControl.ResourceManager.GetOrCreateMaterial(physicalCloneData.Name, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                    ClonePhysicalData(cloneMaterial, physicalCloneData);
                    break;
                case 3:
                    break;
            }           
            RefreshControl();
        }

        private void menuDeleteSystemMaterial_Click(object sender, RoutedEventArgs e)
        {
            MaterialTreeData.PropertyMaterialItem selectedTreeItem = MaterialTree.SelectedItem as MaterialTreeData.PropertyMaterialItem;
            ModelMaterialData data = systemMaterialListView?.SelectedItem as ModelMaterialData;
            if (data == null || selectedTreeItem == null)
            {
                return;
            }
            DeleteSystemMaterial(selectedTreeItem,data);
        }

        /// <summary>
        /// Reverse of AddToSystemMaterial. Remove takes out only the first matching entry. Unlike
        /// adding, the node type is not checked first; the type-checked blocks simply skip nodes of
        /// other types.
        /// </summary>
        private void DeleteSystemMaterial(MaterialTreeData.PropertyMaterialItem selectedTreeItem, ModelMaterialData data)
        {
            selectedTreeItem.SingleDataCollection.Remove(data);
            if (selectedTreeItem.MaterialObject is SMaterialCategroyDeatilData)
            {
                (selectedTreeItem.MaterialObject as SMaterialCategroyDeatilData).DetailCategroyList.Remove(data.MaterialName);
            }
            if (selectedTreeItem.MaterialObject is SMaterialCategroyData)
            {
                (selectedTreeItem.MaterialObject as SMaterialCategroyData).CategroyList.Remove(data.MaterialName);
            }
            this._sviewControl.ResourceManager.TemplateMaterialManager.RemoveMaterialTemplate(data.smaterial.GetName());
            SetItemSourceRefresh(selectedTreeItem.SingleDataCollection);
            SaveSystemMaterial();
        }

        /// <summary>
        /// Flips the field directly rather than through the property. The click has already changed
        /// the button's own IsChecked, so the field and the button stay in step only if they
        /// started in step.
        /// </summary>
        private void togglrButtonPickModelMaterial_Click(object sender, RoutedEventArgs e)
        {
            _bNeedPickModelMaterial = !_bNeedPickModelMaterial;
        }
        /// <summary>
        /// Selects the model-list row whose material name matches the picked material and scrolls
        /// it into view. It stops at the first match and does nothing if there is no match. It
        /// needs modelMaterialListView to be bound by InitControl first.
        /// </summary>
        public void SetPickedModelMaterial(SMaterial pickedModelMaterial)
        {
            if (pickedModelMaterial == null)
            {
                return;
            }
            var modelItemSource = modelMaterialListView.ItemsSource as ObservableCollection<ModelMaterialData>;
            for (int i = 0, iItemCount = modelItemSource.Count; i < iItemCount; i++)
            {
                var modelData = modelItemSource[i];
                if (modelData.smaterial.GetName() == pickedModelMaterial.GetName())
                {
                    modelMaterialListView.SelectedItem = modelData;
                    modelMaterialListView.ScrollIntoView(modelMaterialListView.SelectedItem);
                    return;
                }
            }
        }
    }
}
