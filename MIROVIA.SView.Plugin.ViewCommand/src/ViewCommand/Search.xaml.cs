/*
 * Searches the open scene for the models, views, measures, annotations or hotspots chosen in
 * comboboxLookWhat, fills a bound list with the matches, and passes the list selection back to the
 * viewer. A click on buttonSearch clears the results and then dispatches on the category. Each
 * search builds a key string from combo indices, such as "0+1" (rule, then condition), to choose
 * between name or ID and between equals or contains. SetSViewControl must run first: it stores the
 * viewer and registers a SearchListener that keeps a reference back to this page. Model searches
 * start from the model stored by UpdateData if one was picked, and otherwise from the top model.
 * Close undoes the multi-select change made by pickModel_Click and removes the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.HotSpot;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// Search.xaml 的交互逻辑
    /// </summary>
    public partial class Search : UserControl
    {
        /// <summary>
        /// Viewer multi-select setting saved when picking starts and written back by Close; if
        /// nothing was ever saved, Close sets multi-select to true.
        /// </summary>
        bool _isMultiSelect = true;

        /// <summary>
        /// Ensures the original setting is captured only on the first pick click, so a second click
        /// does not save the false value that the first click forced.
        /// </summary>
        bool _isMultiSelectSaved = false;

        /// <summary>
        /// Backing collection of the result list; its indices match the list view's item indices,
        /// which the selection handler relies on.
        /// </summary>
        ObservableCollection<SelectedObjectInfo> _selectedObjectInfoList;

        SViewControl _sviewControl;

        SearchListener _searchListener;

        /// <summary>
        /// Root for model searches; null means the search starts at the top model. Cleared by a new
        /// pick click and by a category change.
        /// </summary>
        SModel _selectModel = null;

        public Search()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because selectShapeListView exists only after the
            // XAML is loaded.
            InitControl();
        }

        private void InitControl()
        {
            _selectedObjectInfoList = new ObservableCollection<SelectedObjectInfo>();
            selectShapeListView.ItemsSource = _selectedObjectInfoList;
        }

        public void SetSViewControl(SViewControl viewControl)
        {
            _sviewControl = viewControl;
            
            // With a null viewer no listener is registered, and every search method returns early.
            if (_sviewControl == null)
            {
                return;
            }

            _searchListener = new SearchListener();
            // The listener gets a back-reference so it can reach this page when the viewer's
            // selection changes.
            _searchListener._searchPage = this;

            _sviewControl.Selector.AddListener(_searchListener);
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Empty text shows a localized message and leaves the previous results in place.
            string content = comboBoxValue.Text;
            if (content == null || content == "")
            {
                MessageBox.Show(Base.Utils.ControlResource.FindString("ShowMsg"));
                return;
            }

            //搜索之前先清空列表
            _selectedObjectInfoList.Clear();

            // Indices 0 and 5 both run the model search; SearchSubModel reads comboboxLookWhat
            // again to tell a name/ID match from a property match. Any other index leaves the list
            // empty, since it was already cleared.
            switch (comboboxLookWhat.SelectedIndex)
            {
                case 0:
                    SearchModel();
                    break;
                case 1:
                    SearchView();
                    break;
                case 2:
                    SearchPMI();
                    break;
                case 3:
                    SearchAnnotation();
                    break;
                case 4:
                    SearchHotspot();
                    break;

                case 5:
                    SearchModel();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Needs both a viewer and a loaded top model. Only the descendants of the chosen root are
        /// tested, never the root itself.
        /// </summary>
        private void SearchModel()
        {
            if (_sviewControl == null) 
            {
                return;
            }

            SModel topModel = _sviewControl.GetTopModel();
            if (topModel == null) 
            {
                return;
            }

            SModel model = null;
            if (_selectModel != null)
            {
                model = _selectModel;
            }
            else
            {
                model = _sviewControl.GetTopModel();
            }

            SearchModel(model);
        }

        private void SearchModel(SModel model)
        {
            // A null child list means the model has no children to search.
            ArrayList modelList = model.GetChildren();
            if (modelList == null)
            {
                return;
            }

            // Cast converts each ArrayList element to SModel before recursing into that subtree.
            List<SModel> modelSelectList = modelList.Cast<SModel>().ToList();
            foreach (SModel subModel in modelSelectList)
            {
                SearchSubModel(subModel);
            }
        }

        /// <summary>
        /// Depth-first pre-order walk: the node is tested and added before its children are
        /// visited, so results appear in tree order.
        /// </summary>
        private void SearchSubModel(SModel subModel)
        {
            if (subModel == null) 
            {
                return;
            }

            bool found = false;
            string modelName = subModel.GetName();
            string modelSVLId = subModel.GetSVLId().ToString();
            string contentText = comboBoxValue.Text;

            // The key is category+rule+condition. For example, category 0, rule 1 and condition 1
            // give "0+1+1": the text "12" then matches an SVL id of 112. A key with no case leaves
            // found false, but the children are still searched.
            string searchTypeString = comboboxLookWhat.SelectedIndex.ToString() + "+" + comboboxLookRule.SelectedIndex.ToString() + "+" + comboBoxSearchCondition.SelectedIndex.ToString();
            switch (searchTypeString)
            {
                  //Model Eq  ID
                case "0+0+0":
                    // Rule index 0 compares the model name, despite the "ID" label in the case
                    // comments.
                    if (contentText == modelName)
                    {
                        found = true;
                    }
                    
                    break;
                    //Model Eq  svlid
                case "0+1+0":
                    if (contentText == modelSVLId)
                    {
                        found = true;
                    }
                    break;
                //Model Contains  svlid
                case "0+1+1":
                    if (modelSVLId.Contains(contentText))
                    {
                        found = true;
                    }
                    break;
                //Model Contains  ID
                case "0+0+1":
                    if (modelName.Contains(contentText))
                    {
                        found = true;
                    }
                    break;
                    //Property Eq
                case "5+0+0":
                    // For category 5 the rule combo is forced to 0 and the condition combo is
                    // disabled, but the condition keeps its last index, which still picks equals
                    // or contains.
                    if (subModel.GetPropertyByKey(comboBoxPropertyName.Text) == contentText)
                    {
                        found = true;
                    }
                    break;
                    //Property Contain
                case "5+0+1":
                    if (subModel.GetPropertyByKey(comboBoxPropertyName.Text).Contains(contentText))
                    {
                        found = true;
                    }
                    break;
            }
            if (found)
            {
                // The model is stored as the result's shape, so selecting the row selects the
                // model in the viewer.
                _selectedObjectInfoList.Add(new SelectedObjectInfo(subModel, modelName, "Model", subModel.GetSVLId()));
            }

            // Recursion does not depend on a match, so a matching parent and its matching children
            // can all be listed.
            ArrayList submodellist = subModel.GetChildren();
            if (submodellist == null)
            {
                return;
            }

            List<SModel> submodelSelectList = submodellist.Cast<SModel>().ToList();
            foreach (SModel submodel in submodelSelectList)
            {
                SearchSubModel(submodel);
            }
        }

        /// <summary>
        /// Rebuilds the viewer selection from the whole list selection each time. Rows that carry a
        /// shape are added to the selector. View rows carry a null shape, so ChangeView runs with
        /// the view looked up by ObjectID, once for each selected view row.
        /// </summary>
        private void selectShapeListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //根据选择改变模型的选择状态
            _sviewControl.Selector.Clear();

            foreach (object item in selectShapeListView.SelectedItems)
            {
                //查找列表选择项在列表中的索引
                int index = selectShapeListView.Items.IndexOf(item);
               
                SShape shape = _selectedObjectInfoList[index].shape;
                if (shape != null)
                {
                    _sviewControl.Selector.AddShape(shape);
                }
                else if(_sviewControl.ModelViewManager != null)
                {
                    SModelView modelView = _sviewControl.ModelViewManager.GetView(_selectedObjectInfoList[index].ObjectID);
                    if (modelView != null)
                    {
                        Dictionary<string, Object> parameter = new Dictionary<string, object>();
                        parameter.Add("CurrentSModelView", modelView);
                        MIROVIA.SView.PluginBase.PluginManager.GetInstance().ExecuteCmd("ChangeView", parameter);
                    }
                }                
            }
        }

        /// <summary>
        /// Prepares a pick of a new search root: it sets the viewer's pick types, stores the
        /// original multi-select value once, and forces single selection.
        /// </summary>
        private void pickModel_Click(object sender, RoutedEventArgs e)
        {
            if (_sviewControl == null)
            {
                return;
            }

            _sviewControl.PickShapeType = 4;  //设置拾取模式
            _sviewControl.PickGeoType = 0;

            if (!_isMultiSelectSaved)
            {
                _isMultiSelect = _sviewControl.IsMultiSelect;
                _isMultiSelectSaved = true;
            }
            _sviewControl.IsMultiSelect = false;

            // Until a pick arrives, searches fall back to the top model.
            _selectModel = null;

            comboboxLookin.SelectedValue = "";
        }

        //鼠标左键事件的拾取回调
        public void UpdateData(SShape shape)
        {
            // Image picks are ignored, and so are shapes that are not models, so only a model can
            // become the search root.
            if (shape is SImage)
            {
                return;
            }

            SModel model = shape as SModel;
            if (model == null)
            {
                return;
            }

            _selectModel = model;

            string modelName = model.GetName();
            // Each pick appends another entry to comboboxLookin rather than replacing the previous
            // one.
            string modelPath = model.GetSVLPath();
            string outputStr = modelName;
            comboboxLookin.Items.Add(outputStr);
            comboboxLookin.SelectedItem = outputStr;
        }

        /// <summary>
        /// Restores the saved multi-select value, and resets the flag so the next pick click saves
        /// the value again.
        /// </summary>
        public void Close()
        {
            if (_sviewControl == null)
            {
                return;
            }

            _sviewControl.IsMultiSelect = _isMultiSelect; 
            _isMultiSelectSaved = false;

            if (_searchListener != null)
            {
                _sviewControl.Selector.RemoveListener(_searchListener);
            }
        }

        /// <summary>
        /// Returns early while the other combos are still null. Each category change clears the
        /// inputs and the picked root.
        /// </summary>
        private void comboboxLookWhat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxPropertyName == null || comboboxLookin == null)
                return;

            int selectIndex = comboboxLookWhat.SelectedIndex;

            comboboxLookin.SelectedValue = "";
            comboBoxPropertyName.SelectedValue = "";
            comboBoxValue.SelectedValue = "";
            _selectModel = null;

            // Model and property searches can be limited to a picked subtree. A property search
            // locks the rule to 0, and comboBoxPropertyName supplies the key that is looked up.
            if (selectIndex == 0 || selectIndex == 5) //模型判断
            {
                comboboxLookin.IsEnabled = true;
                pickModel.IsEnabled = true;
                comboBoxPropertyName.IsEnabled = selectIndex == 5; //是否在模型属性中查找
                comboboxLookRule.IsEnabled = selectIndex != 5;
                if (selectIndex == 5)
                {
                    comboboxLookRule.SelectedIndex = 0;
                }
                comboBoxSearchCondition.IsEnabled = selectIndex != 5;
            }
            else                //非模型不用拾取模型，必须搜索所有的
            {
                // Other categories disable picking and always search everything.
                comboboxLookin.IsEnabled = false;
                pickModel.IsEnabled = false;
                comboBoxPropertyName.IsEnabled = false;
                comboboxLookRule.IsEnabled = true;
                comboBoxSearchCondition.IsEnabled = true;
            }  
        }

        /// <summary>
        /// Rule 0 matches the view name and rule 1 the view ID; condition 0 means equals and
        /// condition 1 means contains. Results carry a null shape, which tells the selection
        /// handler to switch views.
        /// </summary>
        private void SearchView()
        {
            if (_sviewControl == null)
            {
                return;
            }

            if (_sviewControl.ModelViewManager == null)
            {
                return;
            }

            string contentText = comboBoxValue.Text;
      
            string searchTypeString = comboboxLookRule.SelectedIndex.ToString() + "+" + comboBoxSearchCondition.SelectedIndex.ToString();
            switch (searchTypeString)
            {
                case "0+0":
                    {
                      // An exact name match goes through GetViewByName, so at most one view is
                      // listed.
                      SModelView view = _sviewControl.ModelViewManager.GetViewByName(contentText);
                      if (view != null)
                      {
                          _selectedObjectInfoList.Add(new SelectedObjectInfo(null, view.GetName(), "View", view.GetID()));
                      }
                      break;
                    }
                case "0+1":
                    {
                        foreach (SModelView item in _sviewControl.ModelViewManager.GetViews())
                        {
                            if (item.GetName().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(null, item.GetName(), "View", item.GetID()));
                            }
                        }
                        break;
                    }
                case "1+0":
                    {
                        int viewId;
                        // Text that is not an integer yields no result instead of an error.
                        if (!int.TryParse(contentText, out viewId))
                        {
                            break;
                        }
                        SModelView view = _sviewControl.ModelViewManager.GetView(viewId);
                        if (view != null)
                        {
                            _selectedObjectInfoList.Add(new SelectedObjectInfo(null, view.GetName(), "View", view.GetID()));
                        }
                        break;
                    }
                case "1+1":
                    {
                        foreach (SModelView item in _sviewControl.ModelViewManager.GetViews())
                        {
                            // Matches on the decimal form of the ID: "3" finds views 3, 13 and 30.
                            if (item.GetID().ToString().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(null, item.GetName(), "View", item.GetID()));
                            }
                        }
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Same key scheme as SearchView, applied to measures. An exact name match scans every
        /// measure, so all measures with that name are listed.
        /// </summary>
        private void SearchPMI()
        {
            if (_sviewControl == null)
            {
                return;
            }

            if (_sviewControl.GetMeasureManager() == null)
            {
                return;
            }

            string contentText = comboBoxValue.Text;
  
            string searchTypeString = comboboxLookRule.SelectedIndex.ToString() + "+" + comboBoxSearchCondition.SelectedIndex.ToString();
            switch (searchTypeString)
            {
                case "0+0":
                    {
                        foreach (SMeasure item in _sviewControl.GetMeasureManager().GetMeasures())
                        {
                            if (item.GetName() == contentText)
                            {
                                // The measure itself is the result's shape, and its ulong ID is
                                // narrowed to int for the row.
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item, item.GetName(), "Measure", (int)item.GetID()));
                            }
                        }
                        break;
                    }
                case "0+1":
                    {
                        foreach (SMeasure item in _sviewControl.GetMeasureManager().GetMeasures())
                        {
                            if (item.GetName().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item, item.GetName(), "Measure", (int)item.GetID()));
                            }
                        }
                        break;
                    }
                case "1+0":
                    {
                        ulong measureId;
                        // IDs are parsed as ulong to match GetMeasureById; text that does not
                        // parse lists nothing.
                        if (!ulong.TryParse(contentText, out measureId))
                        {
                            break;
                        }
                        SMeasure measure = _sviewControl.GetMeasureManager().GetMeasureById(measureId);
                        if (measure != null)
                        {
                            _selectedObjectInfoList.Add(new SelectedObjectInfo(measure, measure.GetName(), "Measure", (int)measure.GetID()));
                        }
                        break;
                    }
                case "1+1":
                    {
                        foreach (SMeasure item in _sviewControl.GetMeasureManager().GetMeasures())
                        {
                            if (item.GetID().ToString().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item, item.GetName(), "Measure", (int)item.GetID()));
                            }
                        }
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Same key scheme as the other searches, but rule 0 compares the annotation text rather
        /// than a name, and the text also becomes the row's display name.
        /// </summary>
        private void SearchAnnotation()
        {
            if (_sviewControl == null)
            {
                return;
            }

            if (_sviewControl.AnnotationManager == null)
            {
                return;
            }

            string contentText = comboBoxValue.Text;
  
            string searchTypeString = comboboxLookRule.SelectedIndex.ToString() + "+" + comboBoxSearchCondition.SelectedIndex.ToString();
            switch (searchTypeString)
            {
                //文本查找Annotation
                case "0+0":
                    {
                        foreach (SAnnotation item in _sviewControl.AnnotationManager.Annotations)
                        {
                            if (item.GetText() == contentText)
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item, item.GetText(), "Annotation", (int)item.GetID()));
                            }
                        }
                        break;
                    }
                //文本查找模糊
                case "0+1":
                    {
                        foreach (SAnnotation item in _sviewControl.AnnotationManager.Annotations)
                        {
                            if (item.GetText().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item, item.GetText(), "Annotation", (int)item.GetID()));
                            }
                        }
                        break;
                    }
                //ID精确查找
                case "1+0":
                    {
                        ulong annotationId;
                        if (!ulong.TryParse(contentText, out annotationId))
                        {
                            break;
                        }
                        SAnnotation anno = _sviewControl.AnnotationManager.GetAnnotation(annotationId);
                        if (anno != null)
                        {
                            _selectedObjectInfoList.Add(new SelectedObjectInfo(anno, anno.GetText(), "Annotation", (int)anno.GetID()));
                        }
                        break;
                    }
                //ID模糊查找
                case "1+1":
                    {
                        foreach (SAnnotation item in _sviewControl.AnnotationManager.Annotations)
                        {
                            if (item.GetID().ToString().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item, item.GetText(), "Annotation", (int)item.GetID()));
                            }
                        }
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Same key scheme as the other searches, applied to hotspots. Each row's shape is the
        /// hotspot's hotspotImage, so selecting a row selects that image in the viewer.
        /// </summary>
        private void SearchHotspot()
        {
            if (_sviewControl == null)
            {
                return;
            }

            if (_sviewControl.SHotSpotManager == null)
            {
                return;
            }

            string contentText = comboBoxValue.Text;
  
            string searchTypeString = comboboxLookRule.SelectedIndex.ToString() + "+" + comboBoxSearchCondition.SelectedIndex.ToString();
            switch (searchTypeString)
            {
                case "0+0":
                    {
                        // An exact name match uses GetHotspot with the text, which yields at most
                        // one row.
                        SHotSpot hotspot = _sviewControl.SHotSpotManager.GetHotspot(contentText);
                        if (hotspot != null)
                        {
                            _selectedObjectInfoList.Add(new SelectedObjectInfo(hotspot.hotspotImage, hotspot.GetName(), "HotSpot", (int)hotspot.GetID()));
                        }
                        break;
                    }
                case "0+1":
                    {
                        foreach (SHotSpot item in _sviewControl.SHotSpotManager.GetAllHotSpotList())
                        {
                            if (item.GetName().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item.hotspotImage, item.GetName(), "HotSpot", (int)item.GetID()));
                            }
                        }
                        break;
                    }
                case "1+0":
                    {
                        ulong hotspotId;
                        if (!ulong.TryParse(contentText, out hotspotId))
                        {
                            break;
                        }
                        // An exact ID match scans the full hotspot list rather than looking the ID
                        // up, so every hotspot with that ID is listed.
                        foreach (SHotSpot item in _sviewControl.SHotSpotManager.GetAllHotSpotList())
                        {
                            if (item.GetID() == hotspotId)
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item.hotspotImage, item.GetName(), "HotSpot", (int)item.GetID()));
                            }
                        }
                        break;
                    }
                case "1+1":
                    {
                        foreach (SHotSpot item in _sviewControl.SHotSpotManager.GetAllHotSpotList())
                        {
                            if (item.GetID().ToString().Contains(contentText))
                            {
                                _selectedObjectInfoList.Add(new SelectedObjectInfo(item.hotspotImage, item.GetName(), "HotSpot", (int)item.GetID()));
                            }
                        }
                        break;
                    }

                default:
                    break;
            }
        }
    }
}
