/*
 * Adds and removes screen-space overlay models on the viewer's native screen UI layer group and
 * binds a box dragger to an overlay. Each method takes the overlay's native pointer from SModel.
 * It makes the native call only when both that pointer and the group pointer fetched in the
 * constructor are set.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public class CLIScreenUILayerManager : IDisposable
    {
        Viewer m_view = null;
        unsafe M3D.ScreenUILayerGroup* m_hudLayerManager;

        public unsafe CLIScreenUILayerManager(Viewer view)
        {
            m_hudLayerManager = M3DHelpMethod.sceneManager_getScreenUiLayerGroup(M3DHelpMethod.viewer_getSceneManager(view.GetView()));
        }

        /// <summary>
        /// The model pointer is read before hudModel.Clear runs, and Clear is called whether or not
        /// anything was removed natively, so the wrapper is always cleared.
        /// </summary>
        public unsafe void RemoveHud(SModel hudModel)
        {
            M3D.ScreenUILayerGroup* manager;
            M3D.Model* model = hudModel.GetModel();                
            if (model != null)
            {   
                manager = m_hudLayerManager;
                if (manager != null)
                {
                    M3DHelpMethod.screenUILayerGroup_removeScreenUILayer(manager, model);
                }
            }
            hudModel.Clear();
        }

        /// <summary>
        /// Adding the same overlay twice is not checked on the managed side; the native group gets
        /// the pointer each time.
        /// </summary>
        public  unsafe void AddHud(SModel hudModel)
        {
            M3D.ScreenUILayerGroup* manager;
            M3D.Model* model = hudModel.GetModel();

            if (model != null)
            {
                manager = m_hudLayerManager;
                if (manager != null)
                {
                    M3DHelpMethod.screenUILayerGroup_addScreenUILayer(manager, model);
                }
            }
        }

        public unsafe void RemoveAllHud()
        {
            M3D.ScreenUILayerGroup* manager = m_hudLayerManager;
            if (manager != null)
                M3DHelpMethod.screenUILayerGroup_clear(manager);
        }

        /// <summary>
        /// boxDraggerType is passed to the native group unchanged; its meaning is set by the native
        /// side.
        /// </summary>
        public unsafe void BindBoxDragger(SModel hudModel, int boxDraggerType)
        {
            M3D.ScreenUILayerGroup* manager;
            M3D.Model* model = hudModel.GetModel();

            if (model != null)
            {
                manager = m_hudLayerManager;
                if (manager != null)
                {
                    M3DHelpMethod.screenUILayerGroup_bindBoxDragger(manager, model, boxDraggerType);
                }
            }
        }

        /// <summary>
        /// Takes no model, so it undoes whichever dragger binding the native group currently holds.
        /// </summary>
        public unsafe void UnBindBoxDragger()
        {
            M3D.ScreenUILayerGroup* manager = m_hudLayerManager;
            if (manager != null)
                M3DHelpMethod.screenUILayerGroup_unbindBart(manager);
        }

        /// <summary>
        /// Releases nothing; the native layer group is not freed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #region IDisposable member
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
