/*
 * Wraps a native model pointer for C# callers. Nearly every method checks nativeModel and forwards
 * to a Module1.Model_ function, returning a fallback (null, 0, -1, false, or 1 for origin
 * transparency) when the pointer is null. A managed parent and children tree is kept in fields and
 * edited by AddChild, InsertChild, RemoveChild and SetParent without any native call. Some results
 * are cached: bodies are wrapped once, properties are built on first request through
 * InitProperties, and the name is refreshed whenever native supplies one. Dispose and Clear set
 * the pointer to null without freeing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using SyriNex;
namespace M3DCLI
{
    public partial class SModel : SShape, IDisposable
    {
        /// <summary>
        /// Set only through Init from the constructor; FinalRelease and Release set it to null, and
        /// after that every method returns its fallback.
        /// </summary>
        protected unsafe M3D.Model* nativeModel = null;

        /// <summary>
        /// Shared by Dispose(true) and Clear; only drops the pointer.
        /// </summary>
        private unsafe void FinalRelease()
        {
            nativeModel = null;
        }

        /// <summary>
        /// Managed back-link set by AddChild and InsertChild and cleared by RemoveChild only when
        /// it still points to this model.
        /// </summary>
        protected SModel parentModel = null;
        /// <summary>
        /// Null until the first AddChild or InsertChild; entries must be SModel because
        /// SetInitHighlight and GetIndex cast them.
        /// </summary>
        protected ArrayList children;
       
        /// <summary>
        /// A null pointer is accepted; the object then reports fallbacks everywhere.
        /// </summary>
        public unsafe SModel(M3D.Model* nativeModel)
        {
            modelName = null;
            this.parentModel = null;
            Init(nativeModel);
        }
        /// <summary>
        /// Always returns null.
        /// </summary>
        public SModel GetCopy()
        {
            return null;
        }

        public unsafe virtual M3D.Model* GetModel()
        {
            return this.nativeModel;
        }

        /// <summary>
        /// Boxed IntPtr; IntPtr.Zero when there is no native model.
        /// </summary>
        public unsafe ValueType GetModelPtr()
        {
            return (System.IntPtr)(void*)this.nativeModel;
        }

        /// <summary>
        /// Applies the flag to this model, then, when resub is true, recurses into each child with
        /// the same arguments; for a root with child A that has child B, the calls reach root, A
        /// and B in that order.
        /// </summary>
        public virtual void SetInitHighlight(bool isHighlight,bool resub)
        {
            SetInitHighlight(isHighlight);
            IEnumerator enumerator;
            if (resub)
            {
                ArrayList children = this.children;
                if (children != null)
                {
                    enumerator = children.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        do
                        {
                            (((SModel)enumerator.Current)).SetInitHighlight(isHighlight, resub);
                        }
                        while (enumerator.MoveNext());
                    }
                }
            }
        }
  
        /// <summary>
        /// False without a native model.
        /// </summary>
        public unsafe bool Selectable()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_Selectable(model);
            }
            return false;
        }
        /// <summary>
        /// The resub flag is forwarded to native unchanged; no managed children are visited here.
        /// </summary>
        public unsafe void Selectable(bool selectable, bool resub)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_Selectable(model, selectable, resub);
            }
        }
        /// <summary>
        /// May return null when no child was ever added.
        /// </summary>
        public virtual System.Collections.ArrayList GetChildren()
        {
            return this.children;
        }
        /// <summary>
        /// Filled once by GetBodies and never rebuilt.
        /// </summary>
        protected System.Collections.ArrayList bodies=null;
        protected string modelName;
        /// <summary>
        /// Null until GetProperties or InitProperties creates it.
        /// </summary>
        protected SProperties properties=null;

        /// <summary>
        /// On first call creates an empty SProperties, then InitProperties finds it non-null and
        /// adds the native pairs to it; later calls return the same object.
        /// </summary>
        public virtual SProperties GetProperties()
        {
            if (this.properties == null)
            {
                this.properties = new SProperties();
                InitProperties();
            }
            return this.properties;
        }
        /// <summary>
        /// rotation must not be null because Address is called on it.
        /// </summary>
        public unsafe void SetWorldRotation(SyriNex.Quaternion rotation)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetWorldRotation(model, rotation.Address());
            }
        }
        public unsafe void ClearDrawData()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_ClearDrawData(model);
            }
        }
        /// <summary>
        /// Builds a new Matrix3x4 filled from the address of the native matrix data; null when
        /// there is no native model.
        /// </summary>
        public unsafe SyriNex.Matrix3x4 GetWorldTransform()
        {
            SyriNex.Matrix3x4 matrix = null;
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                matrix = new SyriNex.Matrix3x4();
                matrix.FillByAddress((ulong)Module1.Matrix3x4_Data(Module1.Model_GetWorldTransform(model)));
            }
            return matrix;
        }
        
        /// <summary>
        /// Unlike SetPlcMatrix there is no null check on matrix, so it must not be null.
        /// </summary>
        public unsafe void SetWorldTransform(SyriNex.Matrix3x4 matrix)
        {
            if (this.nativeModel != null)
            {
                Module1.Model_SetWorldTransform(this.nativeModel, matrix.Address());
            }
        }

        /// <summary>
        /// The model's placement matrix (relative to its parent).
        /// </summary>
        public unsafe SyriNex.Matrix3x4 GetPlcMatrix()
        {
            // Same fill pattern as GetWorldTransform, using the placement matrix.
            SyriNex.Matrix3x4 matrix = null;
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                matrix = new SyriNex.Matrix3x4();
                matrix.FillByAddress((ulong)Module1.Matrix3x4_Data(Module1.Model_GetPlcMatrix(model)));
            }
            return matrix;
        }

        public unsafe void SetPlcMatrix(SyriNex.Matrix3x4 matrix)
        {
            // A null matrix is ignored rather than raising an error.
            if (this.nativeModel != null && matrix != null)
            {
                Module1.Model_SetPlcMatrix(this.nativeModel, matrix.Address());
            }
        }

        /// <summary>
        /// The model's origin in world coordinates; null without a native model.
        /// </summary>
        public unsafe SyriNex.Vector3 GetWorldPosition()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                // A null native vector also gives null.
                M3D.Vector3* v = Module1.Model_GetWorldPosition(model);
                if (v != null)
                {
                    return new SyriNex.Vector3(v->m_x, v->m_y, v->m_z);
                }
            }
            return null;
        }
        /// <summary>
        /// view must not be null because GetModelView is called on it; iIndex is passed to native
        /// unchecked.
        /// </summary>
        public unsafe void InsertModelView(int iIndex,SModelView view)
        {
            if (this.nativeModel != null)
            {
                Module1.Model_InsertModelView(this.nativeModel, iIndex, view.GetModelView());
            }
        }
  
        public unsafe void RemoveModelView(int viewId)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_RemoveModelView(model, viewId);
            }
        }

        public unsafe void MoveModelView(int viewId, int preViewId)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_MoveModelView(model, viewId, preViewId);
            }
        }

        public unsafe int GetBodiesCount()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetBodiesCount(model);
            }
            return 0;
        }

        /// <summary>
        /// Nothing is added when this model has no native pointer. ArrayList.Add allows the same
        /// child twice, subModel must not be null, and the child is not removed from a previous
        /// parent's list.
        /// </summary>
        public unsafe void AddChild(SModel subModel)
        {
            if (this.nativeModel != null)
            {
                if (this.children == null)
                {
                    this.children = new System.Collections.ArrayList();
                }
                this.children.Add(subModel);
                subModel.parentModel = this;
            }
        }

        /// <summary>
        /// ArrayList.Remove drops only the first matching entry; the parent link is cleared only
        /// when it points here, so removing a child that belongs elsewhere leaves its parent alone.
        /// </summary>
        public unsafe void RemoveChild(SModel subModel)
        {
            if (this.nativeModel != null)
            {
                ArrayList children = this.children;
                if (children != null)
                {
                    children.Remove(subModel);
                }
                if (subModel != null && subModel.parentModel == this)
                {
                    subModel.parentModel = null;
                }
            }
        }

        /// <summary>
        /// A negative index is skipped silently, but an index above Count makes ArrayList.Insert
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public unsafe void InsertChild(SModel subModel,int iIdx)
        {
            if (subModel != null && iIdx >= 0 && this.nativeModel != null)
            {
                if (this.children == null)
                {
                    this.children = new ArrayList();
                }
                this.children.Insert(iIdx, subModel);
                subModel.parentModel = this;
            }
        }
  
        /// <summary>
        /// Returns the first position whose entry compares == to subModel, or -1 for a null list,
        /// an empty list, a null argument or no match.
        /// </summary>
        public int GetIndex(SModel subModel)
        {
            var children = this.children;
            if (children != null && children.Count > 0 && subModel != null)
            {
                for (var i = 0; i < this.children.Count; i++)
                {
                    if (((SModel)this.children[i]) == subModel)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public SModel GetParent()
        {
            return this.parentModel;
        }
        /// <summary>
        /// Sets only the link; neither parent's children list changes.
        /// </summary>
        public void SetParent(SModel model)
        {
            this.parentModel = model;
        }
    
        /// <summary>
        /// material must not be null because GetNatvie is called on it; a null native material is
        /// skipped.
        /// </summary>
        public unsafe void SetMaterial(SMaterial material,bool resub)
        {
            if (this.nativeModel != null)
            {
                var BaseMaterial = material.GetNatvie();
                if (BaseMaterial != null)
                {
                    Module1.Model_SetMaterial(this.nativeModel, BaseMaterial, resub);
                }
            }
        }

        /// <summary>
        /// Sets the material on the model and its sub-models.
        /// </summary>
        public void SetMaterial(SMaterial material)
        {
            // resub is always true here.
            SetMaterial(material, true);
        }

        public unsafe void AddModelView(SModelView view)
        {
            // A null view is ignored.
            if (this.nativeModel != null && view != null)
            {
                Module1.Model_AddModelView(this.nativeModel, view.GetModelView());
            }
        }

        /// <summary>
        /// The model's views, wrapped anew on each call.
        /// </summary>
        public unsafe ArrayList GetModelViewList()
        {
            // Returns an empty list, not null, without a model; null native views are skipped, so
            // with a count of 3 and one null view the list holds 2 and indices shift.
            ArrayList views = new ArrayList();
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                int count = Module1.Model_GetModelViewCount(model);
                for (int i = 0; i < count; i++)
                {
                    M3D.ModelView* view = Module1.Model_GetModelView(model, i);
                    if (view != null)
                    {
                        views.Add(new SModelView(view));
                    }
                }
            }
            return views;
        }

        /// <summary>
        /// The model's bodies, wrapped once and kept; null without a native model.
        /// </summary>
        public unsafe ArrayList GetBodies()
        {
            M3D.Model* model = this.nativeModel;
            // Built only when the cache is null, so later calls return the same list even if the
            // native body count changes; without a model the result is null.
            if (model != null && this.bodies == null)
            {
                this.bodies = new ArrayList();
                int count = Module1.Model_GetBodiesCount(model);
                for (int i = 0; i < count; i++)
                {
                    M3D.Body* body = Module1.Model_GetBody(model, i);
                    if (body != null)
                    {
                        this.bodies.Add(new SBody(body));
                    }
                }
            }
            return this.bodies;
        }

        /// <summary>
        /// The model's PMI (SPMIData), wrapped anew on each call.
        /// </summary>
        public unsafe ArrayList GetPMIList()
        {
            // A new list is returned on each call; null native entries are skipped as for model
            // views.
            ArrayList pmis = new ArrayList();
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                int count = Module1.Model_GetPMICount(model);
                for (int i = 0; i < count; i++)
                {
                    M3D.PMIData* pmi = Module1.Model_GetPMI(model, i);
                    if (pmi != null)
                    {
                        pmis.Add(new SPMIData(pmi));
                    }
                }
            }
            return pmis;
        }

        /// <summary>
        /// -1 without a native model.
        /// </summary>
        public unsafe int GetProtoTypeId()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetProtoTypeId(model);
            }
            return -1;
        }

        /// <summary>
        /// The color set on this model itself (not one it shows from a parent or material); null
        /// when it has none.
        /// </summary>
        public unsafe SyriNex.Color GetSelfColor()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                // A null native color also gives null.
                M3D.Color* c = Module1.Model_GetSelfColor(model);
                if (c != null)
                {
                    return new SyriNex.Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return null;
        }

        /// <summary>
        /// Null when there is no model or the native box pointer is null; otherwise a new
        /// BoundingBox is filled from the box address.
        /// </summary>
        public unsafe SyriNex.BoundingBox GetWorldBoudingBox()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                M3D.BoundingBox* box = Module1.Model_GetWorldBoundingBox(model);
                if (box != null)
                {
                    SyriNex.BoundingBox result = new SyriNex.BoundingBox();
                    result.FillByAddress((ulong)box);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the model's data has been read completely (asynchronous reading).
        /// </summary>
        public unsafe bool LoadComplete()
        {
            // False without a native model.
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_IsLoadComplete(model);
            }
            return false;
        }

        /// <summary>
        /// Reads the model's native data again (name, properties, drawing data); the cached
        /// properties are dropped so GetProperties reads them anew.
        /// </summary>
        public unsafe void ReLoad(bool reloadChildren)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                // Without a native model nothing is reloaded and properties are left untouched.
                Module1.Model_ReLoad(model, reloadChildren);
                if (this.properties != null)
                {
                    this.properties.clear();
                }
            }
        }

        /// <summary>
        /// Both branches end with nativeModel set to null, through FinalRelease or Release.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                FinalRelease();
            }else{
                Release();
            }
        }

    
        /// <summary>
        /// False without a native model; force is passed through unchanged.
        /// </summary>
        public unsafe bool GenTextureCoords(bool force)
        {
            M3D.Model* model;
            var generated = false;
            model = this.nativeModel;
            if (model != null)
            {
                generated = Module1.Model_GenTextureCoords(model, force);
            }
            return generated;
        }
     
        /// <summary>
        /// Same fill pattern, using the original placement matrix.
        /// </summary>
        public unsafe SyriNex.Matrix3x4 GetOrigPlcMartirx()
        {
            M3D.Model* model;
            SyriNex.Matrix3x4 matrix = null;
            model = this.nativeModel;
            if (model != null)
            {
                matrix = new SyriNex.Matrix3x4();
                matrix.FillByAddress((ulong)Module1.Matrix3x4_Data(Module1.Model_GetOrigPlcMatrix(model)));
            }
            return matrix;
        }
     
        /// <summary>
        /// origPlcMatrix must not be null because Address is called on it.
        /// </summary>
        public unsafe void SetOrigPlcMatrix(SyriNex.Matrix3x4 origPlcMatrix)
        {
            if (this.nativeModel != null)
            {
                Module1.Model_SetOrigPlcMatrix(this.nativeModel, origPlcMatrix.Address());
            }
        }
      
        /// <summary>
        /// Recursive: a child returns its parent's original world matrix multiplied by its own
        /// original placement. For root R, child C and grandchild G, G yields
        /// R.Multiply(C).Multiply(G), with each matrix the original placement of that model.
        /// </summary>
        public unsafe SyriNex.Matrix3x4 GetOrigWldMartirx()
        {
            M3D.Model* model;
            SyriNex.Matrix3x4 matrix,placementMatrix;
            M3D.Matrix3x4* nativeMatrix;
            var parent = this.parentModel;
            if (parent != null)
            {
                placementMatrix = null;
                model = this.nativeModel;
                if (model != null)
                {
                    M3D.Matrix3x4* nativePlacementMatrix = Module1.Model_GetOrigPlcMatrix(model);
                    placementMatrix = new SyriNex.Matrix3x4();
                    placementMatrix.FillByAddress((ulong)Module1.Matrix3x4_Data(nativePlacementMatrix));
                }
                return parent.GetOrigWldMartirx().Multiply(placementMatrix);
            }
            // A model without a parent returns its own original placement, or null when it has no
            // native model.
            matrix = null;
            model = nativeModel;
            if (model != null)
            {
                nativeMatrix = Module1.Model_GetOrigPlcMatrix(model);
                matrix = new SyriNex.Matrix3x4();
                matrix.FillByAddress((ulong)Module1.Matrix3x4_Data(nativeMatrix));
            }
            return matrix;
        }

        public unsafe void SetNeedClip(bool val)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetNeedClip(model, val);
            }
        }
   
        /// <summary>
        /// rotation must not be null because Address is called on it.
        /// </summary>
        public unsafe void SetModelRotation(SyriNex.Quaternion rotation)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetModelRotation(model, rotation.Address());
            }
        }

        public unsafe void SetOriginTransparency(float fTrans)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetOriginTransparency(model, fTrans);
            }
        }

        public unsafe float GetOriginTransparency()
        {
            M3D.Model* model;
            // The fallback here is 1, not 0 as in GetAlpha.
            var transparency = 1f;
            model = this.nativeModel;
            if (model != null)
            {
                transparency = Module1.Model_GetOriginTransparency(model);
            }
            return transparency;
        }
     
        /// <summary>
        /// iType is passed to native unchecked; relSub is forwarded unchanged.
        /// </summary>
        public unsafe void SetDrawMode(int iType,bool relSub)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetDrawMode(model, iType, relSub);
            }
        }
       
        public unsafe int GetDrawMode()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetDrawMode(model);
            }
            // 0 without a native model.
            return 0;
        }
       
        public unsafe void RemoveModelPMI(int PMIID)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_RemoveModelPMI(model, PMIID);
            }
        }


        /// <summary>
        /// Only stores the pointer; nothing is read from native here.
        /// </summary>
        private unsafe void Init(M3D.Model* nativeModel)
        {
            this.nativeModel = nativeModel;
        }

        private unsafe void Release()
        {
            this.nativeModel = null;
        }

        /// <summary>
        /// Creates the properties object if needed, then appends each native key and value by
        /// index, read as null-terminated 8-bit strings; without a model the object stays empty.
        /// </summary>
        public virtual unsafe void InitProperties()
        {
            M3D.Model* model = this.nativeModel;
            if (this.properties == null)
            {
                this.properties = new SProperties();
            }
            if (model != null)
            {
                int count = Module1.Model_GetPropertyCount(model);
                for (int i = 0; i < count; i++)
                {
                    this.properties.AddProperty(new string(Module1.Model_GetPropertyKey(model, i)), new string(Module1.Model_GetPropertyValue(model, i)));
                }
            }
        }

        public unsafe void SetInitHighlight(bool isHighlight)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetInitHighlight(model, isHighlight);
            }
        }

        /// <summary>
        /// 0 without a native model.
        /// </summary>
        public unsafe virtual ulong GetID()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetID(model);
            }
            return 0uL;
        }

        /// <summary>
        /// The cache is refreshed only when native returns a name; otherwise the last value is
        /// returned, which is null from the constructor or whatever SetName stored.
        /// </summary>
        public unsafe virtual string GetName()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                sbyte* name = Module1.Model_GetName(model);
                if (name != null)
                {
                    this.modelName = new string(name);
                }
            }
            return this.modelName;
        }

        /// <summary>
        /// The cache is set before the null check, so the name is kept even without a native model.
        /// </summary>
        public unsafe virtual void SetName(string name)
        {
            this.modelName = name;
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                // The name is copied into unmanaged memory as ANSI text and freed in the finally
                // block, even if the native call throws.
                IntPtr nativeName = Marshal.StringToHGlobalAnsi(name);
                try
                {
                    Module1.Model_SetName(model, (sbyte*)nativeName.ToPointer());
                }
                finally
                {
                    Marshal.FreeHGlobal(nativeName);
                }
            }
        }

        /// <summary>
        /// Uses GetProperties, so the first lookup builds the property set.
        /// </summary>
        public virtual string GetPropertyByKey(string key)
        {
            return GetProperties().getProperty(key);
        }

        public unsafe virtual bool Visible()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_IsVisible(model);
            }
            // False without a native model.
            return false;
        }

        public unsafe virtual void SetVisible(bool visible)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetVisible(model, visible);
            }
        }

        /// <summary>
        /// Null when there is no model or native returns no color.
        /// </summary>
        public unsafe virtual SyriNex.Color GetColor()
        {
            SyriNex.Color result = null;
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                M3D.Color* c = Module1.Model_GetColor(model);
                if (c != null)
                {
                    result = new SyriNex.Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return result;
        }

        public unsafe virtual void SetColor(SyriNex.Color color)
        {
            M3D.Model* model = this.nativeModel;
            // A null color is ignored.
            if (model != null && color != null)
            {
                Module1.Model_SetColor(model, color.Address());
            }
        }

        /// <summary>
        /// SetAlpha, ResetAlpha, RestoreColor, RestoreAlpha and Restore only forward to native when
        /// the pointer is set.
        /// </summary>
        public unsafe virtual void SetAlpha(float alpha)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetAlpha(model, alpha);
            }
        }

        public unsafe virtual void ResetAlpha()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_ResetAlpha(model);
            }
        }

        public unsafe virtual void RestoreColor()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_RestoreColor(model);
            }
        }

        public unsafe virtual void RestoreAlpha()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_RestoreAlpha(model);
            }
        }

        public unsafe virtual void Restore()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_Restore(model);
            }
        }

        public unsafe virtual void SetSelected(bool selected)
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                Module1.Model_SetSelected(model, selected);
            }
        }

        public unsafe virtual bool IsSelected()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_IsSelected(model);
            }
            return false;
        }

        /// <summary>
        /// Drops the native pointer and returns true; the children list and parent link stay as
        /// they were, and afterwards every method returns its fallback.
        /// </summary>
        public virtual bool Clear()
        {
            FinalRelease();
            return true;
        }

        public unsafe virtual string GetSVLPath()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                // Null when there is no model or native returns no path.
                sbyte* path = Module1.Model_GetSVLPath(model);
                if (path != null)
                {
                    return new string(path);
                }
            }
            return null;
        }

        public unsafe virtual string GetPath()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                // Same null rules as GetSVLPath.
                sbyte* path = Module1.Model_GetPath(model);
                if (path != null)
                {
                    return new string(path);
                }
            }
            return null;
        }

        /// <summary>
        /// The surface area and the volume the engine computes from the model's meshes (0 without a model).
        /// </summary>
        public unsafe float GetArea()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetArea(model);
            }
            return 0f;
        }

        /// <summary>
        /// 0 without a native model.
        /// </summary>
        public unsafe float GetVolume()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetVolume(model);
            }
            return 0f;
        }

        /// <summary>
        /// -1 without a native model.
        /// </summary>
        public unsafe virtual int GetSVLId()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetSVLId(model);
            }
            return -1;
        }

        /// <summary>
        /// The model's transparency as last set by SetAlpha; 0 without a native model.
        /// </summary>
        public unsafe float GetAlpha()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetAlpha(model);
            }
            return 0f;
        }

        /// <summary>
        /// An assembly is a model with sub-models.
        /// </summary>
        public bool IsAssembly()
        {
            // Calls the virtual GetChildren, so a subclass override decides the answer; a null or
            // empty list means not an assembly.
            System.Collections.ArrayList children = GetChildren();
            return children != null && children.Count > 0;
        }

        /// <summary>
        /// Moves the model's origin to a world position.
        /// </summary>
        public unsafe void SetWorldPosition(SyriNex.Vector3 position)
        {
            M3D.Model* model = this.nativeModel;
            // A null position is ignored.
            if (model != null && position != null)
            {
                Module1.Model_SetWorldPosition(model, position.Address());
            }
        }

        /// <summary>
        /// Clears the pointer through Dispose(true) and skips finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
