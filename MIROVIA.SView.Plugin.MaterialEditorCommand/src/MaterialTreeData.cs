/*
 * Builds a tree of material categories for two hosts, the library dialog and the editor window,
 * and writes edits made on the tree back into the category data. MaterialTreeData creates one root
 * item whose children are category items, and each category holds detail items as a third level.
 * Each category or detail item gathers its materials by looking up names in its host's template
 * collection, and selecting an item hands those materials to the host through
 * SetItemSourceRefresh. The three Update methods copy names, child lists and material lists back
 * into the underlying category objects and, for the root, into the dictionary and the material
 * category manager.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class MaterialTreeData
    {
        /// <summary>
        /// Holds exactly one root item after either constructor.
        /// </summary>
        public ObservableCollection<PropertyMaterialItem> _rootList;

        public MaterialTreeData(SViewControl control, Dictionary<string, SMaterialCategroyData> data, MaterialLibraryDlg libraryControl)
        {
            _rootList = new ObservableCollection<PropertyMaterialItem>();
            // A string as the material object selects the object overload with no category data,
            // so the root has no materials and no host reference; the categories are attached
            // below instead.
            PropertyMaterialItem root = new PropertyMaterialItem(control, "材质", null, libraryControl);
            root.DisplayName = "材质";
            root.IsExpanded = true;
            _rootList.Add(root);
            var categories = data.Values;
            foreach (var category in categories)
            {
                PropertyMaterialItem categroyItem = new PropertyMaterialItem(control, category, root, libraryControl);
                root.Children.Add(categroyItem);
            }
            _firstGeneration = new ObservableCollection<PropertyMaterialItem>();
            if (_rootList != null)
            {
                for (int i = 0; i < _rootList.Count; i++)
                {
                    if (i == 0)
                    {
                        // Selecting the root runs its SetMaterialData, but this root keeps no
                        // library reference, so nothing is pushed to the dialog from here.
                        _rootList[i].IsSelected = true;
                    }
                    _firstGeneration.Add(_rootList[i]);
                }
            }

        }

        /// <summary>
        /// Editor-window variant: the root builds its own category children from the dictionary.
        /// </summary>
        public MaterialTreeData(SViewControl control, Dictionary<string, SMaterialCategroyData> data, MaterialEditorWindow window)
        {
            _rootList = new ObservableCollection<PropertyMaterialItem>();
            // The root constructor builds the category children and selects the first one, so that
            // category's materials reach the editor window during construction.
            PropertyMaterialItem root = new PropertyMaterialItem(control, "材质", data, window);
            root.IsExpanded = true;
            _rootList.Add(root);
            _firstGeneration = new ObservableCollection<PropertyMaterialItem>();
            if (_rootList != null)
            {
                for (int i = 0; i < _rootList.Count; i++)
                {
                    _firstGeneration.Add(_rootList[i]);
                }
            }
        }

        private ObservableCollection<PropertyMaterialItem> _firstGeneration;

        /// <summary>
        /// The collection for binding the top of the tree; it holds the single root.
        /// </summary>
        public ObservableCollection<PropertyMaterialItem> FirstGeneration
        {
            get
            {
                return _firstGeneration;
            }
        }

        /// <summary>
        /// A tree node for the root, a category (SMaterialCategroyData) or a detail
        /// (SMaterialCategroyDeatilData), tied to either a MaterialLibraryDlg or a
        /// MaterialEditorWindow; the library side fills SingleDataCollection and the editor side
        /// fills EditorDataCollection.
        /// </summary>
        public class PropertyMaterialItem : INotifyPropertyChanged
        {
            private SViewControl _sviewControl;

            public PropertyMaterialItem(SViewControl sviewControl, object materialObject, PropertyMaterialItem parent, MaterialLibraryDlg libraryControl)
            {
                _parent = parent;
                _sviewControl = sviewControl;
                _materialObject = materialObject;
                // Any other object, such as the root's string, leaves the name, host reference and
                // collections empty.
                SMaterialCategroyData categroydata = materialObject as SMaterialCategroyData;
                if (categroydata != null)
                {
                    _name = categroydata.Name;
                    _displayName = categroydata.DisplayName;
                    this.libraryControl = libraryControl;
                    foreach (var name in categroydata.CategroyList)
                    {
                        // Template names must be unique: SingleOrDefault throws if two templates
                        // share a name, and names with no template are skipped.
                        ModelMaterialData singleData = libraryControl.GetTemplateMaterialCollection().SingleOrDefault(p => p.Name == name);
                        if (singleData != null)
                        {
                            _singleDataCollection.Add(singleData);
                        }
                    }
                    foreach (var detail in categroydata.DetailList)
                    {
                        // DetailList holds SMaterialCategroyDeatilData, so this resolves to the
                        // detail constructor and builds the third tree level.
                        _children.Add(new PropertyMaterialItem(sviewControl, detail, this, libraryControl));
                    }
                }
            }

            public PropertyMaterialItem(SViewControl control, string rootName, Dictionary<string, SMaterialCategroyData> data, MaterialEditorWindow window)
            {
                _sviewControl = control;
                _displayName = rootName;
                // The passed dictionary itself is kept, not a copy, so UpdateRootData edits the
                // caller's dictionary.
                _categroyDataList = data;
                this.editorWindow = window;
                foreach (var categroy in data.Values)
                {
                    PropertyMaterialItem item = new PropertyMaterialItem(control, categroy, this, window);
                    _children.Add(item);
                }
                if (_children.Count > 0)
                {
                    // Selecting the first category here pushes its materials to the window as soon
                    // as the tree is built.
                    _children.First().IsSelected = true;
                }
            }
            public PropertyMaterialItem(SViewControl sviewControl, object materialObject, PropertyMaterialItem parent, MaterialEditorWindow window)
            {
                _parent = parent;
                _sviewControl = sviewControl;
                _materialObject = materialObject;
                SMaterialCategroyData categroydata = materialObject as SMaterialCategroyData;
                if (categroydata != null)
                {
                    _name = categroydata.Name;
                    _displayName = categroydata.DisplayName;
                    this.editorWindow = window;
                    foreach (var name in categroydata.CategroyList)
                    {
                        // Same name lookup as the library constructor, against the editor window's
                        // MaterialModelData templates.
                        MaterialModelData singleData = window.GetTemplateMaterialCollection().SingleOrDefault(p => p.Name == name);
                        if (singleData != null)
                        {
                            _editorDataCollection.Add(singleData);
                        }
                    }
                    foreach (var detail in categroydata.DetailList)
                    {
                        _children.Add(new PropertyMaterialItem(sviewControl, detail, this, editorWindow));
                    }
                }
            }
            private string _name { get; set; }
            public string Name
            {
                get { return this._name; }
                set
                {
                    this._name = value;
                }
            }

            private string _displayName;

            public string DisplayName
            {
                get
                {
                    return this._displayName;
                }
                set
                {
                    this._displayName = value;
                    this.OnPropertyChanged("DisplayName", false);
                }
            }
            private ObservableCollection<PropertyMaterialItem> _children = new ObservableCollection<PropertyMaterialItem>();
            /// <summary>
            /// Stays empty except on the editor-side root, where it is the dictionary passed in.
            /// </summary>
            private Dictionary<string, SMaterialCategroyData> _categroyDataList = new Dictionary<string, SMaterialCategroyData>();
            public BitmapImage Icon
            {
                get
                {
                    // A new image object is created on every read.
                    return new BitmapImage(new Uri(@"pack://application:,,,/MaterialEditorCommand;Component/Image/icon.PNG", UriKind.Absolute));
                }
            }
            private bool _isSelected;
            /// <summary>
            /// Detail items are leaves and get no children.
            /// </summary>
            public PropertyMaterialItem(SViewControl sviewControl, SMaterialCategroyDeatilData data, PropertyMaterialItem parent, MaterialLibraryDlg libraryControl)
            {
                this.libraryControl = libraryControl;
                _materialObject = data;
                for (int i = 0; i < data.DetailCategroyList.Count; i++)
                {
                    string name = data.DetailCategroyList[i];
                    ModelMaterialData singleData = libraryControl.GetTemplateMaterialCollection().SingleOrDefault(p => p.Name == name);
                    if (singleData != null)
                    {
                        _singleDataCollection.Add(singleData);
                    }
                }
                _name = data.DetailName;
                _displayName = data.DisplayDetailName;
                _parent = parent;

            }
            public PropertyMaterialItem(SViewControl sviewControl, SMaterialCategroyDeatilData data, PropertyMaterialItem parent, MaterialEditorWindow window)
            {
                this.editorWindow = window;
                _materialObject = data;
                _sviewControl = sviewControl;
                for (int i = 0; i < data.DetailCategroyList.Count; i++)
                {
                    string name = data.DetailCategroyList[i];
                    MaterialModelData singleData = window.GetTemplateMaterialCollection().SingleOrDefault(p => p.Name == name);
                    if (singleData != null)
                    {
                        _editorDataCollection.Add(singleData);
                    }
                }
                _name = data.DetailName;
                _displayName = data.DisplayDetailName;
                _parent = parent;
            }
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    // Only real changes act: selecting pushes this item's material list to its
                    // host before the change is announced, while deselecting only notifies.
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        if (value)
                        {
                            SetMaterialData(this);
                        }
                        this.OnPropertyChanged("IsSelected", _isSelected);
                    }
                }
            }

            /// <summary>
            /// Uses this item's own collections; the argument is only null-checked. An item with
            /// neither host set does nothing.
            /// </summary>
            private void SetMaterialData(PropertyMaterialItem item)
            {
                if (item == null)
                {
                    return;
                }
                if (libraryControl != null)
                {
                    libraryControl.SetItemSourceRefresh(this.SingleDataCollection);
                }
                if (editorWindow != null)
                {
                    editorWindow.SetItemSourceRefresh(this.EditorDataCollection);
                }
            }

            private bool _isExpanded;
            public bool IsExpanded
            {
                get { return this._isExpanded; }
                set
                {
                    if (value != this._isExpanded)
                    {
                        this._isExpanded = value;

                        this.OnPropertyChanged("IsExpanded", _isExpanded);
                    }
                }
            }

            public ObservableCollection<PropertyMaterialItem> Children
            {
                get { return this._children; }
            }
            private PropertyMaterialItem _parent;
            public PropertyMaterialItem Parent
            {
                get { return _parent; }
                set { this._parent = value; }
            }

            private object _materialObject;
            public object MaterialObject
            {
                get { return _materialObject; }
            }

            public Dictionary<string, SMaterialCategroyData> CategroyDataList
            {
                get
                {
                    return _categroyDataList;
                }
                set
                {
                    this._categroyDataList = value;
                }
            }


            //更新数据
            public void UpdateCategroData()
            {
                // Must be called on a category item: for the root or a detail the cast gives null
                // and the next line throws.
                SMaterialCategroyData category = _materialObject as SMaterialCategroyData;
                if (category.DisplayName != this._displayName)
                {
                    category.DisplayName = _displayName;
                }
                // Two passes make DetailList match the children: add each child's detail object
                // not yet present, then, walking backwards so removals do not shift unvisited
                // indexes, drop entries whose DetailName no child has as Name.
                foreach (var item in _children)
                {
                    SMaterialCategroyDeatilData detail = item.MaterialObject as SMaterialCategroyDeatilData;
                    if (detail != null && !category.DetailList.Contains(detail))
                    {
                        category.DetailList.Add(detail);
                    }
                }
                for (int i = category.DetailList.Count - 1; i >= 0; i--)
                {
                    SMaterialCategroyDeatilData detailData = category.DetailList[i];
                    if (detailData != null)
                    {
                        if (_children.Any(p => p.Name == detailData.DetailName) == false)
                        {
                            category.DetailList.Remove(detailData);
                        }
                    }
                }
                // Material names are synced from SingleDataCollection the same way: names are
                // added from Name, and a name is then removed unless some material has it as
                // MaterialName.
                foreach (var item in _singleDataCollection)
                {
                    if (!category.CategroyList.Contains(item?.Name))
                    {
                        category.CategroyList.Add(item?.Name);
                    }
                }
                for (int i = category.CategroyList.Count - 1; i >= 0; i--)
                {
                    string name = category.CategroyList[i];
                    if (_singleDataCollection.Any(p => p.MaterialName == name) == false)
                    {
                        category.CategroyList.Remove(name);
                    }
                }
            }
            /// <summary>
            /// For a detail item: copies the display name and syncs DetailCategroyList with
            /// SingleDataCollection by the same add-then-prune rule as the category list; on any
            /// other item the cast gives null and the method throws.
            /// </summary>
            public void UpdateChildCategroyDeatilData()
            {
                SMaterialCategroyDeatilData detailCategory = this._materialObject as SMaterialCategroyDeatilData;
                if (detailCategory.DisplayDetailName != this._displayName)
                {
                    detailCategory.DisplayDetailName = _displayName;
                }
                foreach (var item in _singleDataCollection)
                {
                    if (!detailCategory.DetailCategroyList.Contains(item?.Name))
                    {
                        detailCategory.DetailCategroyList.Add(item?.Name);
                    }
                }

                for (int i = detailCategory.DetailCategroyList.Count - 1; i >= 0; i--)
                {
                    string name = detailCategory.DetailCategroyList[i];
                    if (_singleDataCollection.Any(p => p.MaterialName == name) == false)
                    {
                        detailCategory.DetailCategroyList.Remove(name);
                    }
                }
            }

            /// <summary>
            /// For the root: each child's category is first added under its Name if that object is
            /// not already a value; Add throws if a different object already uses the same Name
            /// key.
            /// </summary>
            public void UpdateRootData()
            {
                foreach (var item in _children)
                {
                    SMaterialCategroyData categroyData = item._materialObject as SMaterialCategroyData;
                    if (!_categroyDataList.ContainsValue(categroyData))
                    {
                        _categroyDataList.Add(categroyData.Name, categroyData);
                    }
                }
                // Iterating a snapshot lets entries be removed from the dictionary inside the
                // loop; a category that still has a child of the same name is handed to the
                // material category manager, the rest are dropped. Child categories are not synced
                // from here, so each level needs its own Update call.
                List<SMaterialCategroyData> list = _categroyDataList.Values.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    string name = list[i].Name;
                    if (_children.Any(p => p.Name == name) == false)
                    {
                        _categroyDataList.Remove(name);
                    }
                    else
                    {
                        this._sviewControl.ResourceManager.MaterialCategroyManager.AddMaterialCategroyData(list[i]);
                    }
                }
            }


            private MaterialLibraryDlg libraryControl;
            private MaterialEditorWindow editorWindow;

            private bool _isContextMenuShow = true;

            public bool IsContextMenuShow
            {
                get
                {
                    return _isContextMenuShow;
                }
                set
                {
                    this._isContextMenuShow = value;
                }
            }
            /// <summary>
            /// Filled only by the library-dialog constructors; selection pushes it to the dialog
            /// and the Update methods write it back.
            /// </summary>
            private ObservableCollection<ModelMaterialData> _singleDataCollection = new ObservableCollection<ModelMaterialData>();
            public ObservableCollection<ModelMaterialData> SingleDataCollection
            {
                get
                {
                    return this._singleDataCollection;
                }
                set
                {
                    this._singleDataCollection = value;
                }
            }
            /// <summary>
            /// Filled only by the editor-window constructors and pushed to the window on selection.
            /// </summary>
            private ObservableCollection<MaterialModelData> _editorDataCollection = new ObservableCollection<MaterialModelData>();
            public ObservableCollection<MaterialModelData> EditorDataCollection
            {
                get
                {
                    return this._editorDataCollection;
                }
                set
                {
                    this._editorDataCollection = value;
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName, bool bFlag)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            /// <summary>
            /// Raises an IsSelected change without changing the value, so bound views read it
            /// again.
            /// </summary>
            public void UpdateSelected()
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }
}
