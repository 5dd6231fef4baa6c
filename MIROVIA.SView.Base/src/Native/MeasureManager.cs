/*
 * Keeps the measurements shown by one SViewControl in insertion order. Every removal also takes
 * the measure out of the native shape manager and the selector. Remove and Clear call Delete on
 * the native measure, while RemoveWithoutDelete leaves the object alive. An undo RestoreEvent
 * subscription keeps the list in step after undo or redo. At the end of a restore, measures from
 * Create operations are dropped without Delete, and measures from Delete operations are added back
 * and cached again. Most methods dereference sviewControl without a null check, so a control must
 * be set before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnDoCLI;

namespace MIROVIA.SView.Base.Native
{
    /// <summary>
    /// 测量管理器
    /// </summary>
    public class MeasureManager
    {
        private SViewControl sviewControl;
        /// <summary>
        /// Kept in insertion order, which RemoveLastMeasure relies on. Add's Contains check keeps
        /// the same measure from appearing twice.
        /// </summary>
        private List<M3DCLI.SMeasure> measures = new List<M3DCLI.SMeasure>();  //测量集合

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sviewControl"></param>
        public MeasureManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            //绑定撤销和恢复事件
            if (sviewControl != null)
            {
                // The handler is attached only for a non-null control. SetsView moves the
                // subscription when the control changes.
                this.sviewControl.UnDoManager.RestoreEvent += new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~MeasureManager()
        {
            if (sviewControl != null)
            {
                // Removing a new delegate instance works because delegates compare equal when
                // their target and method match.
                sviewControl.UnDoManager.RestoreEvent -= new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }

        /// <summary>
        /// 移除最后添加的指定类型的测量
        /// </summary>
        /// <param name="types">指定移除的测量类型</param>
        public bool RemoveLastMeasure(List<int> types)
        {
            bool removed = false;
            // Scans from the end, so the most recently added measure of a matching type is picked.
            // Example: with [A(type 1), B(type 2), C(type 1)] and types {1}, C is removed. At most
            // one measure is removed, and the method returns false when none matches.
            for (int i = measures.Count - 1; i >= 0; i--)
            {
                M3DCLI.SMeasure measure = measures.ElementAt(i);
                if (types.Contains(measure.GetMeasureType()))
                {
                    ulong id = measure.GetID();
                    sviewControl.NativeShapeManager.RemoveShape(id);
                    sviewControl.Selector.RemoveShape(measure);
                    // Remove repeats the shape and selector removal, then drops the measure from
                    // the list and calls Delete on it.
                    removed = this.Remove(measure);
                    break;
                }
            }
            return removed;
        }
        /// <summary>
        /// 添加测量
        /// </summary>
        /// <param name="measure">添加的测量</param>
        /// <returns>返回添加成功或者失败</returns>
        public bool Add(M3DCLI.SMeasure measure)
        {
            bool added = false;
            if (measure != null)
            {
                // A null measure or one already in the list returns false and changes nothing.
                if (!measures.Contains(measure))
                {
                    measures.Add(measure);
                    added = true;
                }
            }
            return added;
        }

        /// <summary>
        /// 移除测量
        /// </summary>
        /// <param name="measure"></param>
        /// <returns>返回移除成功或者失败</returns>
        public bool Remove(M3DCLI.SMeasure measure)
        {
            bool removed = false;
            if (measure != null)
            {
                if (measures.Contains(measure))
                {
                    // Order matters here: the shape and the selection are detached and the list
                    // entry is dropped first, with Delete on the native object coming last.
                    ulong id = measure.GetID();
                    sviewControl.NativeShapeManager.RemoveShape(id);
                    sviewControl.Selector.RemoveShape(measure);
                    measures.Remove(measure);
                    removed = true;
                    measure.Delete();
                }
            }
            return removed;
        }  

        /// <summary>
        /// 移除测量，不删除
        /// </summary>
        /// <param name="measure"></param>
        /// <returns>返回移除成功或者失败</returns>
        public bool RemoveWithoutDelete(M3DCLI.SMeasure measure)
        {
            bool removed = false;
            if (measure != null)
            {
                // Same steps as Remove, but without Delete, so the measure object stays usable.
                // The undo handler relies on this.
                if (measures.Contains(measure))
                {
                    ulong id = measure.GetID();
                    sviewControl.NativeShapeManager.RemoveShape(id);
                    sviewControl.Selector.RemoveShape(measure);
                    measures.Remove(measure);
                    removed = true;
                }
            }
            return removed;
        }

        /// <summary>
        /// 清除已选中的测量
        /// </summary>
        public void ClearSelected()
        {
            // Only deselects; the measures stay in the list and on screen.
            foreach (var item in measures)
            {
                sviewControl.Selector.RemoveShape(item);
            }
        }

        /// <summary>
        /// 清楚所有测量
        /// </summary>
        public bool Clear()
        {
            //清楚 选择器
            sviewControl.Selector.Clear();
            // Removes every measure's shape and deletes each one, then empties the list. The
            // return value is false in every case.
            foreach (var item in measures)
            {
                ulong id = item.GetID();
                sviewControl.NativeShapeManager.RemoveShape(id);
                sviewControl.Selector.RemoveShape(item);
                item.Delete();
            }
            measures.Clear();
            return false;
        }

        /// <summary>
        /// 获取指定类型的测量
        /// </summary>
        /// <returns></returns>
        public List<M3DCLI.SMeasure> GetMeasures(int measureType)
        {
            // Returns a new list, so callers may change it without affecting the manager.
            List<M3DCLI.SMeasure> temp = new List<M3DCLI.SMeasure>();
            foreach (var item in measures)
            {
                if (item.GetMeasureType() == measureType)
                {
                    temp.Add(item);
                }
            }
            return temp;
        }
        /// <summary>
        /// 获取指定类型的测量
        /// </summary>
        /// <returns></returns>
        public List<M3DCLI.SMeasure> GetMeasures(List<int> types)
        {
            List<M3DCLI.SMeasure> temp = new List<M3DCLI.SMeasure>();
            foreach (var item in measures)
            {
                if (types.Contains(item.GetMeasureType()))
                {
                    temp.Add(item);
                }
            }
            return temp;
        }

        /// <summary>
        /// 获取所有测量
        /// </summary>
        /// <returns></returns>
        public List<M3DCLI.SMeasure> GetMeasures()
        {
            // Returns the internal list itself: changes made by the caller alter the manager's
            // state. Calling Remove while iterating it throws InvalidOperationException.
            return measures;
        }

        /// <summary>
        /// 移除指定类型的测量
        /// </summary>
        /// <param name="types"></param>
        public bool RemoveMeasuresByType(List<int> types)
        {
            bool removed = false;
            // Matches are gathered first and removed afterwards, because removing from measures
            // inside a foreach over it would throw. Returns true only if at least one match
            // existed.
            List<M3DCLI.SMeasure> temp = new List<M3DCLI.SMeasure>();
            foreach (var item in measures)
            {
                if (types.Contains(item.GetMeasureType()))
                {
                    temp.Add(item);
                }
            }
            if (temp.Count > 0)
            {
                foreach (var item in temp)
                {
                    Remove(item);
                }
                removed = true;
            }
            return removed;
        }

        /// <summary>
        /// 根据guid移除具有指定guid的测量
        /// </summary>
        /// <param name="guid"></param>
        public bool RemoveMeasureByGUID(string guid)
        {
            bool removed = false;
            if (guid != null)
            {
                // Same collect-then-remove pattern; every measure with an equal GUID is removed. A
                // null guid returns false at once.
                List<M3DCLI.SMeasure> temp = new List<M3DCLI.SMeasure>();
                foreach (var item in measures)
                {
                    string id = item.GetGUID();
                    if (id != null)
                    {
                        if (id.Equals(guid))
                        {
                            temp.Add(item);
                        }
                    }
                }
                if (temp.Count > 0)
                {
                    foreach (var item in temp)
                    {
                        Remove(item);
                    }
                    removed = true;
                }
            }
            return removed;
        }

        /// <summary>
        /// Returns the first match or null. The == comparison means a null guid matches the first
        /// measure whose GetGUID returns null.
        /// </summary>
        public M3DCLI.SMeasure GetMeasureByGUId(string guid)
        {
            M3DCLI.SMeasure Measure = null;
            foreach (var item in measures)
            {
                if (item.GetGUID() == guid)
                {
                    Measure = item;
                    break;
                }
            }
            return Measure;
        }

        /// <summary>
        /// Matches on GetCreateID, not on GetID, which the removal methods pass to the shape
        /// manager.
        /// </summary>
        public M3DCLI.SMeasure GetMeasureById(ulong id)
        {
            M3DCLI.SMeasure Measure=null;
            foreach (var item in measures)
            {
                if (item.GetCreateID() == id)
                {
                    Measure = item;
                    break;
                }
            }
            return Measure;
        }  

        /// <summary>
        /// 获取sviewControl
        /// </summary>
        public SViewControl GetsView() { return sviewControl; }
        public void SetsView(SViewControl sView) 
        { 
            if (sviewControl != null)
            {
                // Detaches from the old control before switching. The -= before += on the new
                // control keeps a single subscription even when the same control is set again.
                sviewControl.UnDoManager.RestoreEvent -= new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
            this.sviewControl = sView;
            // 绑定事件
            if (sviewControl != null)
            {
                sviewControl.UnDoManager.RestoreEvent -= new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
                sviewControl.UnDoManager.RestoreEvent += new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }

        /// <summary>
        /// 撤销和恢复事件处理
        /// </summary>
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            // Only EndRestore is handled; every other restore phase is ignored.
            if (e.RestoreEvent == CLIRestoreEvent.EndRestore)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData opData = (CLIRestoreOperationData)e.OperationDataA[i];
                    if (opData.ObjectType == CLIObjectType.Measure)
                    {
                        // The cast with "as" gives null for a non-measure object, and both Add and
                        // RemoveWithoutDelete return false for null.
                        M3DCLI.SMeasure measure = opData.SObject as M3DCLI.SMeasure;
                        if (opData.OperationType == CLIOperationType.Create)
                        {
                            // For a Create operation the measure leaves the list without Delete,
                            // so the object remains alive.
                            RemoveWithoutDelete(measure);
                        }
                        else if (opData.OperationType == CLIOperationType.Delete)
                        {
                            // For a Delete operation the measure is added back. Cache is called
                            // only when the measure was not already in the list.
                            if (Add(measure))
                            {
                                sviewControl.NativeShapeManager.Cache(measure, true);
                            }
                        }
                    }
                }
            }
        }
    }
}
