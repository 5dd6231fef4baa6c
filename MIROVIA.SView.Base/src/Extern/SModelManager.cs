/*
 * Edits the model tree of an SViewControl. It deletes, moves, adds, copies, replaces, renames,
 * transforms and materials SModel nodes, opens files, and loads models asynchronously through the
 * native viewer. Most edits follow the same path: clear the viewer's selection, keep
 * NativeShapeManager's cache in step (Cache for nodes entering the tree, UnCache for nodes leaving
 * it), run the change through CLIModelManager or the native viewer, then raise the matching event
 * with the affected model IDs. Operations that touch the native viewer directly take
 * viewControl.LockThis, the lock shared with the view control. Undo manager restore notifications
 * are routed back through these same methods, so listeners get the usual delete, insert and move
 * events during a restore. The scan-body helpers find or create a top-level child named "ScanBody"
 * and look up scan bodies beneath it.
 */
using MIROVIA.SView.Base.Utils;
using Log4N;
using M3DCLI;
using SyriNex;
using netoaster;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using UnDoCLI;

namespace MIROVIA.SView.Base.Extern
{
    public class SModelManager
    {
        /// <summary>
        /// 拖拽器类型（传给 DraggerManager.BindDragger 的 DrggerType）
        /// </summary>
        public enum DraggerType
        {
            /// <summary>
            /// The numeric values matter because the summary ties them to BindDragger's integer
            /// argument, so keep them fixed when adding or reordering members.
            /// </summary>
            DraggerType_FreeMove = 0,
            DraggerType_FreeRotate = 1,
            DraggerType_FreeRotate_Twirl = 2,
            DraggerType_FreeRotate_Ball = 3
        }

        /// <summary>
        /// 拖拽器参考点（传给 DraggerManager.BindDragger 的 iAxisType，默认值1为模型）
        /// </summary>
        public enum DraggerReferencePointType
        {
            ReferencePoint_WorldCenter = 0,
            ReferencePoint_Model = 1,
            ReferencePoint_MassCenter = 2
        }

        /// <summary>
        /// Set by the constructor or the ViewControl setter. If the constructor receives null, both
        /// this field and cliModelManager stay null, and the editing methods dereference them
        /// without checking.
        /// </summary>
        private SViewControl viewControl = null;
        private CLIModelManager cliModelManager = null;
        /// <summary>
        /// Delete, before-move, before-replace and replace-children listeners are called before the
        /// tree changes; insert, paste, after-move, after-replace, rename and set-material
        /// listeners are called after the change has been made.
        /// </summary>
        public event DeleteModelHandler deleteEvent;
        public event InsertModelHandler insertEvent;
        public event PasteModelHandler pasteEvent;
        public event BeforeMoveModelHandler beforeMoveEvent;
        public event AfterMoveModelHandler afterMoveEvent;
        public event BeforeReplaceModelHandler beforeReplaceEvent;
        public event AfterReplaceModelHandler afterReplaceEvent;
        public event ReplaceChildrenHandler replaceChildrenEvent;
        public event RenameModelHandler renameModelEvent;
        public event SetColorHandler setColorEvent;
        public event SetMaterialHandler setMaterialEvent;
        /// <summary>
        /// Creates the CLI manager over the view control's native viewer and subscribes to the undo
        /// manager's RestoreEvent, so undo restores are replayed through UndoRestoreEventHandler.
        /// </summary>
        public SModelManager(SViewControl viewControl)
        {
            if (viewControl != null)
            {
                this.cliModelManager = new CLIModelManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
                this.ViewControl.UnDoManager.RestoreEvent += new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }
        /// <summary>
        /// Unsubscribing with a freshly built delegate works because C# delegate removal matches on
        /// target object and method, not on delegate instance.
        /// </summary>
        ~SModelManager()
        {
            if (this.ViewControl != null)
            {
                this.ViewControl.UnDoManager.RestoreEvent -= new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }

        }
        public SViewControl ViewControl
        {
            get
            {
                return this.viewControl;
            }
            set
            {
                this.viewControl = value;
            }
        }
        #region 传值修改
        /// <summary>
        /// 删除模型
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        /// <remarks>一次操作</remarks>
        public bool Delete(SModel model)
        {
            bool result = false;
            // The lock serialises this delete with the other viewer operations that take LockThis,
            // such as the asynchronous load and remove methods.
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null && model != null)
                {
                    List<ulong> ids = new List<ulong>();
                    ids.Add(model.GetID());
                    // Listeners are told before anything is removed, while the model is still
                    // cached in NativeShapeManager and still in the tree.
                    if (deleteEvent != null)
                        deleteEvent(ids);
                    this.viewControl.Selector.Clear();
                    // The cache entry is removed before the native delete, so a failed delete
                    // still leaves the model uncached.
                    this.viewControl.NativeShapeManager.UnCache((SShape)model);
                    result = this.cliModelManager.Delete(model);
                }
            }
            return result;
        }
        /// <summary>
        ///  删除模型
        /// </summary>
        /// <param name="modelList"></param>
        /// <returns></returns>
        /// <remarks>多次操作</remarks>
        public bool Delete(List<SModel> modelList)
        {
            // Returns only the outcome of the last non-null model's delete, so earlier failures
            // are hidden. For example, with [a, b], if a fails and b succeeds the result is true.
            // A null or empty list returns false and raises no event.
            bool result = false;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null && modelList != null && modelList.Count > 0)
                {
                    this.viewControl.Selector.Clear();
                    List<ulong> ids = new List<ulong>();
                    // IDs are gathered first so that one deleteEvent covers the whole batch; null
                    // entries are skipped here and in the delete loop below.
                    for (int i = 0; i < modelList.Count; i++)
                    {
                        if (modelList[i] != null)
                        {
                            ids.Add(modelList[i].GetID());
                        }
                    }
                    if (deleteEvent != null)
                        deleteEvent(ids);
                    for (int i = 0; i < modelList.Count;i++)
                    {
                        if (modelList[i] != null)
                        {
                            this.viewControl.NativeShapeManager.UnCache((SShape)modelList[i]);
                            result = this.cliModelManager.Delete(modelList[i]);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 设置模型变换
        /// </summary>
        /// <param name="model"></param>
        /// <param name="plcMatrix"></param>
        /// <param name="transformSpace"></param>
        public void SetTransform(SModel model, Matrix3x4 plcMatrix, int transformSpace = 1)
        {
            if (model != null)
            {
                this.cliModelManager.SetTransform(model, plcMatrix, transformSpace);
            }
        }
        /// <summary>
        ///  设置本地位置
        /// </summary>
        /// <param name="model"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public void SetPosition(SModel model, float x, float y, float z)
        {
            // Only the translation of a fresh Matrix3x4 is set before it is applied in space 1
            // through SetTransform.
            Vector3 plcTranslataion = new Vector3(x,y,z);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetTranslation(plcTranslataion);
            this.SetTransform(model, plcMatrix, 1);
        }
        /// <summary>
        ///  设置本地旋转
        /// </summary>
        /// <param name="model"></param>
        /// <param name="axisX"></param>
        /// <param name="aixsY"></param>
        /// <param name="axiyZ"></param>
        /// <param name="angle"></param>
        public void SetRotation(SModel model, float axisX, float aixsY, float axiyZ, float angle)
        {
            // The angle comes first and the axis second in the Quaternion constructor; the
            // rotation is converted to a matrix so that it can go through the same SetTransform
            // path as translation and scale.
            Quaternion quaternion = new Quaternion(angle, new Vector3(axisX, aixsY, axiyZ));
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetRotation(quaternion.RotationMatrix());
            this.SetTransform(model, plcMatrix, 1);
        }
        /// <summary>
        /// 设置材质
        /// </summary>
        /// <param name="model"></param>
        /// <param name="material"></param>
        public void SetMaterial(SModel model, SMaterial material)
        {
            // Nothing happens when either argument is null. The listener is called only after the
            // material has been applied.
            if (model == null || material == null)
            {
                return;
            }
            model.SetMaterial(material);
            if (setMaterialEvent != null)
                setMaterialEvent(model.GetID());
        }
        /// <summary>
        ///  设置本地缩放
        /// </summary>
        /// <param name="model"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="scaleZ"></param>
        public void SetScale(SModel model, float scaleX, float scaleY, float scaleZ)
        {
            // Same pattern as SetPosition, but only the scale part of the matrix is set.
            Vector3 plcScale = new Vector3(scaleX, scaleY, scaleZ);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetScale(plcScale);
            this.SetTransform(model, plcMatrix, 1);
        }
        /// <summary>
        ///  设置世界坐标位置
        /// </summary>
        /// <param name="model"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public void SetWorldPosition(SModel model, float x, float y, float z)
        {
            // Identical to SetPosition except that it uses transform space 2.
            Vector3 plcTranslataion = new Vector3(x, y, z);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetTranslation(plcTranslataion);
            this.SetTransform(model, plcMatrix, 2);
        }
        /// <summary>
        ///  设置世界坐标旋转
        /// </summary>
        /// <param name="model"></param>
        /// <param name="axisX"></param>
        /// <param name="aixsY"></param>
        /// <param name="axiyZ"></param>
        /// <param name="angle"></param>
        public void SetWorldRotation(SModel model, float axisX, float aixsY, float axiyZ, float angle)
        {
            // Identical to SetRotation except that it uses transform space 2.
            Quaternion quaternion = new Quaternion(angle, new Vector3(axisX, aixsY, axiyZ));
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetRotation(quaternion.RotationMatrix());
            this.SetTransform(model, plcMatrix, 2);
        }
        /// <summary>
        /// 设置世界坐标缩放
        /// </summary>
        /// <param name="model"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="scaleZ"></param>
        public void SetWorldScale(SModel model, float scaleX, float scaleY, float scaleZ)
        {
            // Identical to SetScale except that it uses transform space 2.
            Vector3 plcScale = new Vector3(scaleX, scaleY, scaleZ);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetScale(plcScale);
            this.SetTransform(model, plcMatrix, 2);
        }

        /// <summary>
        /// 移动模型
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        /// <remarks>一次操作</remarks>
        public bool MoveTo(SModel model, SModel parentModel)
        {
            // model must be non-null because GetID runs before any check. beforeMoveEvent fires
            // even if the move then fails, while afterMoveEvent fires only when
            // CLIModelManager.MoveTo succeeds.
            this.viewControl.Selector.Clear();
            ulong id = model.GetID();
            List<ulong> ids = new List<ulong>();
            ids.Add(id);
            if (beforeMoveEvent != null)
                this.beforeMoveEvent(ids);
            bool result = this.cliModelManager.MoveTo(model, parentModel);
            if (result)
            {
                List<ulong> movedIds = new List<ulong>();
                movedIds.Add(model.GetID());
                if (this.afterMoveEvent != null)
                    this.afterMoveEvent(movedIds);
            }
            return result;
        }
        /// <summary>
        /// 移动模型
        /// </summary>
        /// <param name="modelList"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        /// <remarks>多次操作</remarks>
        public bool MoveTo(List<SModel> modelList, SModel parentModel)
        {
            // Returns true only if every model moved. For example, with 3 models of which 2
            // succeed, movedIds.Count is 2 against 3 and the result is false. An empty list gives
            // 0 == 0, which is true. The list and its entries must be non-null.
            bool result = false;
            this.viewControl.Selector.Clear();
            List<ulong> ids = new List<ulong>();
            for (int i = 0; i < modelList.Count; i++)
            {
                ids.Add(modelList[i].GetID());
            }
            if (this.beforeMoveEvent != null)
                this.beforeMoveEvent(ids);
            List<ulong> movedIds = new List<ulong>();
            for (int i = 0; i < modelList.Count; i++)
            {
                if (this.cliModelManager.MoveTo(modelList[i], parentModel))
                {
                    movedIds.Add(modelList[i].GetID());
                }
            }
            // afterMoveEvent is raised once with only the IDs that actually moved, even when that
            // list is partial or empty.
            if (this.afterMoveEvent != null)
                this.afterMoveEvent(movedIds);
            result = movedIds.Count == modelList.Count;
            return result;
        }
        /// <summary>
        ///  添加到模型
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        public bool AddTo(SModel model, SModel parentModel)
        {
            // The model is cached before the move is attempted, so the cache entry remains even if
            // MoveTo fails. Listeners receive -1 instead of a position.
            this.viewControl.Selector.Clear();
            if (model != null)
            {
                this.viewControl.NativeShapeManager.Cache(model);
            }
            bool result = this.cliModelManager.MoveTo(model, parentModel);
            if (result)
            {
                if (this.insertEvent != null)
                    this.insertEvent(-1, model.GetID());
            }
            return result;
        }
        /// <summary>
        /// iIndex is only passed to insertEvent listeners and is not given to MoveTo, so where the
        /// native tree places the model is up to MoveTo. The undo handler uses this overload to
        /// report the restored position.
        /// </summary>
        public bool AddTo(int iIndex, SModel model, SModel parentModel)
        {
            this.viewControl.Selector.Clear();
            if (model != null)
            {
                this.viewControl.NativeShapeManager.Cache(model);
            }
            bool result = this.cliModelManager.MoveTo(model, parentModel);
            if (result)
            {
                if (this.insertEvent != null)
                    this.insertEvent(iIndex, model.GetID());
            }
            return result;
        }
        /// <summary>
        ///  添加到模型
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddSmodelTo(SModel model, SModel parentModel)
        {
            // Edits the tree directly with RemoveChild and AddChild instead of going through
            // CLIModelManager, and it always returns true. Both model and parentModel must be
            // non-null, because GetParent and AddChild are called on them without checks.
            this.viewControl.Selector.Clear();
            if (model != null)
            {
                this.viewControl.NativeShapeManager.Cache(model);
            }
            var oldparent = model.GetParent();
            if (oldparent != null)
                oldparent.RemoveChild(model);
            parentModel.AddChild(model);
            if (this.insertEvent != null)
                this.insertEvent(-1, model.GetID());
            return true;
        }
        /// <summary>
        /// 添加到临时区
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        /// <remarks>异常：1.model为空 2.model不是Top模型</remarks>
        public bool AddToTemp(SModel model)
        {
            // Any exception from clearing the selection is swallowed, so caching and the temp-area
            // add still go ahead.
            try
            {
                this.viewControl.Selector.Clear();
            }
            catch(Exception)
            {
            }


            if (model != null)
            {
                this.viewControl.NativeShapeManager.Cache(model);              
            }
            return this.cliModelManager.AddToTemp(model);
        }
        /// <summary>
        ///  从临时区删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        /// <remarks>异常：1.model为空 2.model不在临时区</remarks>
        public bool DeleteFromTemp(SModel model)
        {
            // Only this model is removed from the selection rather than clearing all of it,
            // because the model is leaving the scene while other selections stay valid.
            bool ret = false;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null && model != null)
                {
                    this.viewControl.Selector.RemoveShape(model);
                    this.viewControl.NativeShapeManager.UnCache(model);
                    ret = this.cliModelManager.DeleteFromTemp(model);
                }
            }

            return ret;
        }
        /// <summary>
        /// 复制到
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        public SModel CopyTo(SModel model, SModel parentModel)
        {

            // Caching and pasteEvent happen only when the copy succeeds. A failed copy returns
            // null with no event.
            SModel newModel = null;
            this.viewControl.Selector.Clear();
            newModel = this.cliModelManager.CopyTo(model, parentModel);
            if (newModel != null)
            {
                this.viewControl.NativeShapeManager.Cache(newModel);
                List<ulong> ids = new List<ulong>();
                ids.Add(newModel.GetID());
                if (this.pasteEvent != null)
                    this.pasteEvent(ids);
            }
            return newModel;
        }
        /// <summary>
        /// 复制到
        /// </summary>
        /// <param name="modelList"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        public List<SModel> CopyTo(List<SModel> modelList, SModel parentModel)
        {
            // Failed copies are dropped, so the returned list can be shorter than modelList and
            // cannot be matched to it by position. pasteEvent fires once, even if no copy
            // succeeded.
            List<SModel> newModels = new List<SModel>();

            this.viewControl.Selector.Clear();
            for (int i = 0; i < modelList.Count; i++)
            {
                SModel newModel = this.cliModelManager.CopyTo(modelList[i], parentModel);
                if (newModel != null)
                {
                    this.viewControl.NativeShapeManager.Cache(newModel);
                    newModels.Add(newModel);
                }
            }
            List<ulong> ids = new List<ulong>();
            for (int i = 0; i < newModels.Count; i++)
            {
                ids.Add(newModels[i].GetID());
            }
            if (this.pasteEvent != null)
                this.pasteEvent(ids);
            return newModels;
        }
        /// <summary>
        /// 增加到
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        public SModel AddTo(string fileName, SModel parentModel)
        {
            // Loads the file under parentModel. The new model is cached and reported with index -1
            // only if loading returned a model.
            this.viewControl.Selector.Clear();
            SModel newModel = this.cliModelManager.AddTo(fileName, parentModel);
            if (newModel != null)
            {
                this.viewControl.NativeShapeManager.Cache(newModel);
                if (this.insertEvent != null)
                    this.insertEvent(-1, newModel.GetID());
            }
            return newModel;
        }
        /// <summary>
        /// 当前文件另存为
        /// </summary>
        /// <param name="model"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool SaveTo(SModel model, string filePath)
        {
            // Returns false without calling native code when the model is null or the path is null
            // or empty.
            bool bRet = false; 
            if (model != null && !string.IsNullOrEmpty(filePath))
            {
                bRet = this.cliModelManager.SaveTo(model, filePath);
            }
            return bRet;
        }
        /// <summary>
        /// 替代
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public SModel ReplaceWith(SModel model, string fileName)
        {
            // model must be non-null because its ID goes to beforeReplaceEvent before the
            // replacement is attempted. afterReplaceEvent carries the new model's ID, and only
            // when the replacement succeeded.
            this.viewControl.Selector.Clear();
            if(beforeReplaceEvent!=null)
                beforeReplaceEvent(model.GetID());
            SModel newModel = this.cliModelManager.ReplaceWith(model, fileName);
            if (newModel != null)
            {
                this.viewControl.NativeShapeManager.Cache(newModel);
                if (afterReplaceEvent != null)
                    afterReplaceEvent(newModel.GetID());
            }
            return newModel;
        }
        /// <summary>
        /// 替代
        /// </summary>
        /// <param name="replaceModel"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public SModel ReplaceWith(SModel replaceModel, SModel model)
        {
            // Swaps replaceModel for model at the same position under the same parent. For
            // example, if replaceModel is child 2 of P, it is removed and model is inserted at
            // index 2.
            this.viewControl.Selector.Clear();
            if(model !=null  && replaceModel !=null)
            {
                int index =0;
                // The index is read before RemoveChild, because the old position cannot be found
                // once the child is gone. It defaults to 0 when there is no parent.
                var parent = replaceModel.GetParent();
                if (parent != null)
                    index = parent.GetIndex(replaceModel);
                if (this.beforeReplaceEvent != null)
                    this.beforeReplaceEvent(replaceModel.GetID());
                this.viewControl.NativeShapeManager.UnCache(replaceModel);
                // If replaceModel has no parent, nothing is inserted, yet model is still cached,
                // afterReplaceEvent still fires, and model is returned.
                if (parent != null)
                {
                    parent.RemoveChild(replaceModel);
                    parent.InsertChild(model, index);
                }
                this.viewControl.NativeShapeManager.Cache(model);
                if (this.afterReplaceEvent != null)
                    this.afterReplaceEvent(model.GetID());
            }

            return model;
        }
        /// <summary>
        /// 批量替换子节点
        /// </summary>
        /// <param name="parentModel"></param>
        /// <param name="models"></param>
        public void ReplaceWith(SModel parentModel, List<SModel> models)
        {
            // Listeners get the parent ID and the new children before any old child is removed.
            this.viewControl.Selector.Clear();
            if(parentModel !=null && models != null)
            {
                if (this.replaceChildrenEvent != null)
                    this.replaceChildrenEvent(parentModel.GetID(), models);
                ArrayList children = parentModel.GetChildren();
                if (children != null)
                {
                    // The loop runs over a snapshot array, so removing children from parentModel
                    // while iterating cannot change the sequence being walked.
                    var _chldren = children.ToArray();
                    foreach (SModel model in _chldren)
                    {
                        this.viewControl.NativeShapeManager.UnCache(model);
                        parentModel.RemoveChild(model);
                    }
                       
                }
                // New children are appended in list order, and each is cached right after it is
                // attached.
                foreach (var child in models)
                {
                    parentModel.AddChild(child);
                    this.viewControl.NativeShapeManager.Cache(child);
                }
            }
        }
        /// <summary>
        /// 程序创建顶级模型
        /// </summary>
        /// <returns></returns>
        public SModel CreateTopModel()
        {
            // Creates the top model through the locked asynchronous path, then returns whatever
            // the view control now reports as its top model.
            this.AsynAddTopModel();
            return this.viewControl.GetTopModel();
        }
        /// <summary>
        /// 程序创建模型
        /// </summary>
        /// <returns></returns>
        /// <remarks>需要将返回的模型加入穿件到SView文件中</remarks>
        public SModel CreateModel()
        {
            return this.cliModelManager.CreateModel();
        }
        /// <summary>
        /// 程序创建图片
        /// </summary>
        /// <returns></returns>
        /// <remarks>需要将返回的模型加入穿件到SView文件中</remarks>
        public SImage CreateImage()
        {
            return this.cliModelManager.CreateImage();
        }
        /// <summary>
        /// 设置扩展信息
        /// </summary>
        /// <param name="model"></param>
        public void SetExtendInfoManager(SModel model)
        {
            this.cliModelManager.SetExtendInfoManager(model);
        }
        /// <summary>
        ///  重命名
        /// </summary>
        /// <param name="model"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ReName(SModel model, string name)
        {
            // renameModelEvent fires only when the native rename reports success.
            bool result = this.cliModelManager.ReName(model, name);
            if (result)
            {
                if (this.renameModelEvent != null)
                    this.renameModelEvent(model.GetID());
            }
            return result;
        }
        /// <summary>
        /// Replaces the whole scene from an in-memory buffer. The cache is cleared first, then the
        /// new top model is cached after the open. Unlike the path overload, ReadFilePath is not
        /// updated.
        /// </summary>
        public void AsynOpenFile(ReadParameter readParameter)
        {
            lock (this.viewControl.LockThis)
            {
            this.viewControl.NativeShapeManager.Clear();
            var buffer = readParameter.GetByteBuffer();
            unsafe
            {
                // fixed pins the managed array so the native OpenFile receives a stable pointer
                // for the length of the call. An empty buffer throws IndexOutOfRangeException at
                // &buffer[0].
                fixed (byte* pFile = &buffer[0])
                {
                    this.viewControl.GetNViewer().OpenFile((sbyte*)pFile, buffer.Length);
                }
            }

            this.viewControl.NativeShapeManager.Cache(this.viewControl.GetNViewer().GetTopModel());
            }
        }
        /// <summary>
        /// 异步加载顶级模型
        /// </summary>
        /// <returns></returns>
        /// <remarks>异常：1.模型已存在，添加失败 2.添加异常</remarks>
        private bool AsynAddTopModel()
        {
            // Creates the top model in the native viewer and caches it under LockThis. It is
            // called from CreateTopModel and from AsynGetModel when no top model exists yet.
            bool result = false;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null)
                {
                    this.viewControl.GetNViewer().AsynCreateTopModel();
                    this.viewControl.NativeShapeManager.Cache(this.viewControl.GetTopModel());
                }
            }
            return result;
        }
        /// <summary>
        /// 异步创建模型
        /// </summary>
        /// <returns></returns>
        public SModel AsynCreateModel()
        {
            // Returns null when the viewer is missing. Otherwise the created model is cached
            // before it is handed back.
            SModel resultModel = null;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null)
                {
                    resultModel = this.viewControl.GetNViewer().AsynCreateModel();
                    this.viewControl.NativeShapeManager.Cache(resultModel);
                }
            }
            return resultModel;
        }
        /// <summary>
        /// 异步移除模型
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        /// <remarks>异常：1.1 索引目录未创建，缺少.sviewTmp文件后台操作异常</remarks>
        public bool AsynRemoveModel(SModel model)
        {
            // Order matters here. Listeners are told first, then the selection is cleared and the
            // model uncached, then the native removal runs, and only after that does model.Clear()
            // empty the managed object.
            bool result = false;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null && model != null)
                {
                    List<ulong> ids = new List<ulong>();
                    ids.Add(model.GetID());
                    if (deleteEvent != null)
                        deleteEvent(ids);
                    LogHelper.WriteLog("AsynRemoveModel step0");
                    this.viewControl.Selector.Clear();
                    this.viewControl.NativeShapeManager.UnCache(model);
                    result = this.viewControl.GetNViewer().AsynRemoveModel(model);
                    model.Clear();
                    LogHelper.WriteLog("AsynRemoveModel step1");
                }
            }
            return result;
        }
        /// <summary>
        /// 异步移除模型
        /// </summary>
        /// <param name="models"></param>
        /// <returns></returns>
        public bool AsynRemoveModel(List<SModel> models)
        {
            // Every entry must be non-null because GetID is called on each. The result reflects
            // only the last model's removal, and a single deleteEvent covers the whole list.
            bool result = false;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null && models != null && models.Count >= 1)
                {
                    this.viewControl.Selector.Clear();
                    List<ulong> ids = new List<ulong>();
                    for (int i = 0; i < models.Count; i++)
                    {
                        ids.Add(models[i].GetID());
                    }
                    if (deleteEvent != null)
                        deleteEvent(ids);
                    LogHelper.WriteLog("AsynRemoveModels step0");
                    for (int i = 0; i < models.Count; i++)
                    {
                        this.viewControl.NativeShapeManager.UnCache(models[i]);
                        result = this.viewControl.GetNViewer().AsynRemoveModel(models[i]);
                        models[i].Clear();
                    }
                    LogHelper.WriteLog("AsynRemoveModels step1");
                }
            }
            return result;
        }
        /// <summary>
        /// 异步增加模型到指定模型
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        /// <remarks>异常：1.模型存在</remarks>
        public bool AsynAddModelInLast(SModel model, SModel parentModel = null)
        {
            // parentModel defaults to null and is passed straight to the viewer. The model is
            // cached whether or not AsynAddModel succeeds.
            bool result = false;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetNViewer() != null && model != null)
                {
                    result = this.viewControl.GetNViewer().AsynAddModel(parentModel, model);
                    this.viewControl.NativeShapeManager.Cache(model);
                }
            }
            return result;
        }
        /// <summary>
        ///  异步从文件或者缓存中获取模型
        /// </summary>
        /// <param name="readParameter"></param>
        public SModel AsynGetModel(ReadParameter readParameter)
        {
            // Ensures a top model exists before loading. Read type 3 loads from the file path and
            // read type 1 from the in-memory buffer. Any other type returns null.
            SModel model = null;
            lock (this.viewControl.LockThis)
            {
                if (this.viewControl.GetTopModel() == null)
                {
                    this.AsynAddTopModel();
                }
                if (readParameter.GetReadType() == 3)//.svz
                {
                    model = this.viewControl.GetNViewer().AsynGetModel(readParameter.GetfilePath());
                }
                else if (readParameter.GetReadType() == 1)//从内存
                {
                    var buffer = readParameter.GetByteBuffer();
                    unsafe
                    {
                        // The buffer is pinned for the duration of the native call, and an empty
                        // buffer throws at &buffer[0].
                        fixed (byte* pFile = &buffer[0])
                        {
                            model = this.viewControl.GetNViewer().AsynGetModel((sbyte*)pFile, buffer.Length);
                        }
                    }
                }
            }
            return model;
        }
        /// <summary>
        ///  IO线程异步获取模型
        /// </summary>
        /// <param name="fileBuffer"></param>
        /// <param name="bufferLength"></param>
        public unsafe void AsynSetFillModelBuffer(byte* fileBuffer, int bufferLength)
        {
            // The caller owns fileBuffer and must keep it valid for the call. It is only
            // reinterpreted as sbyte* for the native signature.
            lock (this.viewControl.LockThis)
            {
                this.viewControl.GetNViewer().SetAsynFillModelBuffer((sbyte*)fileBuffer, bufferLength);
            }
        }
        /// <summary>
        /// 异步打开文件
        /// </summary>
        /// <param name="filePath"></param>
        public void AsynOpenFile(string filePath)
        {
            // Clears the cache, opens the file, records the path in ReadFilePath and caches the
            // new top model, all under one lock. SectionReader later reads ReadFilePath to find
            // the section data for this file.
            lock (this.viewControl.LockThis)
            {
                this.viewControl.NativeShapeManager.Clear();
                this.viewControl.GetNViewer().OpenFile(filePath);
                this.viewControl.ReadFilePath = filePath;
                this.viewControl.NativeShapeManager.Cache(this.viewControl.GetNViewer().GetTopModel());
            }
        }

        /// <summary>
        /// 加载属性
        /// </summary>
        public  void LoadAttribute()
        {
            // When the view control reports low memory, a warning toast is shown and the attribute
            // load is skipped entirely.
            if (!viewControl.IsMemoryRich())
            {
                string kind = ControlResource.FindString("Warning");
                UIHelper.ShowWarning(this.viewControl, (string)Application.Current.FindResource("Memory_Warning_stop_Fill_model"), kind, ToasterPosition.BottomCenter, ToasterAnimation.FadeIn, 10.0);
                return;
            }
            // Any exception from the native load is swallowed and replaced by a warning toast, so
            // callers never see the failure.
            try
            {
                this.viewControl.GetNViewer().LoadAttribute();
            }
            catch (Exception)
            {
                string kind = ControlResource.FindString("Memory_Warning_stop_model");
                UIHelper.ShowWarning(this.viewControl, (string)Application.Current.FindResource("Warning"), kind, ToasterPosition.BottomCenter, ToasterAnimation.FadeIn, 10.0);
            }

        }
        /// <summary>
        /// 获取属性
        /// </summary>
        /// <returns></returns>
        public bool GetHasAttribute()
        {
            return viewControl.GetNViewer().IsLoadAttribute();
        }
        /// <summary>
        /// 获取Shape对应的顶级子节点Model
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public SModel GetModel(SShape shape)
        {
            // Resolves a picked face or edge to its model in two cache lookups. For example, a
            // face with body ID 42 leads to GetShape(42) as SBody; if that body's model ID is 7,
            // GetShape(7) as SModel is returned. Other shape types keep -1 and return null, and so
            // does a body or model that is not cached.
            int bodyId = -1;
            SFace face = shape as SFace;
            if (face != null)
            {
                bodyId = face.GetBodyId();
            }
            SEdge edge = shape as SEdge;
            if (edge != null)
            {
                bodyId = edge.GetBodyId();
            }
            if (bodyId == -1)
            {
                return null;
            }
            SBody body = this.viewControl.NativeShapeManager.GetShape((ulong)bodyId) as SBody;
            if (body != null)
            {
                int modelId = body.GetModelId();
                return this.viewControl.NativeShapeManager.GetShape((ulong)modelId) as SModel;
            }
            return null;
        }

        /// <summary>
        /// Replays undo restores as ordinary edits. On EndRestore, Delete operations go through
        /// Delete, Create operations through AddTo with the recorded index, and Move operations are
        /// reparented directly. Their IDs are collected so that one afterMoveEvent covers the whole
        /// batch; it fires even when the batch is empty. On BeforeRestore, only Move IDs are
        /// collected for a single beforeMoveEvent.
        /// </summary>
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            if (e.RestoreEvent == CLIRestoreEvent.EndRestore)
            {
                List<ulong> modelIds = new List<ulong>();
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData opd = (CLIRestoreOperationData)e.OperationDataA[i];
                    if (opd.SObject is SModel)
                    {
                        if (opd.ParentSObject is SModel)
                        {
                            if (opd.OperationType == CLIOperationType.Delete)
                            {
                                this.Delete((SModel)opd.SObject);
                            }
                            else if (opd.OperationType == CLIOperationType.Create)
                            {
                                this.AddTo(opd.SObjectIndex, (SModel)opd.SObject, (SModel)opd.ParentSObject);
                            }
                            else if (opd.OperationType == CLIOperationType.Move)
                            {
                                // Reparents in place, from ParentSObject to NewParentSObject at
                                // SObjectIndex, without going through MoveTo, so no per-model move
                                // events are raised here.
                                var moveModel = (SModel)opd.SObject;
                                ((SModel)opd.ParentSObject).RemoveChild(moveModel);
                                ((SModel)opd.NewParentSObject).InsertChild(moveModel, opd.SObjectIndex);
                                modelIds.Add(moveModel.GetID());
                            }
                        }
                        // This check sits outside the parent check, so Edit operations are handled
                        // whenever the object is an SModel, whatever the parent is.
                        if (opd.OperationType == CLIOperationType.Edit)
                        {
                            var renameModel = (SModel)opd.SObject;
                            // The name is read before reloading so that renameModelEvent fires
                            // only when the reload actually changed it.
                            string oldName = renameModel.GetName();
                            //重新加载
                            renameModel.ReLoad(false);
                            renameModel.InitProperties();
                            string newName = renameModel.GetName();
                            if (oldName != newName)
                            {
                                if (this.renameModelEvent != null)
                                    this.renameModelEvent(renameModel.GetID());
                            }
                        }
                    }
                }
                if (this.afterMoveEvent != null)
                    this.afterMoveEvent(modelIds);
            }
            else if (e.RestoreEvent == CLIRestoreEvent.BeforeRestore)
            {
                List<ulong> modelIds = new List<ulong>();
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData opd = (CLIRestoreOperationData)e.OperationDataA[i];
                    if (opd.SObject is SModel)
                    {
                        if (opd.ParentSObject is SModel)
                        {
                            if (opd.OperationType == CLIOperationType.Move)
                            {
                                // The selection is cleared before the moved models leave their
                                // current parents.
                                this.viewControl.Selector.Clear();
                                SModel moveModel = opd.SObject as SModel;
                                modelIds.Add(moveModel.GetID());
                            }
                        }
                    }
                }
                if (this.beforeMoveEvent != null)
                    this.beforeMoveEvent(modelIds);
            }
        }
        /// <summary>
        /// 调试模型移动
        /// </summary>
        /// <param name="model"></param>
        /// <param name="srcParentModel"></param>
        /// <param name="targetParentModel"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public bool MoveRestore(SModel model, SModel srcParentModel, SModel targetParentModel, int iIndex)
        {
            // Reparents directly at iIndex, then calls ClearCommandHistoryManager on the CLI
            // manager. No move events are raised, and the result is always true.
            this.viewControl.Selector.Clear();
            srcParentModel.RemoveChild(model);
            targetParentModel.InsertChild(model, iIndex);
            this.cliModelManager.ClearCommandHistoryManager();
            return true;
        }
        #endregion
        #region 添加
        /// <summary>
        /// 获取所有子模型
        /// </summary>
        /// <returns></returns>
        public List<SModel> GetAllModels()
        {
            // Returns the whole tree in depth-first pre-order with the top model first. For
            // example, Top with children A (which has child A1) and B gives [Top, A, A1, B].
            // Returns null when there is no top model.
            List<SModel> models = null;
            var topModel = this.viewControl.GetTopModel();
            if (topModel == null)
            {
                return null;
            }
            models = new List<SModel>();
            models.Add(topModel);
            this.GetAllChildrenModels(topModel, ref models);
            return models;
        }
        /// <summary>
        /// 获取父节点下的所有节点
        /// </summary>
        /// <param name="parentModel"></param>
        /// <param name="models"></param>
        public void GetAllChildrenModels(SModel parentModel, ref List<SModel> models)
        {
            // Appends to the caller's list instead of building a new one. Null children are
            // skipped, and recursion depth equals tree depth.
            if (parentModel == null)
            {
                return;
            }
            ArrayList arrayList = parentModel.GetChildren();
            if (arrayList == null)
            {
                return;
            }
            for (int i = 0; i < arrayList.Count; i++)
            {
                SModel temp = (SModel)arrayList[i];
                if (temp != null)
                {
                    models.Add(temp);
                    this.GetAllChildrenModels(temp, ref models);
                }
            }
        }
        /// <summary>
        /// 删除模型树中所有存在的扫描
        /// </summary>
        public void RemoveAllScanBody()
        {
            // Deletes only the first direct child of the top model whose name is exactly
            // "ScanBody", along with its subtree. It goes through viewControl.ModelManager.Delete,
            // so deleteEvent and uncaching apply.
            if (this.viewControl == null || this.viewControl.ModelManager == null)
            {
                return;
            }
            var topModel = this.viewControl.GetTopModel();
            if (topModel == null)
            {
                return;
            }
            SModel body = null;
            ArrayList child = topModel.GetChildren();
            if (child.Count > 0)
            {
                foreach (SModel model in child)
                {
                    // string.Equals is an ordinal, case-sensitive comparison, so "scanbody" does
                    // not match.
                    if (model.GetName().Equals("ScanBody"))
                    {
                        body = model;
                        break;
                    }
                }
            }
            if (body != null)
            {
                this.viewControl.ModelManager.Delete(body);
            }
        }
        /// <summary>
        /// 创建扫描模型根节点，不存在就创建，存在就返回
        /// </summary>
        /// <returns></returns>
        public SModel CreateScanBodyRoot()
        {
            // Find-or-create. An existing top-level "ScanBody" child is returned as is. Otherwise
            // a new model is named, given the default material, and attached under the top model
            // via AddTo, which caches it and raises insertEvent. Returns null when there is no top
            // model.
            SModel scanRoot = null;
            var model = this.viewControl.GetTopModel();
            if (model == null)
            {
                return scanRoot;
            }
            ArrayList child = model.GetChildren();
            if (child != null && child.Count > 0)
            {
                foreach (SModel tmp in child)
                {
                    if (tmp.GetName().Equals("ScanBody"))
                    {
                        scanRoot = tmp;
                        break;
                    }
                }
            }
            if (scanRoot == null)
            {
                scanRoot = this.viewControl.ModelManager.CreateModel();
                scanRoot.SetName("ScanBody");
                scanRoot.SetMaterial((SMaterial)this.viewControl.ResourceManager.DefaultMaterial);
                this.viewControl.ModelManager.AddTo(scanRoot, model);
            }
            return scanRoot;
        }
        /// <summary>
        /// 判断顶级模型下是否存在某个扫描体
        /// </summary>
        /// <param name="scanBody"></param>
        /// <returns></returns>
        public bool hasScanBody(ScanBody scanBody)
        {
            // Only direct children of the "ScanBody" root are compared with the scan body by ID,
            // so a deeper descendant is not found. Returns false when the top model, the argument
            // or the root is missing.
            bool bRet = false;
            SModel scanRoot = null;
            var model = this.viewControl.GetTopModel();
            if (model == null || scanBody ==null)
            {
                return bRet;
            }
            ArrayList child = model.GetChildren();
            if (child != null && child.Count > 0)
            {
                foreach (SModel tmp in child)
                {
                    if (tmp.GetName().Equals("ScanBody"))
                    {
                        scanRoot = tmp;
                        break;
                    }
                }
            }
            if (scanRoot == null)
            {
                return bRet;
            }
            ArrayList scanChildren = scanRoot.GetChildren();
            if (scanChildren.Count > 0)
            {
                int i = 0;
                for (i = 0; i < scanChildren.Count; i++)
                {
                    if (((SModel)scanChildren[i]).GetID() == scanBody.GetID())
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            return bRet;
        }
        #endregion

    }
}
