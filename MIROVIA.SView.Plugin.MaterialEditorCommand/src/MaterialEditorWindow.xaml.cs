/*
 * Edits materials in a preview view. It lists the main view's Phong, Pbr and MatCap materials as
 * model materials, and loads template materials and a category tree from files under the
 * application's data\materialTemplate folder. Clicking a list item shows its current data in the
 * property grid and sets the type combo box. Clicking another item while edits are pending asks
 * whether to commit them (CloneCurrentMaterialData) or revert them (CloneLastMaterialData). Model
 * materials to be removed are only collected as names in deleteNameList. They are removed from the
 * main view's ResourceManager on OK, after the edited data has been pushed to the main model and
 * the template and category files have been written. Setup starts when viewControl raises Loaded,
 * and both OK and Close hide the window rather than close it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewUserControl;
using M3DCLI;
using SyriNex;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    ///     MaterialEditorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MaterialEditorWindow : Window
    {
        /// <summary>
        /// Signature of MaterialChangedDelegate, which UpdateLibraryData raises with no arguments
        /// once OK has pushed and written all changes.
        /// </summary>
        public delegate void MaterialChangedHandler();

        /// <summary>
        /// Template materials wrapped as SystemMaterial. Each LoadTemplateData call replaces this
        /// with a new instance, so a caller that kept the reference returned by
        /// GetTemplateMaterialCollection still holds the earlier collection.
        /// </summary>
        private ObservableCollection<MaterialModelData> dataSysCollection = new ObservableCollection<MaterialModelData>();
        /// <summary>
        /// Main view given by the owner. Edits are finally pushed to its ResourceManager, and its
        /// lights and shadow-map setting are read from it; the preview work uses viewControl
        /// instead.
        /// </summary>
        private SViewControl sviewControl;
        /// <summary>
        /// Model materials taken from the main view; rebuilt by BindDataToUI and shown grouped in
        /// listBox.
        /// </summary>
        private ObservableCollection<MaterialModelData> dataCollection;

        /// <summary>
        /// Subset of template materials currently shown in sysListBox, set by SetItemSourceRefresh.
        /// Additions and removals of templates are made to both this and dataSysCollection by hand,
        /// so the two stay in step.
        /// </summary>
        private ObservableCollection<MaterialModelData> currentSysCollection = new ObservableCollection<MaterialModelData>();

        /// <summary>
        /// Item whose edits may be pending. The click handlers compare the newly selected item with
        /// it to decide whether to prompt; null means the next click adopts the selection without
        /// any prompt.
        /// </summary>
        private MaterialModelData lastMaterialData = null;
        /// <summary>
        /// Main view's ShadowMapEnable as read when viewControl loads; SetMainSViewControlShadowMap
        /// writes it back on OK.
        /// </summary>
        private bool mainShadowMapEnable = false;
        /// <summary>
        /// Material names to remove from the main view's ResourceManager on OK. Names are added on
        /// type changes and deletions, and may repeat. Close clears the list without removing
        /// anything.
        /// </summary>
        private List<string> deleteNameList = new List<string>();

        /// <summary>
        /// Primary template file. The Path of MaterialTemplate is always set back to this after
        /// loading, so Write goes here even after a reset.
        /// </summary>
        private string strTemplateMaterialFile = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialTemplate.material";
        /// <summary>
        /// Backup template file, read only when LoadTemplateData runs with isReset true.
        /// </summary>
        private string backTemplatePath = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialTemplateBack.material";
        /// <summary>
        /// Backup category file, read only on reset, as with the template backup.
        /// </summary>
        private string backCategroyPath = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialCategroyBack.material";
        /// <summary>
        /// Primary category file; MaterialCategroyManager.Path is restored to it before every load
        /// returns and again before Write.
        /// </summary>
        private string categroyPath = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialCategroy.material";

        public event MaterialChangedHandler MaterialChangedDelegate;

        /// <summary>
        /// Only stores the main view and sets up the XAML. The lists are filled later, when
        /// viewControl raises Loaded and InitData runs.
        /// </summary>
        public MaterialEditorWindow(SViewControl viewControl)
        {
            this.sviewControl = viewControl;
            InitializeComponent();

            // Removes the property grid's advanced options menu so only the property editors
            // remain.
            propertyGrid.AdvancedOptionsMenu = null;
        }

        /// <summary>
        /// Rebuilds the model list from every material in the main view and the template list and
        /// tree from the primary files. Any earlier bindings are dropped because both collections
        /// are new instances.
        /// </summary>
        public void BindDataToUI()
        {
            Dictionary<string, SMaterial> materialDic = new Dictionary<string, SMaterial>();
            dataCollection = new ObservableCollection<MaterialModelData>();
            this.dataSysCollection = new ObservableCollection<MaterialModelData>();
            foreach (var mat in sviewControl.ResourceManager.GetAllMaterial().Values)

            {
                // Materials whose internal name contains materialTemplate_ never enter the model
                // list.
                if (!mat.GetName().Contains("materialTemplate_"))
                {
                    // An empty display name is replaced by the internal name so each list entry
                    // has a label. This changes the material object itself, not just the list.
                    if (mat.GetDisplayName().Equals(""))
                    {
                        mat.SetDisplayName(mat.GetName());
                    }
                    // Only Phong, Pbr and MatCap types are editable here; any other material type
                    // is skipped.
                    if (mat.GetMaterialType().Equals(SMaterial.MaterialType_Phong) || mat.GetMaterialType().Equals(SMaterial.MaterialType_Pbr) || mat.GetMaterialType().Equals(SMaterial.MaterialType_MatCap))
                    {
                        dataCollection.Add(ConvertDataToMaterialModel(mat, MaterialModelData.MaterialKind.ModelMaterial));
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            // Passes false, so the primary template and category files are read; this again
            // replaces the dataSysCollection created just above.
            LoadTemplateData(false);

            // listBox is bound to the default view rather than the collection, so grouping by
            // MaterailKindShow applies and later Add calls on dataCollection show up in the list.
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(dataCollection);
            collectionView.GroupDescriptions.Add(new PropertyGroupDescription("MaterailKindShow"));
            listBox.ItemsSource = collectionView;
            // With no model selection, IsModelMaterial is false, so Add and Delete act on the
            // template list until a model material is picked.
            listBox.SelectedItem = null;
        }
        /// <summary>
        /// Fills dataSysCollection from the template file and rebuilds the category tree. With
        /// isReset true, the backup files are read instead of the primary ones. Each manager's Path
        /// is pointed at the source only while loading and then restored to the primary file, so a
        /// later Write overwrites the primary file with the reset data. Nothing is written here.
        /// </summary>
        private void LoadTemplateData(Boolean isReset)
        {
            this.dataSysCollection = new ObservableCollection<MaterialModelData>();
            string categoryPath = this.categroyPath;
            string templatePath = this.strTemplateMaterialFile;
            if (isReset)
            {
                categoryPath = this.backCategroyPath;
                templatePath = this.backTemplatePath;
            }

            // The template manager loads from whatever Path holds, so Path must be set before
            // Load.
            this.viewControl.ResourceManager.MaterialTemplate.Path = templatePath;
            this.viewControl.ResourceManager.MaterialTemplate.Load();

            // Each loaded template is wrapped as SystemMaterial so UpdateModelMaterialShow
            // disables the type combo box for it.
            foreach (var mat in this.viewControl.ResourceManager.MaterialTemplate.TemplateMaterials.Values)
            {
                this.dataSysCollection.Add(ConvertDataToMaterialModel(mat, MaterialModelData.MaterialKind.SystemMaterial));
            }

            // Restored before the category load, so that MaterialTemplate.Write in
            // UpdateMaterialToMainModel targets the primary file.
            this.viewControl.ResourceManager.MaterialTemplate.Path = this.strTemplateMaterialFile;
            this.viewControl.ResourceManager.MaterialCategroyManager.Path = categoryPath;
            this.viewControl.ResourceManager.MaterialCategroyManager.Load();
            // Read while Path still points at the chosen source; Path is reset right after, and
            // this dictionary is what the tree is built from.
            Dictionary<string, SMaterialCategroyData> materialCategoryTmplates = this.viewControl.ResourceManager.MaterialCategroyManager.TemplateMaterials;
            this.viewControl.ResourceManager.MaterialCategroyManager.Path = this.categroyPath;
            // The tree data receives this window as well as the preview view and the categories.
            MaterialTreeData treeData = new MaterialTreeData(this.viewControl, materialCategoryTmplates, this);
            // The tree is bound to FirstGeneration; UpdateMaterialToMainModel later reads
            // ItemsSource back as an ObservableCollection of PropertyMaterialItem.
            this.MaterialTree.ItemsSource = treeData.FirstGeneration;
        }

        /// <summary>
        /// 获取模版材质
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<MaterialModelData> GetTemplateMaterialCollection()
        {
            // Returns whichever collection the latest LoadTemplateData created.
            return dataSysCollection;
        }

        /// <summary>
        /// Shows the given templates in sysListBox and selects the first one without the
        /// pending-edit prompt, because SetSelectItem sets lastMaterialData directly. With an empty
        /// collection nothing is selected, and the property grid keeps what it showed before.
        /// </summary>
        public void SetItemSourceRefresh(ObservableCollection<MaterialModelData> collect)
        {
            this.currentSysCollection = collect;
            this.sysListBox.ItemsSource = collect;
            if (collect.Count > 0)
            {
                this.SetSelectItem(collect.First());
            }
            // Clearing the model selection makes IsModelMaterial false, so Add and Delete now act
            // on the template list.
            this.listBox.SelectedItem = null;
        }

        /// <summary>
        /// Shows the item, makes it the item with pending edits, and selects it in the template
        /// list, skipping the change check the click handlers make.
        /// </summary>
        private void SetSelectItem(MaterialModelData data)
        {
            UpdateModelMaterialShow(data);
            lastMaterialData = data;
            this.sysListBox.SelectedItem = data;
        }

        /// <summary>
        /// Wraps a material for the preview view and marks its kind; the same material is also set
        /// as the main material.
        /// </summary>
        private MaterialModelData ConvertDataToMaterialModel(SMaterial material, MaterialModelData.MaterialKind kind)
        {
            MaterialModelData data = new MaterialModelData(material, this.viewControl);
            data.SetMainMaterial(material);
            data.Kind = kind;
            return data;
        }

        /// <summary>
        /// Pushes every edit at OK time, in this order. First it commits a pending type change of
        /// the selected model material. Then each model material is pushed to the main view, and
        /// each template to the template store. After that the category tree data is updated, and
        /// finally the category and template files are written. The type change must come first,
        /// because it adds the old name to deleteNameList, which OK processes right after this
        /// method.
        /// </summary>
        private void UpdateMaterialToMainModel()
        {
            MaterialModelData modelData = this.listBox?.SelectedItem as MaterialModelData;
            if (modelData != null)
            {
                this.ChangeMaterailTypeState(modelData);
            }

            // Uses sviewControl, so model edits reach the main view, while templates below are
            // updated through the preview view.
            foreach (MaterialModelData data in this.dataCollection)
            {
                data.UpdateMaterialToMain(sviewControl);
            }

            foreach (MaterialModelData data in this.dataSysCollection)
            {
                data.UpdateTempletMaterial(this.viewControl);
            }

            { 
                // ItemsSource must be an ObservableCollection of PropertyMaterialItem, because
                // UpdateCategroyItemdata iterates the list it gets without a null check.
                ObservableCollection<MaterialTreeData.PropertyMaterialItem>  Propertycollect = this.MaterialTree.ItemsSource as ObservableCollection<MaterialTreeData.PropertyMaterialItem>;
                UpdateCategroyItemdata(Propertycollect);
            }
            // Path is set to the primary category file again right before Write, so the file read
            // on reset is never overwritten.
            this.viewControl.ResourceManager.MaterialCategroyManager.Path = this.categroyPath;
            this.viewControl.ResourceManager.MaterialCategroyManager.Write();
            this.viewControl.ResourceManager.MaterialTemplate.Write();
        }

        /// <summary>
        /// Reloads the lists and tree from the backup files. Nothing is saved until OK writes the
        /// primary files.
        /// </summary>
        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            this.LoadTemplateData(true);
        }

        /// <summary>
        /// Walks the tree depth first and updates each node's data. Category nodes and nodes that
        /// are neither category nor detail update themselves and then recurse into their children.
        /// Detail nodes are leaves. For a root, then category, then detail chain, the calls are
        /// UpdateRootData, then UpdateCategroData, then UpdateChildCategroyDeatilData.
        /// </summary>
        private void UpdateCategroyItemdata(ObservableCollection<MaterialTreeData.PropertyMaterialItem> list)
        {

            foreach (MaterialTreeData.PropertyMaterialItem item in list)
            {
                if (item.MaterialObject is SMaterialCategroyData)
                {
                    item.UpdateCategroData();
                    ObservableCollection<MaterialTreeData.PropertyMaterialItem> childList = item.Children;
                    UpdateCategroyItemdata(childList);
                }
                else if (item.MaterialObject is SMaterialCategroyDeatilData )
                {
                    item.UpdateChildCategroyDeatilData();
                }
                else
                {
                    item.UpdateRootData();
                    ObservableCollection<MaterialTreeData.PropertyMaterialItem> childList = item.Children;
                    UpdateCategroyItemdata(childList);
                }

            }

        }
        /// <summary>
        /// The dialog is modal, and CreateNewMaterial is subscribed only while it is open. A choice
        /// made in it creates the material, and the handler is removed once ShowDialog returns.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            ChooseMaterialTypeWindow chooseWin = new ChooseMaterialTypeWindow();
            chooseWin.Owner = this;
            chooseWin.MaterialTypeDelegate += this.CreateNewMaterial;
            chooseWin.ShowDialog();
            chooseWin.MaterialTypeDelegate -= this.CreateNewMaterial;
        }

        /// <summary>
        /// Commits the edits of the selected item as its new baseline. A model selection takes
        /// priority and also commits a pending type change. A template is committed without a type
        /// change, since the combo box is disabled for templates.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            MaterialModelData modelData = this.listBox?.SelectedItem as MaterialModelData;
            if (modelData != null)
            {
                ChangeMaterailTypeState(modelData);
                modelData.CloneCurrentMaterialData();
                // Items.Refresh redraws entries whose display values changed without a collection
                // change.
                this.listBox.Items.Refresh();
                return;
            }

            MaterialModelData sysmodelData = sysListBox?.SelectedItem as MaterialModelData;
            if (sysmodelData != null)
            {
                sysmodelData.CloneCurrentMaterialData();
                this.sysListBox.Items.Refresh();
            }
        }

        /// <summary>
        /// The target list is decided only by whether listBox has a selection. When nothing is
        /// selected at all, the template path runs.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsModelMaterial())
            {
                DeleteMoudleMaterialData();
            }
            else
            {
                DeleteTemplateMaterialData();
            }

        }

        /// <summary>
        /// On right-click, selects the template under the cursor and builds its Delete menu. The
        /// menu is cleared first, so a click outside any item gives no menu. Only items whose
        /// MaterailKindShow equals the TempletMaterial resource string get selected and a menu. The
        /// selection bypasses the pending-edit prompt.
        /// </summary>
        private void sysListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked visual element to its ListBoxItem container; null means
            // the click was not on an item.
            ListBoxItem listBoxItem = VisualUpwardSearch<ListBoxItem>(e.OriginalSource as DependencyObject) as ListBoxItem;
            sysListBox.ContextMenu = null;

            if (listBoxItem == null)
            {
                return;
            }

            MaterialModelData data = listBoxItem.DataContext as MaterialModelData;
            if (data.MaterailKindShow.Equals(ControlResource.FindString("TempletMaterial")))
            {
                this.UpdateModelMaterialShow(data);
                this.lastMaterialData = data;
                sysListBox.SelectedItem = data;
                this.listBox.SelectedItem = null;

                //Menu
                ContextMenu menu = new ContextMenu();
                MenuItem menuItem = new MenuItem();
                menuItem.Header = "删除";
                menuItem.Click += new RoutedEventHandler(sysDeleteMenuItem_Click);
                menu.Items.Add(menuItem);

                sysListBox.ContextMenu = menu;
            }
        }

        /// <summary>
        /// Right-click counterpart for the model list: selects the item under the cursor without a
        /// prompt and offers Save as template and Delete. This happens only for items whose
        /// MaterailKindShow equals the ModleMaterial resource string.
        /// </summary>
        private void listBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem listBoxItem = VisualUpwardSearch<ListBoxItem>(e.OriginalSource as DependencyObject) as ListBoxItem;
            this.listBox.ContextMenu = null;
            if (listBoxItem == null)
            {
                return;
            }

            MaterialModelData data = listBoxItem.DataContext as MaterialModelData;
            if (data.MaterailKindShow.Equals(ControlResource.FindString("ModleMaterial")))
            {
                this.UpdateModelMaterialShow(data);
                this.lastMaterialData = data;
                this.listBox.SelectedItem = data;
                this.sysListBox.SelectedItem = null;

                //Menu
                ContextMenu menu = new ContextMenu();
                MenuItem menuItemsaveas = new MenuItem();
                menuItemsaveas.Header = "存为模板";
                menuItemsaveas.Click += new RoutedEventHandler(SaveasMenuItem_Click);
                menu.Items.Add(menuItemsaveas);

                MenuItem menuItem = new MenuItem();
                menuItem.Header = "删除";
                menuItem.Click += new RoutedEventHandler(DeleteMenuItem_Click);
                menu.Items.Add(menuItem);

                this.listBox.ContextMenu = menu;
            }
        }

        #region 删除（材质列表）

        private void DeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DeleteMoudleMaterialData();
        }

        /// <summary>
        /// At least one model material must remain, so when only one is left this returns without
        /// prompting. The index is taken before Remove, so DeleteRefreshnUI selects the item that
        /// moves into the freed slot. For example, deleting index 2 of 5 selects the former index
        /// 3.
        /// </summary>
        private void DeleteMoudleMaterialData()
        {
            if (this.dataCollection.Count > 1)
            {
                // Anything other than Cancel counts as confirmation.
                if (SViewMessageBox.Show("是否要删除这个材质?", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, true) != System.Windows.Forms.DialogResult.Cancel)
                {
                    MaterialModelData modelData = this.listBox?.SelectedItem as MaterialModelData;
                    if (modelData != null)
                    {
                        int index = this.dataCollection.IndexOf(modelData);
                        if (this.dataCollection.Remove(modelData))
                        {
                            this.DeleteRefreshnUI(modelData, index);
                        }

                    }

                }
            }
        }
        #endregion

        #region 删除（内建材质列表）
        private void sysDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DeleteTemplateMaterialData();
        }

        /// <summary>
        /// Unlike model materials, templates have no minimum count. The template is removed from
        /// dataSysCollection and from the template store, then from the shown subset. The index
        /// refers to dataSysCollection but is applied to sysListBox, which shows
        /// currentSysCollection.
        /// </summary>
        private void DeleteTemplateMaterialData()
        {
            if (SViewMessageBox.Show("是否要删除这个材质?", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, true) != System.Windows.Forms.DialogResult.Cancel)
            {
                MaterialModelData modelData = this.sysListBox?.SelectedItem as MaterialModelData;
                if (modelData != null)
                {
                    int index = this.dataSysCollection.IndexOf(modelData);
                    if (this.dataSysCollection.Remove(modelData))
                    {
                        modelData.RemoveSystemMateail(this.viewControl);
                        this.DeleteRefreshnUI(modelData, index);
                    }
                    if (this.currentSysCollection.Contains(modelData))
                    {
                        this.currentSysCollection.Remove(modelData);
                    }
                }
            }
        }

        #endregion

        // 从类型开始改变一直到Apply都有效
        private void ChangeMaterailTypeState(MaterialModelData data)
        {
            // The combo box index is cast to MaterialTypes, and SetComboboxIndex casts back, so
            // the combo box items must be in enum order. The old material name is queued for
            // deletion before the type is switched.
            if (data.IsMaterialTypeChanged(comboBox.SelectedIndex))
            {
                this.AddDeleteNameList(data);
                data.MaterialType = (MaterialModelData.MaterialTypes)comboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Maps the type string from ChooseMaterialTypeWindow; only Phong, Physical and MatCap
        /// match, and any other string creates nothing.
        /// </summary>
        private void CreateNewMaterial(String type)
        {
            if (type == "Phong")
            {
                this.CreatePhongMaterial();
                return;
            }
            else if (type == "Physical")
            {
                this.CreatePhysicalMaterial();
                return;
            }
            else if (type == "MatCap")
            {
                this.CreateMatCapMaterial();
                return;
            }
        }

        /// <summary>
        /// True only when listBox holds a MaterialModelData selection. UpdateModelMaterialShow
        /// clears the other list's selection, so at most one list has a selection at a time.
        /// </summary>
        private bool IsModelMaterial()
        {
            if (this.listBox?.SelectedItem as MaterialModelData == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the material in the preview view's ResourceManager under a GUID-based name, such
        /// as material_phong_ followed by a new GUID, so it cannot collide with an existing name.
        /// </summary>
        private void CreatePhongMaterial()
        {
            SPhongMaterial phongMaterial = viewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + this.RegisterMaterialID(), SMaterial.MaterialType_Phong) as SPhongMaterial;
            phongMaterial.SetDisplayName("Phong");
            MaterialModelData data = new MaterialModelData(phongMaterial, this.viewControl);
            this.AddMaterialData(data);
        }

        private void CreatePhysicalMaterial()
        {
            SPhysicsMaterial physicsMaterial = viewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + this.RegisterMaterialID(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
            physicsMaterial.SetDisplayName("Pbr");
            MaterialModelData data = new MaterialModelData(physicsMaterial, this.viewControl);
            this.AddMaterialData(data);
        }

        private void CreateMatCapMaterial()
        {
            SMatCapMaterial matCapMaterial = viewControl.ResourceManager.GetOrCreateMaterial("material_matCap_" + this.RegisterMaterialID(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
            matCapMaterial.SetDisplayName("MatCap");
            MaterialModelData data = new MaterialModelData(matCapMaterial, this.viewControl);
            this.AddMaterialData(data);
        }

        /// <summary>
        /// Adds a new material to the list that currently has focus by selection, selects it, and
        /// shows it. For the template list it is also marked SystemMaterial, registered in the
        /// template store, and added to both template collections.
        /// </summary>
        private void AddMaterialData(MaterialModelData materialData)
        {
            if (IsModelMaterial())
            {
                this.dataCollection.Add(materialData);
                this.listBox.SelectedItem = materialData;
                this.lastMaterialData = materialData;
                this.listBox.Items.Refresh();
            }
            else
            {
                materialData.Kind = MaterialModelData.MaterialKind.SystemMaterial;
                materialData.AddSystemMateail(this.viewControl);
                this.currentSysCollection.Add(materialData);
                this.dataSysCollection.Add(materialData);
                this.sysListBox.SelectedItem = materialData;
                this.lastMaterialData = materialData;
                this.sysListBox.Items.Refresh();
            }

            this.UpdateModelMaterialShow(materialData);
        }

        /// <summary>
        /// Puts a new selection in place after a deletion. lastMaterialData is nulled first, so the
        /// simulated click adopts the new selection without prompting about the deleted item. The
        /// deleted material's name is queued for removal from the main view in both branches.
        /// </summary>
        private void DeleteRefreshnUI(MaterialModelData data, int index)
        {
            if (data.Kind.Equals(MaterialModelData.MaterialKind.SystemMaterial))
            {
                this.lastMaterialData = null;
                this.AddDeleteNameList(data);
                this.sysListBox.SelectedIndex = index;
                // Called with null sender and event; the click handlers read neither.
                this.sysListBox_MouseLeftButtonUp(null, null);
            }
            else
            {
                this.lastMaterialData = null;
                this.AddDeleteNameList(data);
                this.listBox.SelectedIndex = index;
                this.listBox_MouseLeftButtonUp(null, null);
            }
        }

        /// <summary>
        /// Handles a click in the model list. If the item with pending edits differs from the
        /// clicked one and has a changed type or data, the selection snaps back to it and the user
        /// is asked. OK commits the old item and keeps it shown, and Cancel reverts it and moves to
        /// the clicked item. For example, after editing A and clicking B, OK leaves A selected and
        /// committed, while Cancel restores A and shows B.
        /// </summary>
        private void listBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MaterialModelData modelData = listBox?.SelectedItem as MaterialModelData;
            if (modelData != null)
            {
                if (this.lastMaterialData != modelData)
                {
                    if (this.lastMaterialData == null)//首次选择列表默认picked material
                    {
                        this.lastMaterialData = modelData;
                    }
                    else //单击点击其他item时
                    {
                        // The combo box still shows the type chosen for the previous item, because
                        // showing an item resets the combo box through SetComboboxIndex.
                        bool isTypeChanged = this.lastMaterialData.IsMaterialTypeChanged(comboBox.SelectedIndex);
                        bool isDataChanged = this.lastMaterialData.IsMaterialDataChanged();
                        //判断material 是否已经改变
                        if (isTypeChanged || isDataChanged)
                        {
                            //选中上次材质列表的item
                            this.listBox.SelectedItem = this.lastMaterialData;
                            if (SViewMessageBox.Show("材质已改变是否需要更新!", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, true) != System.Windows.Forms.DialogResult.Cancel)
                            {
                                if (isTypeChanged)
                                {
                                    this.AddDeleteNameList(this.lastMaterialData);
                                    this.lastMaterialData.MaterialType = (MaterialModelData.MaterialTypes)comboBox.SelectedIndex;
                                }
                                this.lastMaterialData.CloneCurrentMaterialData();
                                // Shows the committed item again instead of the one clicked.
                                modelData = this.lastMaterialData;
                                this.listBox.Items.Refresh();
                            }
                            else
                            {
                                // Reverts the previous item to its last committed data before
                                // moving on.
                                this.lastMaterialData.CloneLastMaterialData();
                                this.listBox.SelectedItem = modelData;
                                this.lastMaterialData = modelData;
                            }

                        }
                        else
                        {
                            this.lastMaterialData = modelData;
                        }
                    }
                }

                UpdateModelMaterialShow(modelData);
            }
        }

        /// <summary>
        /// Queues the current main material name of the item for removal from the main view on OK.
        /// Null or empty names are skipped.
        /// </summary>
        public void AddDeleteNameList(MaterialModelData data)
        {
            string name = data.GetMainMaterialName();
            if (!string.IsNullOrEmpty(name))
            {
                this.deleteNameList.Add(name);
            }
        }

        /// <summary>
        /// Same flow as listBox_MouseLeftButtonUp, but for the template list; DeleteRefreshnUI also
        /// calls it with null arguments.
        /// </summary>
        private void sysListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MaterialModelData sysmodelData = sysListBox?.SelectedItem as MaterialModelData;
            if (sysmodelData != null)
            {
                if (this.lastMaterialData != sysmodelData)
                {
                    if (this.lastMaterialData == null)//首次选择列表默认picked material
                    {
                        this.lastMaterialData = sysmodelData;
                    }
                    else //单击点击其他item时
                    {
                        bool isTypeChanged = this.lastMaterialData.IsMaterialTypeChanged(comboBox.SelectedIndex);
                        bool isDataChanged = this.lastMaterialData.IsMaterialDataChanged();
                        //判断material 是否已经改变
                        if (isTypeChanged || isDataChanged)
                        {
                            //选中上次材质列表的item
                            this.sysListBox.SelectedItem = this.lastMaterialData;
                            if (SViewMessageBox.Show("材质已改变是否需要更新!", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, true) != System.Windows.Forms.DialogResult.Cancel)
                            {
                                if (isTypeChanged)
                                {
                                    this.AddDeleteNameList(this.lastMaterialData);
                                    this.lastMaterialData.MaterialType = (MaterialModelData.MaterialTypes)comboBox.SelectedIndex;
                                }
                                this.lastMaterialData.CloneCurrentMaterialData();
                                sysmodelData = this.lastMaterialData;
                                this.sysListBox.Items.Refresh();
                            }
                            else
                            {
                                //当选择否时恢复材质的属性
                                this.lastMaterialData.CloneLastMaterialData();
                                this.sysListBox.SelectedItem = sysmodelData;
                                this.lastMaterialData = sysmodelData;
                            }

                        }
                        else
                        {
                            this.lastMaterialData = sysmodelData;
                        }
                    }
                }

                UpdateModelMaterialShow(sysmodelData);
            }
        }


        /// <summary>
        /// 提示更新材质到模型
        /// </summary>
        /// <param name="listData"></param>
        private void ChangeListBoxCheck(MaterialModelData listData, int index)
        {
            if (listData != null)
            {
                bool isTypeChanged = listData.IsMaterialTypeChanged(comboBox.SelectedIndex);
                bool isDataChanged = listData.IsMaterialDataChanged();
                //判断material 是否已经改变
                if (isTypeChanged || isDataChanged)
                {
                    this.listBox.SelectedItem = listData;
                    this.sysListBox.SelectedItem = null;
                    if (SViewMessageBox.Show("材质已改变是否需要更新!", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel, true) != System.Windows.Forms.DialogResult.Cancel)
                    {
                        if (isTypeChanged)
                        {
                            this.AddDeleteNameList(listData);
                            listData.MaterialType = (MaterialModelData.MaterialTypes)comboBox.SelectedIndex;
                        }
                        listData.CloneCurrentMaterialData();
                        this.lastMaterialData = listData;
                        this.listBox.Items.Refresh();
                    }
                    else
                    {
                        //当选择否时恢复材质的属性
                        listData.CloneLastMaterialData();

                        MaterialModelData materialData = dataSysCollection[index];
                        this.sysListBox.SelectedItem = materialData;
                        this.UpdateModelMaterialShow(materialData);
                    }
                }
                else
                {
                    MaterialModelData sysmodelData = sysListBox?.SelectedItem as MaterialModelData;
                    this.UpdateModelMaterialShow(sysmodelData);
                }
            }
        }

        /// <summary>
        /// 更新显示
        /// </summary>
        /// <param name="data"></param>
        private void UpdateModelMaterialShow(MaterialModelData data)
        {
            // A null item is ignored, so the grid keeps its previous content.
            if (data != null)
            {
                // The material is refreshed first, so the grid binds to up-to-date current data.
                data.RefreshModelMaterial();
                propertyGrid.DataContext = data.GetCurrentMaterialData();
                this.SetComboboxIndex((int)data.MaterialType);
                // Showing a template clears the model selection and disables the type combo box.
                // Showing a model material clears the template selection. Either way
                // IsModelMaterial then reflects the kind of the item on display.
                if (data.Kind.Equals(MaterialModelData.MaterialKind.SystemMaterial))
                {
                    this.propertyGrid.IsEnabled = true;
                    this.listBox.SelectedItem = null;
                    comboBox.IsEnabled = false;
                }
                else
                {
                    this.propertyGrid.IsEnabled = true;
                    this.sysListBox.SelectedItem = null;
                    comboBox.IsEnabled = true;


                }

            }
        }

        /// <summary>
        /// 更新显示
        /// </summary>
        /// <param name="index"></param>
        private void SetComboboxIndex(int index)
        {
            // The handler is detached around the assignment, so showing an item never triggers
            // ComboboxChangeMaterial, which would convert the material type. Removing first also
            // means it ends up attached exactly once.
            this.comboBox.SelectionChanged -= new SelectionChangedEventHandler(comboBox_SelectionChanged);
            comboBox.SelectedIndex = index;
            this.comboBox.SelectionChanged += new SelectionChangedEventHandler(comboBox_SelectionChanged);
        }

        /// <summary>
        /// Saves and hides the window. Edits are pushed and files written before the queued names
        /// are removed, because committing a type change can add names to the queue. Listeners are
        /// then notified, the main view's shadow map setting is put back, and the preview model is
        /// closed.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            UpdateMaterialToMainModel();

            //要删除视图中的材质
            UpdateDeleteMaterialToMainModel();

            UpdateLibraryData();

            this.Visibility = Visibility.Hidden;

            SetMainSViewControlShadowMap();

            CloseFile();
        }

        /// <summary>
        /// Removes the queued names from the main view, not the preview, and empties the queue so
        /// the next OK does not repeat them.
        /// </summary>
        private void UpdateDeleteMaterialToMainModel()
        {

            if (this.deleteNameList.Count > 0)
            {
                foreach (string name in this.deleteNameList)
                {
                    this.sviewControl.ResourceManager.RemoveMaterial(name);
                }

                this.deleteNameList.Clear();
            }
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboboxChangeMaterial(comboBox.SelectedIndex);
        }

        /// <summary>
        /// Only model materials change type from the combo box. The grid is rebound to whatever
        /// ChangeMaterialType returns. The stored type is not updated here, so
        /// IsMaterialTypeChanged can still detect the change until it is committed.
        /// </summary>
        private void ComboboxChangeMaterial(int index)
        {
            MaterialModelData modelData = listBox?.SelectedItem as MaterialModelData;
            if (modelData != null)
            {
                propertyGrid.DataContext = modelData.ChangeMaterialType(index);
            }
        }

        private void viewControl_Loaded(object sender, RoutedEventArgs e)
        {
            // viewPara belongs to the preview view, while mainShadowMapEnable is read from the
            // main view.
            SViewParameters viewPara = viewControl?.GetParameters();

            this.mainShadowMapEnable = this.sviewControl.GetParameters().ShadowMapEnable;

            // Shadows and pre-selection are turned off in the preview only.
            viewPara.ShadowMapEnable = false;
            viewPara.PreSelect = false;

            if (viewPara != null)
            {
                // ScR, ScG, ScB and ScA are the color's float components, which the SyriNex color
                // constructor takes; top and bottom get the same color for a flat background.
                System.Windows.Media.Color windowColor = ((SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFFFF")).Color;


                SyriNex.Color bgColor = new SyriNex.Color(windowColor.ScR, windowColor.ScG, windowColor.ScB, windowColor.ScA);
                viewPara.BackgroundTopColor = bgColor;
                viewPara.BackgroundBottomColor = bgColor;
            }

            // The preview is configured before the data is loaded, and this is the only place in
            // the window where InitData runs.
            this.InitData();
        }

        #region Init

        public void SetMainSViewControlShadowMap()
        {
            // Writes back the value read when viewControl loaded; if Loaded never ran, this writes
            // false.
            this.sviewControl.GetParameters().ShadowMapEnable = this.mainShadowMapEnable;
        }


        /// <summary>
        /// Builds the preview scene, then the lists. The sample mesh path is the native
        /// app_default_work_path parameter followed by data\materialModel\circle.obj. The model
        /// must be opened before SetLights, because CloneLights reads the top model's bounding box.
        /// </summary>
        public void InitData()
        {
            string defalutWorkDir = viewControl.GetParameters().GetNativeParameter("app_default_work_path");

            string filePath = defalutWorkDir + "data" + "\\" + "materialModel" + "\\" + "circle" + ".obj";

            this.OpenFile(filePath);
            this.SetLights();

            this.BindDataToUI();
        }

        #endregion

        #region SaveasMenuItem_Click
        /// <summary>
        /// Copies the selected model material into a new template. A category tree node with a
        /// non-null MaterialObject must be selected, otherwise nothing happens. The copy gets a
        /// fresh GUID name of the same type prefix and keeps the display name. It is registered in
        /// the template store and added to both template collections.
        /// </summary>
        private void SaveasMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if ((this.MaterialTree.SelectedItem as MaterialTreeData.PropertyMaterialItem)?.MaterialObject == null)
            {
                return;
            }

            MaterialModelData modelData = this.listBox?.SelectedItem as MaterialModelData;
            if (modelData != null)
            {
                MaterialModelData materialData = null;
                MaterialModelData.MaterialTypes materialType = modelData.MaterialType;
                switch (materialType)
                {
                    case MaterialModelData.MaterialTypes.Phong:
                        {
                            string name = "material_phong_" + System.Guid.NewGuid().ToString();
                            SPhongMaterial sourceMaterial = modelData.PhongData._phongMaterial as SPhongMaterial;
                            // The new material is created in the preview view's ResourceManager
                            // and then filled by clone from the source, so later edits to either
                            // do not share this object.
                            SPhongMaterial newMaterial = this.viewControl.ResourceManager.GetOrCreateMaterial(name, SMaterial.MaterialType_Phong) as SPhongMaterial;
                            newMaterial.clone(sourceMaterial);
                            newMaterial.SetDisplayName(sourceMaterial.GetDisplayName());
                            materialData = new MaterialModelData(newMaterial, this.viewControl);
                            break;
                        }
                    case MaterialModelData.MaterialTypes.Physical:
                        {
                            string name = "material_pbr_" + System.Guid.NewGuid().ToString();
                            SPhysicsMaterial sourceMaterial = modelData.PhysicalData._physicalMaterial as SPhysicsMaterial;
                            SPhysicsMaterial newMaterial = this.viewControl.ResourceManager.GetOrCreateMaterial(name, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                            newMaterial.clone(sourceMaterial);
                            newMaterial.SetDisplayName(sourceMaterial.GetDisplayName());
                            materialData = new MaterialModelData(newMaterial, this.viewControl);
                            break;
                        }
                    case MaterialModelData.MaterialTypes.MatCap:
                        {
                            string name = "material_matCap_" + System.Guid.NewGuid().ToString();
                            SMatCapMaterial sourceMaterial = modelData.PhongData._phongMaterial as SMatCapMaterial;
                            SMatCapMaterial newMaterial = this.viewControl.ResourceManager.GetOrCreateMaterial(name, SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                            newMaterial.clone(sourceMaterial);
                            newMaterial.SetDisplayName(sourceMaterial.GetDisplayName());
                            materialData = new MaterialModelData(newMaterial, this.viewControl);
                            break;
                        }
                    default: break;
                }
                materialData.Kind = MaterialModelData.MaterialKind.SystemMaterial;
                this.currentSysCollection.Add(materialData);
                this.dataSysCollection.Add(materialData);
                materialData.AddSystemMateail(this.viewControl);
                this.sysListBox.Items.Refresh();
            }
        }
        #endregion

        /// <summary>
        /// 重命名材质树节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Renametextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            TreeViewItem treeItem = this.GetParentObjectEx< System.Windows.Controls.TreeViewItem> (e.OriginalSource as DependencyObject);
            if (treeItem == null)
            {
                return;
            }

            string showName = null;
            TextBox nameTextBox = this.FindVisualChild<TextBox>(treeItem);
            if (nameTextBox != null)
            {
                showName = nameTextBox.Text;
            }
            else
            {
                return;
            }

            TextBlock tbkName = this.FindVisualChild<TextBlock>(treeItem);
            if (tbkName == null)
            {
                return;
            }

            if (nameTextBox != null)
            {
                nameTextBox.Visibility = Visibility.Hidden;
            }

            if (tbkName != null)
            {
                tbkName.Visibility = Visibility.Visible;
                tbkName.Text = showName;
            }
        }

        /// <summary>
        /// 材质树节点获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Renametextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetParentObjectEx<System.Windows.Controls.TreeViewItem>(e.OriginalSource as DependencyObject);
        }

        /// <summary>
        /// The type parameter named TreeViewItem hides the WPF class, so this returns the nearest
        /// ancestor of whatever type argument is given. The search starts at the parent, so obj
        /// itself is never returned, and null comes back at the top of the visual tree.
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

        #region TreeView右键菜单
        private void MaterialTree_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the TreeViewItem container under the cursor; InsertMenuItem handles null by
            // showing no menu.
            TreeViewItem treeItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            this.InsertMenuItem(treeItem);
        }

        /// <summary>
        /// Builds the tree's context menu for the right-clicked node. New is always offered. Delete
        /// and Rename are offered only for category or detail nodes, so other nodes can only gain
        /// children. Each lambda captures the node, so the action targets the node clicked, not the
        /// current selection.
        /// </summary>
        private void InsertMenuItem(TreeViewItem treeItem)
        {
            MaterialTree.ContextMenu = null;

            if (treeItem == null)
            {
                return;
            }

            ContextMenu menu = new ContextMenu();
            MenuItem menuItemNewCreate = new MenuItem();
            menuItemNewCreate.Header = "新建";
            menuItemNewCreate.Click += new RoutedEventHandler((sender, e) =>
            {
                this.CreateNewItem_Click(sender, e, treeItem);
            });
            menu.Items.Add(menuItemNewCreate);

            MaterialTreeData.PropertyMaterialItem data = treeItem.DataContext as MaterialTreeData.PropertyMaterialItem;
            if( (data.MaterialObject is SMaterialCategroyDeatilData) || (data.MaterialObject is SMaterialCategroyData) )
            {
                MenuItem menuItemDeleteItem = new MenuItem();
                menuItemDeleteItem.Header = "删除";
                menuItemDeleteItem.Click += new RoutedEventHandler((sender, e) =>
                {
                    this.DeleteItem_Click(sender, e, treeItem);
                });
                menu.Items.Add(menuItemDeleteItem);


                MenuItem menuItemRenameItem = new MenuItem();
                menuItemRenameItem.Header = "重命名";
                menuItemRenameItem.Click += new RoutedEventHandler((sender, e) =>
                {
                    this.RenameItem_Click(sender, e, treeItem);
                });
                menu.Items.Add(menuItemRenameItem);
            }
           

            MaterialTree.ContextMenu = menu;
        }

        /// <summary>
        /// Deletes a tree node and the templates it holds from dataSysCollection, the shown subset
        /// and the template store. Under a category or detail parent, the node's own
        /// EditorDataCollection is cleared. Under a parent with no MaterialObject, each child's
        /// collection is cleared and the child removed. Loops run backward so removals do not shift
        /// indexes still to be visited. Nodes without a parent are left untouched.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e, TreeViewItem item)
        {
            MaterialTreeData.PropertyMaterialItem deleteItem = item.DataContext as MaterialTreeData.PropertyMaterialItem;
            MaterialTreeData.PropertyMaterialItem parent = deleteItem.Parent as MaterialTreeData.PropertyMaterialItem;
            if (parent != null)
            {
                if (parent.MaterialObject is SMaterialCategroyDeatilData)
                {
                    if (parent.Children.Contains(deleteItem))
                    {
                        for (int i = deleteItem.EditorDataCollection.Count - 1; i >= 0;i-- )
                        {
                            MaterialModelData materialData = deleteItem.EditorDataCollection[i];
                            if (this.dataSysCollection.Contains(materialData))
                            {
                                materialData.RemoveSystemMateail(this.viewControl);
                                this.dataSysCollection.Remove(materialData);
                                this.currentSysCollection.Remove(materialData);
                            }
                        }

                        parent.Children.Remove(deleteItem);
                    }
                }

                if (parent.MaterialObject is SMaterialCategroyData )
                {

                    if (parent.Children.Contains(deleteItem))
                    {
                        for (int i = deleteItem.EditorDataCollection.Count - 1; i >= 0; i--)
                        {
                            MaterialModelData materialData = deleteItem.EditorDataCollection[i];
                            if (this.dataSysCollection.Contains(materialData))
                            {
                                materialData.RemoveSystemMateail(this.viewControl);
                                this.dataSysCollection.Remove(materialData);
                                this.currentSysCollection.Remove(materialData);
                            }
                        }

                        parent.Children.Remove(deleteItem);
                    }
                }
                else if(parent.MaterialObject==null)
                {
                    if (parent.Children.Contains(deleteItem))
                    {
                        for (int i = deleteItem.Children.Count - 1; i >= 0; i--)
                        {
                            MaterialTreeData.PropertyMaterialItem materialItem = deleteItem.Children[i];
                            for (int j = materialItem.EditorDataCollection.Count - 1; j >= 0; j--)
                            {
                                MaterialModelData materialData = materialItem.EditorDataCollection[j];
                                if (this.dataSysCollection.Contains(materialData))
                                {
                                    materialData.RemoveSystemMateail(this.viewControl);
                                    this.dataSysCollection.Remove(materialData);
                                    this.currentSysCollection.Remove(materialData);
                                }
                            }
                            deleteItem.Children.Remove(materialItem);
                        }

                        parent.Children.Remove(deleteItem);
                    }

                }

                this.sysListBox.Items.Refresh();
            }

            
        }

        /// <summary>
        /// Locates the visual container by the node's Name, then switches it into edit mode.
        /// </summary>
        private void RenameItem_Click(object sender, RoutedEventArgs e, TreeViewItem item)
        {
            MaterialTreeData.PropertyMaterialItem renameData = item.DataContext as MaterialTreeData.PropertyMaterialItem;
            TreeViewItem renameItem = GetTreeViewItem(MaterialTree,renameData.Name);
            this.RenameMaterialCategroy(renameItem);
        }


        /// <summary>
        /// Depth-first search for the first container whose data Name equals name.
        /// ContainerFromIndex returns null for items whose containers are not generated, such as
        /// children of a collapsed node, so such subtrees are not searched.
        /// </summary>
        private TreeViewItem GetTreeViewItem(ItemsControl node, String name)  //在树中查找名字为 name 的节点
        {  
            TreeViewItem resultItem = null;
            if (node == null)
            {
                return resultItem;
            }
            bool found = false;
            for (int i = 0; i < node.Items.Count; i++)
            {
                TreeViewItem item = node.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (item != null)
                {
                    if ((item.DataContext as MaterialTreeData.PropertyMaterialItem).Name == name)
                    {
                        resultItem = item;
                        found = true;
                        break;
                    }
                    if (!found)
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
        /// Adds a child to the clicked node according to its kind. A category gets a detail with a
        /// GUID DetailName whose display name is taken from the category. A detail opens the
        /// material type dialog, which adds the material to whichever list IsModelMaterial picks.
        /// Any other node gets a new category with a GUID Name and the display name 材质.
        /// </summary>
        private void CreateNewItem_Click(object sender, RoutedEventArgs e, TreeViewItem  treeViewItem)
        {
            if(treeViewItem==null)
            {
                return;
            }

            MaterialTreeData.PropertyMaterialItem treeItem = treeViewItem.DataContext as MaterialTreeData.PropertyMaterialItem;
            if ( treeItem!=null)
            {
                if( treeItem.MaterialObject is SMaterialCategroyData)
                {
                    SMaterialCategroyDeatilData child = new SMaterialCategroyDeatilData();
                    child.DetailName = System.Guid.NewGuid().ToString();
                    child.DisplayDetailName = treeItem.DisplayName;
                    MaterialTreeData.PropertyMaterialItem newItem = new MaterialTreeData.PropertyMaterialItem(this.sviewControl, child, treeItem, this);
                    newItem.IsSelected = true;
                    treeItem.IsExpanded = true;
                    treeItem.IsSelected = false;
                    treeItem.Children.Add(newItem);
                    // The category's container is looked up by Name and its Items refreshed so the
                    // new child appears.
                    TreeViewItem selecteditem = GetTreeViewItem(MaterialTree, treeItem.Name) ;
                    if (selecteditem != null)
                    {
                        selecteditem.Items.Refresh();
                    }
                }
                else if(treeItem.MaterialObject is SMaterialCategroyDeatilData)
                {
                    AddButton_Click(null, null);
                }

                else
                { 
                    SMaterialCategroyData data = new  SMaterialCategroyData();
                    data.Name = System.Guid.NewGuid().ToString();
                    data.DisplayName = "材质";
                    MaterialTreeData.PropertyMaterialItem newItem = new MaterialTreeData.PropertyMaterialItem(this.sviewControl, data, treeItem, this);
                    treeItem.Children.Add(newItem);
                    treeViewItem.Items.Refresh();
                }

            }

        }

        /// <summary>
        /// Starts a rename by hiding the node's first TextBlock and showing, focusing and placing
        /// the caret at the end of its first TextBox. Renametextbox_LostFocus switches them back.
        /// </summary>
        public void RenameMaterialCategroy(TreeViewItem viewItem)
        {
            if(viewItem == null)
            {
                return;
            }

            TextBlock tbkName = this.FindVisualChild<TextBlock>(viewItem);
            if (tbkName != null)
            {
                tbkName.Visibility = Visibility.Hidden;
            }

            TextBox nameTextBox = this.FindVisualChild<TextBox>(viewItem); 
            if (nameTextBox != null)
            {
                nameTextBox.Visibility = Visibility.Visible;
                nameTextBox.Focus();
                nameTextBox.Select( nameTextBox.Text.Length, 0);
            }
        }

        /// <summary>
        /// Pre-order depth-first search of the visual tree; it returns the first descendant of the
        /// requested type, or null when there is none.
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

        private TreeViewItem GetTreeViewItem(ItemsControl Node, int iProcess, int iStep)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Walks up the visual tree from source, itself included, until the exact runtime type
        /// equals T. Subclasses of T do not match, and null is returned if none is found.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            return source;
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the template list, which also makes a rename TextBox lose focus
            // and commit its text.
            if (e.Key.Equals(Key.Return))
            {
                this.sysListBox.Focus();
            }
        }

        #region file
        /// <summary>
        /// Any earlier preview scene is closed first, so the preview holds only this file.
        /// </summary>
        private void OpenFile(string path)
        {
            CloseFile();

            this.viewControl?.OpenFile(new ReadParameter(path));

        }

        /// <summary>
        /// Clears the preview's selection, closes its file and removes its lights; each call is
        /// skipped when viewControl is null.
        /// </summary>
        public void CloseFile()
        {
            this.viewControl?.Selector.Clear();
            this.viewControl?.CloseFile();
            this.viewControl?.LightManager.RemoveAllLights();
        }
        #endregion

        #region 设置Lights
        /// <summary>
        /// Copies each light of the main view into the preview, using CloneLights.
        /// </summary>
        private void SetLights()
        {
            for (int i = 0; i < sviewControl.LightManager.Lights.Count; i++)
            {
                SLight light = sviewControl.LightManager.Lights[i];
                this.CloneLights(light);
            }
        }
        /// <summary>
        /// Creates a preview copy of a light, chosen by its runtime type name; any other type is
        /// ignored. Position and rotation are set relative to the preview model's bounding box
        /// center. For a spot light, the offset is 20 percent of the box Length along normalized
        /// (1,1,1). For example, Length 10 gives offset 2, moving each axis by about 1.155.
        /// </summary>
        private void CloneLights(SLight light)
        {
            if (light != null)
            {
                BoundingBox boundingBox = this.viewControl.GetTopModel().GetWorldBoudingBox();
                Vector3 center = boundingBox.Center();
                string typeName = light.GetType().Name;
                switch (typeName)
                {
                    case "SDirectionalLight":
                        {
                            SDirectionalLight old = light as SDirectionalLight;
                            SDirectionalLight newlight = this.viewControl.LightManager.CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                            if (newlight != null)
                            {
                                newlight.SetLightColor(old.GetLightColor());
                                newlight.SetIntensity(old.GetIntensity());
                                // Directional copies are not given the source rotation; they get a
                                // 45 degree rotation about negative X and sit at the model center.
                                Quaternion quaternion = new Quaternion(45f, new Vector3(-1, 0, 0));
                                newlight.SetWorldRotation(quaternion);
                                newlight.SetWorldPosition(center);
                                newlight.SetShowAllSign(old.GetShowAllSign());
                                newlight.SetShowSimpleSign(old.GetShowAllSign());
                                newlight.SetName(old.GetName());
                                this.viewControl.LightManager.AddLight(newlight);
                            }
                        }
                        break;
                    case "SHeimisphereLight":
                        {
                            SHeimisphereLight source = light as SHeimisphereLight;
                            SHeimisphereLight target = this.viewControl.LightManager.CreateLight(SLight.HEISPHERE_LIGHT) as SHeimisphereLight;
                            if (target != null)
                            {
                                target.SetIntensity(source.GetIntensity());
                                // Hemisphere copies are placed at (0,1,0) rather than relative to
                                // the model.
                                target.SetWorldPosition(new Vector3(0, 1, 0));
                                target.SetLightColor(source.GetLightColor());
                                target.SetGroundColor(source.GetGroundColor());
                                target.SetName(source.GetName());
                                target.SetShowAllSign(source.GetShowAllSign());
                                this.viewControl.LightManager.AddLight(target);
                            }
                        }
                        break;
                    case "SPointLight":
                        {
                            SPointLight source = light as SPointLight;
                            SPointLight target = this.viewControl.LightManager.CreateLight(SLight.POINT_LIGHT) as SPointLight;
                            if (target != null)
                            {
                                target.SetIntensity(source.GetIntensity());
                                target.SetWorldPosition(center);
                                target.SetLightColor(source.GetLightColor());
                                target.SetDistance(source.GetDistance());
                                target.SetDecay(source.GetDecay());
                                target.SetName(source.GetName());
                                target.SetShowAllSign(source.GetShowAllSign());
                                this.viewControl.LightManager.AddLight(target);
                            }
                        }
                        break;
                    case "SSpotLight":
                        {
                            SSpotLight source = light as SSpotLight;
                            SSpotLight target = this.viewControl.LightManager.CreateLight(SLight.SPOT_LIGHT) as SSpotLight;
                            if (target != null)
                            {
                                target.SetIntensity(source.GetIntensity());
                                Vector3 direction = new Vector3(1f, 1f, 1f);
                                direction.Normalize();
                                float offSet = boundingBox.Length() * 0.2f;
                                target.SetWorldPosition(center.Add(direction.Multiply(offSet)));
                                Quaternion quaternion = new Quaternion(45f, new Vector3(-1f, 0f, 0f));
                                target.SetLightColor(source.GetLightColor());
                                target.SetDistance(source.GetDistance());
                                target.SetDecay(source.GetDecay());
                                target.SetAngle(source.GetAngle());
                                target.SetPenumbra(source.GetPenumbra());
                                target.SetWorldRotation(quaternion);
                                target.SetName(source.GetName());
                                target.SetShowAllSign(source.GetShowAllSign());
                                this.viewControl.LightManager.AddLight(target);
                            }
                        }
                        break;

                }
            }
        }
        #endregion

        #region MaterialPropertyAlgorithm
        /// <summary>
        /// A new GUID string per call keeps generated material names unique.
        /// </summary>
        private string RegisterMaterialID()
        {
            return System.Guid.NewGuid().ToString();
        }


        #endregion
        /// <summary>
        /// Reactivates the window whenever it loses activation, so focus returns to it while it is
        /// shown.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            ((Window)sender).Activate();
        }

        private void UpdateLibraryData()
        {
            // Raised only after the main view and the files have been updated, so listeners see
            // the final state.
            this.MaterialChangedDelegate?.Invoke();
        }

        private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the label act as a title bar for moving the window; it requires the
            // left button to be down, which holds in this handler.
            this.DragMove();
        }

        /// <summary>
        /// Hides the window without pushing edits or writing files, and discards the queued
        /// deletions so the next OK will not remove those materials.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.deleteNameList.Clear();
            this.Visibility = Visibility.Hidden;
            CloseFile();
        }
    }
}
