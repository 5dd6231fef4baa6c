/*
 * Wraps the annotation manager exposed by the view control so callers can add notes, fetch one by
 * ID, list all of them and test whether an ID is already present. Every call reads
 * sviewControl.AnnotationManager afresh rather than keeping its own copy, so the manager must
 * exist on the control whenever a method runs.
 */
using System;
using System.Collections.Generic;
using M3DCLI;
using SyriNex;
using System.Windows;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 标记管理类
    /// </summary>
    public class SNoteManager
    {
        private SViewControl sviewControl;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="sviewControl">sviewcontrol对象，外部控件</param>
        public SNoteManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }

        /// <summary>
        /// 添加标记的方法
        /// </summary>
        /// <param name="note">添加的标记对象</param>
        public void Add(SAnnotation note)
        {
            SAnnotationManager mgr = sviewControl.AnnotationManager;
            // A null note is ignored instead of being passed to the manager.
            if (note != null)
            {
                mgr.Add(note);
            }
        }

        /// <summary>
        /// 通过ID获取Note对象的方法
        /// </summary>
        /// <param name="noteId">标记ID</param>
        /// <returns>note对象</returns>
        public SAnnotation GetNote(ulong noteId)
        {
            return sviewControl.AnnotationManager.GetAnnotation(noteId);
        }

        /// <summary>
        /// 获取全部标记的方法
        /// </summary>
        /// <returns>以标记类型为元素的集合</returns>
        public List<SAnnotation> GetAnnotationList()
        {
            return sviewControl.AnnotationManager.Annotations;
        }

        /// <summary>
        /// 判断标记集合是否包含某标记
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool isContainsNote(Int32 ID)
        {
            // The int ID is widened to ulong to compare with GetID; a negative ID such as -1
            // becomes 18446744073709551615 in this cast.
            ulong longID = (ulong)ID;
            if (GetAnnotationList().Exists(p => p.GetID().Equals(longID)))
            {
                return true;
            }
            return false;
        }
    }
}
