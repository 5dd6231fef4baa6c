/*
 * Tracks the current shape selection in the view, a single pre-selected (hover) shape, and a list
 * of listeners told about each change. Selecting a shape sets its selected flag, registers models
 * with the control through AddSelectorModel, appends the shape to an ordered list and notifies
 * listeners; removing a shape reverses those steps, and the view is redrawn afterwards. Each
 * public method that reads or changes the selection, the pre-selection or the listeners takes the
 * control's LockThis, except ClearListener. C# locks are re-entrant on one thread, so SetShape can
 * call Clear and AddShape inside its own lock. Listener callbacks run while that lock is held.
 */
using System;
using System.Collections.Generic;
using M3DCLI;
namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 用于选择shape的选择器
    /// </summary>
    public class Selector
    {
        //选择事件
        public 	class Listener
        {
            public const int SelectChanged_Msg = 0;
            /// <summary>
            /// Receives the msg passed to FireSelectEvent. Every callback here is an empty virtual,
            /// so a subclass overrides only the events it needs.
            /// </summary>
            public virtual void OnHandle(Object sender, int msg) { }
            public virtual void OnAddShape(Selector selector, SShape shapes) { }
            public virtual void OnAddShapes(Selector selector, SShape[] shapes) { }
            public virtual void OnAddPMI(Selector selector, SPMIData pmi) { }
            public virtual void OnAddPMIs(Selector selector, SPMIData[] pmis) { }
            public virtual void OnAddPreSelectShape(Selector selector, SShape shapes) { }
            public virtual void OnRemovePreSelectShape(Selector selector, SShape shapes) { }
            public virtual void OnRemoveShape(Selector selector, SShape shape) { }
            public virtual void OnRemoveShapes(Selector selector,SShape[] shape) { }
            public virtual void OnClear(Selector selector) { }
        }

        /// <summary>
        /// 选择变化在树形面板中的处理类型：添加、移除、清空
        /// </summary>
        public enum EventType
        {
            EVT_ADD_TREE = 0,
            EVT_REMOVE_TREE = 1,
            EVT_CLEAR_TREE = 2
        }

        /// <summary>
        /// Listeners in registration order. AddListener refuses nulls and duplicates, so each
        /// listener is called once per event.
        /// </summary>
        private List<Listener> selListeners = new List<Listener>();//鼠标选择事件集合

        /// <summary>
        /// Backing field for Coordiante, set and read by callers.
        /// </summary>
        private SMotionEvent SelectCoordinate; //选中坐标
        public SMotionEvent Coordiante
        {
            get { return SelectCoordinate; }
            set { SelectCoordinate = value; }
        }

        /// <summary>
        /// FireSelectEvent() with no argument sends 0, which is this message.
        /// </summary>
        public const int SelectChanged_Msg = 0;
        public const int SelectChangedFromShapePick_Msg = 1;
        public const int SelectChangedFromTreeList_Msg = 2;
        public const int SelectCleared_Msg = 1;

        /// <summary>
        /// Selected shapes in the order they were added; GetShape returns the last one.
        /// </summary>
        private List<SShape> shapeList = new List<SShape>();
        /// <summary>
        /// Hovered shape. It is highlighted through the same SetSelected flag as real selections,
        /// which is why RemovePreSelect checks the selection before clearing the flag.
        /// </summary>
        private SShape preSelectShape = null;
        private SViewControl sView = null;
        public Selector(SViewControl sView)
        {
            this.sView = sView;
        }
        public void AddListener(Listener listener)
        {
            lock (sView.LockThis)
            {
                if (listener != null)
                {
                    if (!selListeners.Contains(listener))
                    {
                        selListeners.Add(listener);
                    }
                }
            }
        }
        public void RemoveListener(Listener listener)
        {
            lock (sView.LockThis)
            {
                if (listener != null)
                {
                    if (selListeners.Contains(listener))
                    {
                        selListeners.Remove(listener);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike AddListener and RemoveListener, this does not take LockThis.
        /// </summary>
        public void ClearListener()
        {
            selListeners.Clear();
        }
        /// <summary>
        /// Null clears the pre-selection. The same shape again does nothing, so repeated hover
        /// events do not refresh or notify. A different shape first releases the previous one, then
        /// is highlighted, redrawn and announced.
        /// </summary>
        public void AddPreSelect(SShape preSelShape)
        {
            lock (sView.LockThis)
            {
                if (preSelShape == null)
                {
                    RemovePreSelect();
                    return;
                }
                if (preSelectShape != preSelShape)
                {
                    RemovePreSelect();
                    preSelectShape = preSelShape;
                    preSelectShape.SetSelected(true);
                    sView.Refresh();
                    foreach (Listener listener in selListeners)
                    {
                        listener.OnAddPreSelectShape(this, preSelectShape);
                    }
                }
            }
        }
        /// <summary>
        /// 取消上一个预选择的图元
        /// </summary>
        public void RemovePreSelect()
        {
            lock (sView.LockThis)
            {
                // The highlight is cleared only if the shape is not selected itself and no
                // ancestor is selected, because both states share one SetSelected flag. Listeners
                // are told of the removal either way.
                if (preSelectShape != null)
                {
                    if (!shapeList.Contains(preSelectShape) && !ChildContain(preSelectShape))
                    {
                        preSelectShape.SetSelected(false);
                        sView.Refresh();
                    }
                    // The field is cleared before the callbacks, so a listener that calls
                    // AddPreSelect or RemovePreSelect sees no pre-selection.
                    SShape removedShape = preSelectShape;
                    preSelectShape = null;
                    foreach (Listener listener in selListeners)
                    {
                        listener.OnRemovePreSelectShape(this, removedShape);
                    }
                }
            }
        }
        /// <summary>
        /// 如果父物体被选中，子物体也不能取消选择状态
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public bool ChildContain(SShape shape)
        {
            lock (sView.LockThis)
            {
                // Walks up through model parents and returns true once any ancestor is in the
                // selection: for child, then assembly, then root, with root selected, the result
                // is true. The shape itself is not checked, and non-model shapes always give
                // false.
                if (shape is SModel)
                {
                    SShape parent = (shape as SModel).GetParent();
                    if (parent != null)
                    {
                        if (shapeList.Contains(parent))
                        {
                            return true;
                        }
                        else
                        {
                            return ChildContain(parent);
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// 添加选中的图元
        /// </summary>
        /// <param name="shapeId"></param>
        public void AddShape(ulong shapeId)
        {
            lock (sView.LockThis)
            {
                if (sView != null)
                {
                    // IDs unknown to NativeShapeManager are ignored. A known shape goes through
                    // AddShape(SShape), so a shape that is already selected is toggled off.
                    SShape sShape = sView.NativeShapeManager.GetShape(shapeId);
                    if (sShape != null)
                    {
                        AddShape(sShape);
                    }
                }
            }
        }
        public void RemoveShape(ulong shapeId)
        {
            lock (sView.LockThis)
            {
                if (sView != null)
                {
                    SShape sShape = sView.NativeShapeManager.GetShape(shapeId);
                    if (sShape != null)
                    {
                        // For a model with children, the whole selection is emptied and not just
                        // this model. Leaf models and other shapes are removed alone.
                        if (sShape is SModel && sShape.GetChildren()!=null && sShape.GetChildren().Count>0)
                        {//选中模型，清除所有子模型选中状态
                            Clear();
                        }
                        else
                        {
                            RemoveShape(sShape);
                        }
                    }
                }
            }
        }
        public void OnlyAddShape(ulong shapeId)
        {
            lock (sView.LockThis)
            {
                SShape sShape = sView.NativeShapeManager.GetShape(shapeId);
                if (sShape != null)
                {
                    // Same toggle as AddShape(SShape), but listeners get only OnAddShape, never
                    // OnAddPMI.
                    if (!shapeList.Contains(sShape))
                    {
                        if (sShape is SModel)
                        {
                            sView.AddSelectorModel((SModel)sShape);
                        }
                        shapeList.Add(sShape);
                        sShape.SetSelected(true);
                        for (int i = 0; i < selListeners.Count; i++)
                        {
                            selListeners[i].OnAddShape(this, sShape);
                        }
                    }
                    else
                    {
                        //不在添加
                        RemoveShape(sShape);
                    }
                    Refresh();
                }
            }
        }
        /// <summary>
        /// 添加图元
        /// </summary>
        /// <param name="shape"></param>
        public void AddShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                if (shape != null)
                {
                    // A shape that is already selected is removed instead, so calling this twice
                    // on one shape toggles it. Models are registered with the control before the
                    // flag is set.
                    if (!shapeList.Contains(shape))
                    {
                        if (shape is SModel)
                        {
                            sView.AddSelectorModel((SModel)shape);
                        }
                        shapeList.Add(shape);
                        shape.SetSelected(true);
                        for (int i = 0; i < selListeners.Count; i++)
                        {
                            Listener listener = selListeners[i];
                            if (listener != null)
                            {
                                listener.OnAddShape(this, shape);
                                // PMI shapes produce both OnAddShape and OnAddPMI on each
                                // listener.
                                if (shape is SPMIData)
                                {
                                    listener.OnAddPMI(this, (SPMIData)shape);
                                }
                            }
                        }
                    }
                    else
                    {
                        //不在添加
                        RemoveShape(shape);
                    }
                    // Redraws in both branches; on the remove branch, RemoveShape has already
                    // redrawn once.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// 添加图元集合
        /// </summary>
        /// <param name="shapes"></param>
        public void AddShapes(SShape[] shapes)
        {
            lock (sView.LockThis)
            {
                // Unlike AddShape, shapes that are already selected stay selected rather than
                // toggling off, and null entries are skipped.
                foreach(SShape sh in shapes)
                {
                    if (sh != null)
                    {
                        if (!shapeList.Contains(sh))
                        {
                            if (sh is SModel)
                            {
                                sView.AddSelectorModel((SModel)sh);
                            }
                            shapeList.Add(sh);
                            sh.SetSelected(true);
                        }
                    }
            
                }
                // Each listener gets one OnAddShapes call with the array exactly as passed,
                // including entries that were already selected or null.
                for (int i = 0; i < selListeners.Count; i++)
                {
                    Listener listener = selListeners[i];
                    if (listener != null)
                    {
                        listener.OnAddShapes(this, shapes);
                    }
                }
            }
            // The redraw happens after the lock is released.
            Refresh();
        }

        /// <summary>
        /// 清除添加的所有图元
        /// </summary>
        public void Clear()
        {
            lock (sView.LockThis)
            {
                // RemoveSingleShape leaves each shape in shapeList, so this foreach runs without
                // changing the list it walks. The list is emptied in one step afterwards.
                foreach (SShape shape in shapeList)
                {
                    RemoveSingleShape(shape);
                }
                if (selListeners != null)
                {
                    foreach (Listener listener in selListeners)
                    {
                        listener.OnClear(this);
                    }
                }
                shapeList.Clear();
                // Runs after the list is cleared, so neither the pre-selected shape nor its
                // ancestors count as selected any more, and its highlight is dropped too.
                RemovePreSelect();
            }
            Refresh();
        }

        /// <summary>
        /// 调用监听回调
        /// </summary>
        public void FireSelectEvent()
        {
            lock (sView.LockThis)
            {
                FireSelectEvent(0);
            }
        }

        /// <summary>
        /// 调用监听回调
        /// </summary>
        public void FireSelectEvent(int msg)
        {
            lock (sView.LockThis)
            {
                foreach (Listener listener in selListeners)
                {
                    listener.OnHandle(this, msg);
                }
            }
        }

        /// <summary>
        /// 获得最后添加的图元
        /// </summary>
        /// <returns></returns>
        public SShape GetShape()
        {
           // Returns null when nothing is selected.
           lock (sView.LockThis)
            {
                if ((shapeList.Count == 0))
                {
                    return null;
                }
                return shapeList[(shapeList.Count - 1)];
            }
        }

        /// <summary>
        /// 获得集合里的图元
        /// </summary>
        /// <returns></returns>
        public List<SShape> GetShapes()
        {
            lock (sView.LockThis)
            {
                // Returns the live list, not a copy. Later selection changes show through it, and
                // edits made to it bypass the listeners and the selected flags.
                return shapeList;
            }
        }

        public List<SModel> GetModels()
        {
            lock (sView.LockThis)
            {
                // A new list holding only the models in the selection, in selection order.
                List<SModel> models = new List<SModel>(); 
                foreach (SShape shape in shapeList)
                {
                    if (shape is SModel)
                    {
                        models.Add((SModel)shape);
                    }
                }
                return models;
            }
        }

        /// <summary>
        /// 判断集合是否为空
        /// </summary>
        /// <returns></returns>
        public Boolean IsEmpty()
        {
           lock (sView.LockThis)
            {
                return (shapeList.Count == 0);
            }
        }

        /// <summary>
        /// 移除选中图元
        /// </summary>
        /// <param name="shape"></param>
        public void RemoveShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                // Shapes not in the selection are ignored, but the view is still redrawn.
                if (shapeList.Contains(shape))
                {
                    if (shape is SModel)
                    {
                        sView.RemoveSelectorModel((SModel)shape);
                    }
                    shape.SetSelected(false);
                    shapeList.Remove(shape);
                    foreach (Listener listener in selListeners)
                    {
                        listener.OnRemoveShape(this, shape);
                    }
                }
            }
            Refresh();
        }
        /// <summary>
        /// Deselects and notifies like RemoveShape, but keeps the shape in shapeList and does not
        /// redraw; Clear relies on this while iterating the list.
        /// </summary>
        public void RemoveSingleShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                if (shapeList.Contains(shape))
                {
                    if (shape is SModel)
                    {
                        sView.RemoveSelectorModel((SModel)shape);
                    }
                    shape.SetSelected(false);
                    foreach (Listener listener in selListeners)
                    {
                        listener.OnRemoveShape(this, shape);
                    }
                }
            }
        }
        //移除图元集合 
        public void RemoveShapes(SShape[] shapes)
        {
            lock (sView.LockThis)
            {
                // There is no membership check: every listed shape is deselected, and models are
                // passed to RemoveSelectorModel even if they were not selected. List.Remove on an
                // absent shape does nothing.
                foreach (SShape shape in shapes)
                {
                    if (shape is SModel)
                    {
                        sView.RemoveSelectorModel((SModel)shape);
                    }
                    shape.SetSelected(false);
                    shapeList.Remove(shape);
                }
                // Each listener gets one OnRemoveShapes call with the whole array.
                foreach (Listener listener in selListeners)
                {
                    listener.OnRemoveShapes(this, shapes);
                }
            }
            Refresh();
        }

        
        
        /// <summary>
        /// Clear empties the list first, so AddShape always adds here rather than toggling. A null
        /// shape just clears the selection.
        /// </summary>
        public void SetShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                Clear();
                AddShape(shape);
            }
        }

        /// <summary>
        /// Skips the redraw when there is no control.
        /// </summary>
        private void Refresh()
        {
            if (sView != null)
            {
                sView.Refresh();
            }
        }
        /// <summary>
        /// 添加集合里的图元
        /// </summary>
        /// <param name="shapes"></param>
        public void SetShapes(SShape[] shapes)
        {
            // Replaces the whole selection; the new shapes are added without toggling.
            lock (sView.LockThis)
            {
                Clear();
                AddShapes(shapes);
            }
        }

        /// <summary>
        ///图元是否存在选中里
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public Boolean ShapeContain(SShape shape)
        {
            lock (sView.LockThis)
            {
               return shapeList.Contains(shape);
            }
        }
    }

}
