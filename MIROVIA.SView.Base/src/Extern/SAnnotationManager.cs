/*
 * Keeps the .NET-side list of annotations for one view control in step with undo restores and the
 * native shape cache. Add caches an annotation natively before listing it. DeleteAnnotation
 * uncaches, deselects, unlists and clears it, while Remove only unlists. At the end of each undo
 * restore, annotation create and delete operations are mapped to Remove and Add. Lookups scan the
 * list in insertion order and return the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MIROVIA.SView.Base.Extern
{
    public class SAnnotationManager
    {
        /// <summary>
        /// Insertion order decides which match the lookups return.
        /// </summary>
        private List<M3DCLI.SAnnotation> annotations = new List<M3DCLI.SAnnotation>();
        private SViewControl sviewControl;

        public SAnnotationManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            if (null != sviewControl)
            {
                // With the subscription in place, this manager reacts to every undo restore of the
                // control.
                this.sviewControl.UnDoManager.RestoreEvent += new UnDoCLI.CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }

        ~SAnnotationManager()
        {
            if (null != sviewControl)
            {
                // A new delegate instance can unsubscribe because delegates compare equal when
                // their target and method match.
                sviewControl.UnDoManager.RestoreEvent -= new UnDoCLI.CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }
        public void Add(M3DCLI.SAnnotation annotation)
        {
            // Null and already-listed annotations are ignored; Contains uses the annotation type's
            // equality.
            if (annotation != null && !this.annotations.Contains(annotation))
            {
                // Cached with false before listing, whereas DeleteAnnotation uncaches with true.
                sviewControl.NativeShapeManager.Cache(annotation, false);
                annotations.Add(annotation);
            }
        }

        public void Remove(M3DCLI.SAnnotation annotation)
        {
            if (annotation != null && annotations.Contains(annotation))
            {
                // Only unlists. Unlike DeleteAnnotation, this leaves the annotation cached,
                // selected and not cleared.
                annotations.Remove(annotation);
            }
        }

        public List<M3DCLI.SAnnotation> Annotations
        {
            // Returns the live list, so callers' edits change the managed set directly.
            get { return this.annotations; }
            set { this.annotations = value; }
        }

        public void Clear()
        {
            foreach (var annotation in annotations)
            {
                // Each annotation is cleared before the list is emptied; nothing is uncached or
                // deselected here.
                annotation.Clear();
            }
            annotations.Clear();
        }

        /// <summary>
        /// Delete Annotation by id
        /// </summary>
        /// <param name="id"></param>
        public void DeleteAnnotation(UInt64 id)
        {

            foreach (M3DCLI.SAnnotation annotation in annotations)
            {
                if (annotation.GetCreateID() == id)
                {
                    sviewControl.NativeShapeManager.UnCache(annotation, true);
                    sviewControl.Selector.RemoveShape(annotation);
                    annotations.Remove(annotation);
                    annotation.Clear();
                    // Leaving the loop right after Remove stops the foreach from advancing over
                    // the modified list, which would throw. It also means only the first
                    // annotation with this id is deleted.
                    break;
                }
            }
        }

        /// <summary>
        /// Remove the annotations which have the same guid
        /// </summary>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public bool RemoveAnnotationByGUID(string guid)
        {
            bool result = false;
            if (guid != null)
            {
                // Matches are gathered first and removed in a second pass, because removing while
                // scanning the same list would throw.
                List<M3DCLI.SAnnotation> matchingAnnotations = new List<M3DCLI.SAnnotation>();
                foreach (M3DCLI.SAnnotation annotation in annotations)
                {
                    string annotationGuid = annotation.GetGUID();
                    if ((annotationGuid != null) && (annotationGuid.Equals(guid)))
                    {
                        matchingAnnotations.Add(annotation);
                    }
                }
                if (matchingAnnotations.Count > 0)
                {
                    foreach (M3DCLI.SAnnotation annotation in matchingAnnotations)
                    {
                        Remove(annotation);
                    }
                    // True when at least one annotation matched; a null guid or no match gives
                    // false.
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Get annotation by guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public M3DCLI.SAnnotation GetAnnotationByGUId(string guid)
        {
            M3DCLI.SAnnotation result = null;
            foreach (M3DCLI.SAnnotation annotation in annotations)
            {
                // String == compares by value, so a null guid matches the first annotation whose
                // GUID is null.
                if (annotation.GetGUID() == guid)
                {
                    result = annotation;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Get annotation by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public M3DCLI.SAnnotation GetAnnotation(UInt64 id)
        {
            M3DCLI.SAnnotation result = null;
            foreach (M3DCLI.SAnnotation annotation in annotations)
            {
                if (annotation.GetCreateID() == id)
                {
                    result = annotation;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 处理批注的Undo操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UndoRestoreEventHandler(object sender, UnDoCLI.RestoreEventArgs e)
        {
            // Only the end of a restore is handled; other restore events are ignored.
            if (e.RestoreEvent == UnDoCLI.CLIRestoreEvent.EndRestore)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    UnDoCLI.CLIRestoreOperationData restoreOperation = (UnDoCLI.CLIRestoreOperationData)e.OperationDataA[i];
                    if (restoreOperation.ObjectType == UnDoCLI.CLIObjectType.Annotation)
                    {
                        if (restoreOperation.OperationType == UnDoCLI.CLIOperationType.Create)
                        {
                            // A restored Create removes the annotation and a restored Delete
                            // re-adds it. The as cast gives null for a non-annotation object, and
                            // both Add and Remove skip null.
                            Remove(restoreOperation.SObject as M3DCLI.SAnnotation);
                        }
                        else if (restoreOperation.OperationType == UnDoCLI.CLIOperationType.Delete)
                        {
                            Add(restoreOperation.SObject as M3DCLI.SAnnotation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得批注类型的批注
        /// </summary>
        /// <param name="iAnnotationType"></param>
        /// <param name="listAnnotation">保存获得批注</param>
        public void GetAnnotationByType(int iAnnotationType, ref List<M3DCLI.SAnnotation> listAnnotation)
        {
            foreach (M3DCLI.SAnnotation tempAnnotation in annotations)
            {
                if (tempAnnotation.GetAnnotationType() == iAnnotationType)
                {
                    // Appends to the caller's list without clearing it, so the list must be
                    // non-null and its earlier entries remain.
                    listAnnotation.Add(tempAnnotation);
                }
            }
        }
    }
}
