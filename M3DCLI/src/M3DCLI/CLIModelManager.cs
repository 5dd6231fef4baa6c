/*
 * Edits the viewer's model tree through the native model manager: creating, adding from a file,
 * copying, moving, replacing, renaming, saving and deleting models. When the engine reports
 * success, the managed tree (each SModel's children) is changed to match; when it fails or gives
 * no model, nothing changes and false or null comes back.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public partial class CLIModelManager : IDisposable
    {
        private Viewer m_viewer;

        public CLIModelManager(Viewer viewer)
        {
            m_viewer = viewer;
        }

        private unsafe SVIEW.View* GetNativeView()
        {
            return m_viewer != null ? m_viewer.GetView() : null;
        }

        private static unsafe M3D.Model* NativeOf(SModel model)
        {
            return model != null ? model.GetModel() : null;
        }

        public unsafe SModel CreateModel()
        {
            SVIEW.View* view = GetNativeView();
            if (view != null)
            {
                M3D.Model* native = Module1.ModelManager_CreateModel(view);
                if (native != null)
                {
                    return new SModel(native);
                }
            }
            return null;
        }

        public unsafe SImage CreateImage()
        {
            SVIEW.View* view = GetNativeView();
            if (view != null)
            {
                M3D.Model* native = Module1.ModelManager_CreateImage(view);
                if (native != null)
                {
                    return new SImage(native);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the file into a new model under parentModel (the top model when null) and gives
        /// the new model's wrapper.
        /// </summary>
        public unsafe SModel AddTo(string filePath, SModel parentModel)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    M3D.Model* native = Module1.ModelManager_AddTo(view, nativeFilePath.Ptr, NativeOf(parentModel));
                    if (native != null)
                    {
                        SModel model = new SModel(native);
                        SModel parent = parentModel != null ? parentModel : m_viewer.GetTopModel();
                        if (parent != null)
                        {
                            parent.AddChild(model);
                        }
                        return model;
                    }
                }
            }
            return null;
        }

        public unsafe SModel CopyTo(SModel model, SModel parentModel)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                M3D.Model* native = Module1.ModelManager_CopyTo(view, NativeOf(model), NativeOf(parentModel));
                if (native != null)
                {
                    SModel copy = new SModel(native);
                    if (parentModel != null)
                    {
                        parentModel.AddChild(copy);
                    }
                    return copy;
                }
            }
            return null;
        }

        public unsafe bool MoveTo(SModel model, SModel parentModel)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null && parentModel != null)
            {
                if (Module1.ModelManager_MoveTo(view, NativeOf(model), NativeOf(parentModel)))
                {
                    SModel oldParent = model.GetParent();
                    if (oldParent != null)
                    {
                        oldParent.RemoveChild(model);
                    }
                    parentModel.AddChild(model);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the model by the one read from the file, at the same place in its parent.
        /// </summary>
        public unsafe SModel ReplaceWith(SModel model, string filePath)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    M3D.Model* native = Module1.ModelManager_ReplaceWith(view, NativeOf(model), nativeFilePath.Ptr);
                    if (native != null)
                    {
                        SModel newModel = new SModel(native);
                        SModel parent = model.GetParent();
                        if (parent != null)
                        {
                            int index = parent.GetIndex(model);
                            parent.RemoveChild(model);
                            if (index >= 0)
                            {
                                parent.InsertChild(newModel, index);
                            }
                            else
                            {
                                parent.AddChild(newModel);
                            }
                        }
                        return newModel;
                    }
                }
            }
            return null;
        }

        public unsafe bool Delete(SModel model)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                if (Module1.ModelManager_Delete(view, NativeOf(model)))
                {
                    SModel parent = model.GetParent();
                    if (parent != null)
                    {
                        parent.RemoveChild(model);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The temporary list holds models shown outside the model tree.
        /// </summary>
        public unsafe bool AddToTemp(SModel model)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                return Module1.ModelManager_AddToTemp(view, NativeOf(model));
            }
            return false;
        }

        public unsafe bool DeleteFromTemp(SModel model)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                return Module1.ModelManager_DeleteFromTemp(view, NativeOf(model));
            }
            return false;
        }

        public unsafe bool ReName(SModel model, string name)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                using (NativeText nativeName = new NativeText(name))
                {
                    return Module1.ModelManager_ReName(view, NativeOf(model), nativeName.Ptr);
                }
            }
            return false;
        }

        public unsafe bool SaveTo(SModel model, string filePath)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    return Module1.ModelManager_SaveTo(view, NativeOf(model), nativeFilePath.Ptr);
                }
            }
            return false;
        }

        public unsafe void SetTransform(SModel model, Matrix3x4 plcMatrix, int transformSpace)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null && model != null && plcMatrix != null)
            {
                Module1.ModelManager_SetTransform(view, NativeOf(model), plcMatrix.Address(), transformSpace);
            }
        }

        public unsafe void SetExtendInfoManager(SModel model)
        {
            SVIEW.View* view = GetNativeView();
            if (view != null)
            {
                Module1.ModelManager_SetExtendInfoManager(view, NativeOf(model));
            }
        }

        public unsafe void ClearCommandHistoryManager()
        {
            SVIEW.View* view = GetNativeView();
            if (view != null)
            {
                Module1.ModelManager_ClearCommandHistoryManager(view);
            }
        }

        public void Dispose()
        {
            m_viewer = null;
            GC.SuppressFinalize(this);
        }
    }
}
