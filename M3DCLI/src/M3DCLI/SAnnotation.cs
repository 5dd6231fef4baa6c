/*
 * Wraps a native annotation so C# callers can read and change it. Two native pointers are kept
 * apart: m_annotationObj serves frame color, leader line, envelope, stub, fixed flag, gap and tag
 * type, while m_nativeNote serves selection, visibility, ID, type, create ID and deletion. Text,
 * GUID, author, anchor coordinates and shape ids live only in managed fields and never reach
 * native code here. Boolean getters refresh their cached field from native when the pointer is
 * set, and setters write both the cache and native, so values survive while a pointer is null.
 * Dispose sets both pointers to null without freeing them.
 */
using System;
using SyriNex;
using System.Runtime.InteropServices;
namespace M3DCLI
{
    public partial class SAnnotation:SViewShape,SShape,IDisposable
    {
        /// <summary>
        /// Type codes for SetAnnotationType, which forwards any int it is given unchanged; none of
        /// the code here branches on these values.
        /// </summary>
        public static  int ANNOTATION_TYPE_BASE = 0;
        public static int ANNOTATION_TYPE_COMPONENTNAME = 1;
        public static int ANNOTATION_TYPE_ORDER = 2;
        public static int ANNOTATION_TYPE_AUDIO = 1001;
        public static int ANNOTATION_TYPE_GESTURE = 1002;
        /// <summary>
        /// Held only in managed memory; SetText and GetText never touch the native annotation.
        /// </summary>
        private  string m_noteText;
        private bool m_bLenderLine;
        private bool m_bEnvelope;
        private bool m_bStub;
        private bool m_bFixed;
        /// <summary>
        /// Overwritten on every GetFrameColor call, including with null when m_annotationObj is
        /// null.
        /// </summary>
        private SyriNex.Color m_frameColor;
        private SyriNex.Color m_fillColor;
        /// <summary>
        /// The six anchor coordinates are plain managed storage; no native call in this class reads
        /// or writes them.
        /// </summary>
        private float m_firstAnchorX;
        private float m_firsteAnchorY;
        private float m_secondAnchorX;
        private float m_secondAnchorY;
        private float m_thirdAnchorX;
        private float m_thirdAnchorY;
        /// <summary>
        /// Returned as is by GetAnnotationType; the native side receives it only through
        /// SetAnnotationType.
        /// </summary>
        private int m_annotationType;
        /// <summary>
        /// Viewer shape ids; ClearTmpPoint treats 0 as no shape and removes only nonzero ids.
        /// </summary>
        private uint m_fristAnChorShape;
        private uint m_secondAnChorShape;
        private uint m_firstShape;
        private uint m_secondShape;
        /// <summary>
        /// Both native pointers are only set to null by FinalRelease, never freed, and every native
        /// call below checks its pointer for null first.
        /// </summary>
        private unsafe M3D.Annotation* m_annotationObj;
        /// <summary>
        /// Assigned through SetNativeNoteObj; Delete and Clear may set it to null.
        /// </summary>
        private unsafe M3D.Annotation* m_nativeNote;
        private string m_author;
        private string m_guid;
        /// <summary>
        /// Does nothing when there is no native note, so the flag is not kept anywhere for later.
        /// </summary>
        public virtual unsafe void SetSetSelectable(bool bFlg)
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                Module1.Shape_SetSelectable((M3D.Shape*)annotation, bFlg);
            }
        }
        /// <summary>
        /// Reports false without a native note rather than a cached value.
        /// </summary>
        public virtual unsafe bool Selectable()
        {
            bool result;
            var annotation = this.m_nativeNote;
            if (annotation != null)
            {
                result = Module1.Shape_IsSelectable((M3D.Shape*)annotation);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public float GetFirstAnchorX()
        {
            return this.m_firstAnchorX;
        }

        public void SetFirstAnchorX(float anchorX)
        {
            this.m_firstAnchorX = anchorX;
        }

        public float GetFirstAnchorY()
        {
            return this.m_firsteAnchorY;
        }

        public void SetFirstAnchorY(float anchorY)
        {
            this.m_firsteAnchorY = anchorY;
        }

        public float GetSecondAnchorX()
        {
            return this.m_secondAnchorX;
        }

        public void SetSecondAnchorX(float anchorX)
        {
            this.m_secondAnchorX = anchorX;
        }

        public float GetSecondAnchorY()
        {
            return this.m_secondAnchorY;
        }

        public void SetSecondAnchorY(float anchorY)
        {
            this.m_secondAnchorY = anchorY;
        }

        public float GetThirdAnchorX()
        {
            return this.m_thirdAnchorX;
        }
        public void SetThirdAnchorX(float anchorX)
        {
            this.m_thirdAnchorX = anchorX;
        }

        public float GetThirdAnchorY()
        {
            return this.m_thirdAnchorY;
        }
        public void SetThirdAnchorY(float anchorY)
        {
            this.m_thirdAnchorY = anchorY;
        }

        public string GetText()
        {
            return this.m_noteText;
        }

        public void SetText(string Text)
        {
            this.m_noteText = Text;
        }

        /// <summary>
        /// Reads four consecutive floats at byte offsets 0, 4, 8 and 12 of the native color and
        /// passes them to the Color constructor in that order; returns null and caches null when
        /// m_annotationObj is null.
        /// </summary>
        public unsafe SyriNex.Color GetFrameColor()
        {
            M3D.Color* color;
            SyriNex.Color result = null;
            var annotation = this.m_annotationObj;
            if (annotation != null)
            {
                color = Module1.Annotation_GetFrameColor(annotation);
                result = new SyriNex.Color(*(float*)color, *(float*)((IntPtr)color + 4),*(float*)((IntPtr)color + 8), *(float*)((IntPtr)color + 12));
            }
            this.m_frameColor = result;
            return result;
        }

        /// <summary>
        /// With a native annotation the cache is refreshed from it; without one the last value
        /// given to SetHaveLenderLine, or false by default, is returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetHaveLenderLine()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                this.m_bLenderLine = Module1.Annotation_GetHaveLeaderLine(annotation);
            }
            return this.m_bLenderLine;
        }
        /// <summary>
        /// The cache is written even when no native annotation exists, so a later get still returns
        /// this value.
        /// </summary>
        public unsafe void SetHaveLenderLine([MarshalAs(UnmanagedType.U1)] bool value)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                Module1.Annotation_SetHaveLeaderLine(annotation, value);
            }
            this.m_bLenderLine = value;
        }
        
        /// <summary>
        /// Same cache-and-refresh rule as the leader line flag, for the envelope.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetHaveEnvelope()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                this.m_bEnvelope = Module1.Annotation_GetHaveEnvelope(annotation);
            }
            return this.m_bEnvelope;
        }
        /// <summary>
        /// Writes native first when present, then the cache in every case.
        /// </summary>
        public unsafe void SetHaveEnvelope([MarshalAs(UnmanagedType.U1)] bool value)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                Module1.Annotation_SetHaveEnvelope(annotation, value);
            }
            this.m_bEnvelope = value;
        }
        /// <summary>
        /// Same cache-and-refresh rule, for the stub flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetHaveStub()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                this.m_bStub = Module1.Annotation_GetHaveStub(annotation);
            }
            return this.m_bStub;
        }
        public unsafe void SetHaveStub([MarshalAs(UnmanagedType.U1)] bool value)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                Module1.Annotation_SetHaveStub(annotation, value);
            }
            this.m_bStub = value;
        }

        /// <summary>
        /// Same cache-and-refresh rule, for the fixed flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetFixed()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                this.m_bFixed = Module1.Annotation_GetFixed(annotation);
            }
            return this.m_bFixed;
        }
     
        public unsafe void SetFixed([MarshalAs(UnmanagedType.U1)] bool value)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                Module1.Annotation_SetFixed(annotation, value);
            }
            this.m_bFixed = value;
        }

        public   void SetGUID(string guid)
        {
            this.m_guid = guid;
        }

        public string  GetGUID()
        {
            return this.m_guid;
        }
        public  void SetAuthor(string author)
        {
            this.m_author = author;
        }
        public string GetAuthor()
        {
            return this.m_author;
        }

        public uint GetFirstShape()
        {
            return this.m_firstShape;
        }

        public void SetFirstShape(uint firstShape)
        {
            this.m_firstShape = firstShape;
        }

        public uint GetSecondShape()
        {
            return this.m_secondShape;
        }

        public void SetSecondShape(uint secondShape)
        {
            this.m_secondShape = secondShape;
        }

        /// <summary>
        /// Converts data through Module1.dyq with the scene manager of the viewer's view and passes
        /// the result to Annotation_SetWidth; without m_annotationObj nothing happens, and m_viewer
        /// must be set because it is dereferenced.
        /// </summary>
        public unsafe void SetGap(float data)
        {
            if (this.m_annotationObj != null)
            {
                var width = Module1.dyq(this.m_annotationObj, data, Module1.View_GetSceneManager(this.m_viewer.GetView()));
                Module1.Annotation_SetWidth(this.m_annotationObj, width);
            }
        }

        /// <summary>
        /// Boxes the pointer as an IntPtr; a null pointer gives IntPtr.Zero.
        /// </summary>
        public unsafe ValueType GetAnnotationPtr()
        {
            return (System.IntPtr)(void*)this.m_annotationObj;
        }
 
        /// <summary>
        /// Returns the managed field only, so a type set directly on the native note is not seen
        /// here.
        /// </summary>
        public int GetAnnotationType()
        {
            return this.m_annotationType;
        }

        public unsafe void SetAnnotationType(int annotationType)
        {
            // The managed value is stored before the null check, so the type is kept even when no
            // native note exists.
            this.m_annotationType = annotationType;
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                Module1.Annotation_SetType(annotation, annotationType);
            }
        }
      
        /// <summary>
        /// 0 signals that there is no native note.
        /// </summary>
        public unsafe UInt64 GetCreateID()
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                return Module1.Annotation_GetCreateID(annotation);
            }
            return 0uL;
        }

        public unsafe void SetCreateID(UInt64 createID)
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                Module1.Annotation_SetCreateID(annotation, createID);
            }
        }
    
        /// <summary>
        /// Deletes through the viewer by ID and returns true whether or not anything was deleted.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Delete()
        {
            M3D.Annotation* annotation;
            // GetID is 0 without a native note, which skips deletion; the unchecked cast keeps the
            // low 32 bits, so an ID such as 0x80000000 becomes negative and is also skipped.
            int id = (int)GetID();
            if (id > 0)
            {
                annotation = this.m_nativeNote;
                // When Module1.dyo reports at most 1 for the note, m_nativeNote is cleared before
                // the viewer call, so later calls on this wrapper fall back to their defaults.
                if (annotation != null && Module1.dyo((M3D.Object*)annotation) <= 1)
                {
                    this.m_nativeNote = null;
                }
                Module1.Viewer_DeleteAnnotation(m_viewer.GetView(), id);
            }
            return true;
        }

        /// <summary>
        /// Same steps as Delete, but returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Clear()
        {
            M3D.Annotation* annotation;
            int id = (int)GetID();
            if (id > 0)
            {
                annotation = this.m_nativeNote;
                if (annotation != null && Module1.dyo((M3D.Object*)annotation) <= 1)
                {
                    this.m_nativeNote = null;
                }
                Module1.Viewer_DeleteAnnotation(this.m_viewer.GetView(), id);
            }
            return false;
        }

        /// <summary>
        /// GetName, SetName, GetPropertyByKey and the color, alpha, restore, children and SVL
        /// members below give fixed results or do nothing for annotations.
        /// </summary>
        public virtual string GetName()
        {
            return "";
        }

        /// <summary>
        /// Delete and Clear rely on this 0 fallback to skip the viewer call.
        /// </summary>
        public virtual unsafe ulong GetID()
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                return Module1.Shape_GetID((M3D.Shape*)annotation);
            }
            return 0uL;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Visible()
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                return Module1.Shape_IsVisible((M3D.Shape*)annotation);
            }
            return false;
        }

        public virtual unsafe void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                Module1.Shape_SetVisible((M3D.Shape*)annotation, visible);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsSelected()
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                return Module1.Shape_IsSelected((M3D.Shape*)annotation);
            }
            return false;
        }

        public virtual unsafe void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected)
        {
            M3D.Annotation* annotation = this.m_nativeNote;
            if (annotation != null)
            {
                Module1.Shape_SetSelected((M3D.Shape*)annotation, selected);
            }
        }


        public virtual void SetName(string name)
        {
            return ;
        }

        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        public virtual SyriNex.Color GetColor()
        {
            return null;
        }

 
        public virtual void SetColor(SyriNex.Color color)
        {

        }


        public virtual void SetAlpha(float alpha)
        {

        }


        public virtual void ResetAlpha()
        {

        }


        public virtual void RestoreColor()
        {

        }


        public virtual void RestoreAlpha()
        {

        }


        public virtual void Restore()
        {
        }


        public virtual System.Collections.ArrayList GetChildren()
        {
            return null;
        }


        public virtual string GetSVLPath()
        {
            return null;
        }


        public virtual int GetSVLId()
        {
            return -1;
        }

        /// <summary>
        /// Reinterprets the pointer as M3D.Note* with no check; null stays null.
        /// </summary>
        public unsafe M3D.Note* GetNoteObj()
        {
            return (M3D.Note*)this.m_nativeNote;
        }

  
        /// <summary>
        /// Only m_nativeNote changes; m_annotationObj is left as it was.
        /// </summary>
        public unsafe void SetNativeNoteObj(M3D.Annotation* note)
        {
            this.m_nativeNote = note;
        }

        /// <summary>
        /// Removes the first anchor, second anchor and first shape from the viewer when nonzero;
        /// m_secondShape is not removed, and the fields keep their ids, so a second call passes the
        /// same ids again.
        /// </summary>
        public void ClearTmpPoint()
        {
            UInt32 firstAnChorShape, secondAnChorShape,firstShape;
            firstAnChorShape = this.m_fristAnChorShape;
            if (firstAnChorShape > 0u)
            {
                this.m_viewer.RemoveShape(firstAnChorShape);
            }
            secondAnChorShape = this.m_secondAnChorShape;
            if (secondAnChorShape > 0u)
            {
                this.m_viewer.RemoveShape(secondAnChorShape);
            }
            firstShape = this.m_firstShape;
            if (firstShape > 0u)
            {
                this.m_viewer.RemoveShape(firstShape);
            }
        }

        /// <summary>
        /// UpdateImagePos and UpdatePos both forward to UpdateAnnotationImagePos and do nothing
        /// without a viewer.
        /// </summary>
        public virtual void UpdateImagePos(float x, float y)
        {
            Viewer viewer = this.m_viewer;
            if (viewer != null)
            {
                viewer.UpdateAnnotationImagePos(this,x, y);
            }
        }

        public virtual void UpdatePos(float x, float y)
        {
            Viewer viewer = this.m_viewer;
            if (viewer != null)
            {
                viewer.UpdateAnnotationImagePos(this, x,y);
            }
        }

        /// <summary>
        /// Needs both a viewer and m_annotationObj before asking the viewer to update.
        /// </summary>
        public virtual unsafe void UpdateTagType()
        {
            var viewer = m_viewer;
            if (viewer != null)
            {
                if (m_annotationObj != null)
                {
                    viewer.UpdateAnnotationTagType(this);
                }
            }
        }


        /// <summary>
        /// ShapeId is passed to Module1.dyr as int and the result cast back to uint, so values
        /// above int.MaxValue wrap; m_viewer must be set.
        /// </summary>
        protected unsafe uint CreatePoint(M3D.Vector2* pos, uint ShapeId)
        {
            return (uint)Module1.dyr(pos, (int)ShapeId, Module1.View_GetSceneManager(m_viewer.GetView()));
        }

        private unsafe void FinalRelease()
        {
            this.m_annotationObj = null;
            this.m_nativeNote = null;
        }

        /// <summary>
        /// Only the disposing path clears the pointers; with false nothing happens.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                FinalRelease();
            }
        }

        /// <summary>
        /// Clears both pointers and skips finalization; calling it twice is harmless because it
        /// only assigns null.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }  
    }
}
