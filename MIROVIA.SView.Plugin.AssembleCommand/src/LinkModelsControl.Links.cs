/*
 * The rest of LinkModelsControl: the links of the current target (a view, a story, an animation
 * process manager or one of its processes) kept in the viewer's SLinkManager. InitList(strTargetPath) reads
 * the objects linked to the target into the list, AddModel adds the selected models/notes,
 * SaveValue writes the list back as the target's links, SelectShapes selects the listed objects.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using MIROVIA.SView.SViewExtension.Link;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    public partial class LinkModelsControl
    {
        //关联目标：视图ID、故事ID、动画流程ID，或“流程ID|动画ID”
        private string _strTargetPath = "";

        /// <summary>
        /// 当前关联目标的类型（SLink.TargetType_*）
        /// </summary>
        private string GetTargetType()
        {
            if (_curView != null)
                return SLink.TargetType_View;
            if (_curStory != null)
                return SLink.TargetType_Story;
            if (_curAnimationProcessManager != null || _curAnimationProcess != null)
                return SLink.TargetType_Animation;
            return "";
        }

        /// <summary>
        /// 读取关联到目标的对象
        /// </summary>
        private void InitList(string strTargetPath)
        {
            _strTargetPath = strTargetPath;
            _bEdited = false;
            _originObjectDict.Clear();
            _objectList.Clear();

            string strTargetType = GetTargetType();
            foreach (SLink link in _viewControl.LinkManager.GetAllLinkList())
            {
                if (link.TargetType != strTargetType || link.TargetPath != strTargetPath)
                    continue;
                object linkedObject = null;
                if (link.SrcType == SLink.SrcType_Note)
                {
                    ulong createId = 0;
                    if (UInt64.TryParse(link.SrcPath, out createId))
                        linkedObject = _viewControl.AnnotationManager.GetAnnotation(createId);
                }
                else
                {
                    linkedObject = _viewControl.GetModelByPath(link.SrcPath);
                }
                if (linkedObject == null || _objectList.Contains(linkedObject))
                    continue;
                _objectList.Add(linkedObject);
                _originObjectDict[GetObjectKey(linkedObject)] = linkedObject;
            }
            FillModelList();

            //选择集变化时更新列表中的选中项
            if (_linkModelListener == null)
            {
                _linkModelListener = new LinkModelListener(this);
                _viewControl.Selector.AddListener(_linkModelListener);
            }
            if (!_bInitEventHandler)
            {
                _viewControl.UnDoManager.RestoreEvent += _pageListener.UndoRestoreEventHandler;
                _bInitEventHandler = true;
            }
            ButtonAvailableOrNot();
        }

        /// <summary>
        /// 对象的编号（与RemoveData比较时相同：模型的SVL ID，批注的创建ID）
        /// </summary>
        private int GetObjectKey(object linkedObject)
        {
            if (linkedObject is SModel)
                return ((SModel)linkedObject).GetSVLId();
            if (linkedObject is SAnnotation)
                return (int)((SAnnotation)linkedObject).GetCreateID();
            return 0;
        }

        private void FillModelList()
        {
            modelList.Items.Clear();
            for (int i = 0; i < _objectList.Count; ++i)
            {
                String strName = "";
                String strType = "";
                if (_objectList[i] is SModel)
                {
                    strType = "model";
                    strName = ((SModel)_objectList[i]).GetName();
                }
                else if (_objectList[i] is SAnnotation)
                {
                    strType = "note";
                    strName = ((SAnnotation)_objectList[i]).GetText();
                }

                ModelInfo info = new ModelInfo();
                info.index = (i + 1).ToString();
                info.srcType = strType;
                info.srcName = strName;
                info.srcObject = _objectList[i];
                info.targetName = _strTargetName;
                modelList.Items.Add(info);
            }
        }

        /// <summary>
        /// 把选中的模型、批注加入列表
        /// </summary>
        private void AddModel_Click(object sender, RoutedEventArgs e)
        {
            if (_viewControl == null || GetTargetType() == "")
                return;
            bool bAdded = false;
            foreach (SShape shape in _viewControl.Selector.GetShapes())
            {
                if ((shape is SModel || shape is SAnnotation) && !_objectList.Contains(shape))
                {
                    _objectList.Add(shape);
                    bAdded = true;
                }
            }
            if (bAdded)
            {
                FillModelList();
                _bEdited = true;
            }
            ButtonAvailableOrNot();
        }

        /// <summary>
        /// 用列表替换目标原有的关联
        /// </summary>
        private void SaveValue()
        {
            if (_viewControl == null || GetTargetType() == "")
                return;
            string strTargetType = GetTargetType();
            SLinkManager linkManager = _viewControl.LinkManager;
            linkManager.DeleteLinkByTarget(_strTargetPath, strTargetType);

            _originObjectDict.Clear();
            foreach (object linkedObject in _objectList)
            {
                if (linkedObject == null)
                    continue;
                string strSrcType;
                string strSrcPath;
                if (linkedObject is SAnnotation)
                {
                    strSrcType = SLink.SrcType_Note;
                    strSrcPath = ((SAnnotation)linkedObject).GetCreateID().ToString();
                }
                else
                {
                    strSrcType = linkedObject is SImage ? SLink.SrcType_Image : SLink.SrcType_Model;
                    strSrcPath = ((SModel)linkedObject).GetPath();
                }
                linkManager.AddLink(new SLink(strSrcType, strSrcPath, strTargetType, _strTargetPath, GetCondition(linkedObject)));
                _originObjectDict[GetObjectKey(linkedObject)] = linkedObject;
            }
            _bEdited = false;
        }

        /// <summary>
        /// 在视图中选中列表里选中的对象
        /// </summary>
        private void SelectShapes()
        {
            if (_viewControl == null)
                return;
            List<SShape> shapes = new List<SShape>();
            foreach (object item in modelList.SelectedItems)
            {
                ModelInfo info = item as ModelInfo;
                if (info != null && info.srcObject is SShape)
                    shapes.Add((SShape)info.srcObject);
            }
            _viewControl.Selector.SetShapes(shapes.ToArray());
            _viewControl.Refresh();
        }

        /// <summary>
        /// 有目标且有选中对象时可添加，列表有选中项时可删除
        /// </summary>
        private void ButtonAvailableOrNot()
        {
            bool bHasTarget = _viewControl != null && GetTargetType() != "";
            bool bCanAdd = bHasTarget && _viewControl.Selector != null && _viewControl.Selector.GetShapes().Count > 0;
            bool bCanDelete = bHasTarget && modelList.SelectedItems.Count > 0;
            AddModel.IsEnabled = bCanAdd;
            AddModel.Opacity = bCanAdd ? 1.0 : 0.5;
            DelModel.IsEnabled = bCanDelete;
            DelModel.Opacity = bCanDelete ? 1.0 : 0.5;
            ok.IsEnabled = bHasTarget;
        }
    }
}
