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
        protected unsafe M3D.Model* nativeModel = (M3D.Model*)0;

        private unsafe void FinalRelease()
        {
            nativeModel = (M3D.Model*)0;
        }

        protected SModel parentModel = null;
        protected ArrayList children;
       
        public unsafe SModel(M3D.Model* nativeModel)
        {
            modelName = null;
            this.parentModel = null;
            Init(nativeModel);
        }
        public SModel GetCopy()
        {
            return null;
        }

        public unsafe virtual M3D.Model* GetModel()
        {
            return this.nativeModel;
        }

        public unsafe ValueType GetModelPtr()
        {
            return (System.IntPtr)(void*)this.nativeModel;
        }

        public virtual void SetInitHighlight(bool isHighlight,bool resub)
        {
            SetInitHighlight(isHighlight);
            IEnumerator enumerator;
            if (resub)
            {
                ArrayList a = this.children;
                if (a != null)
                {
                    enumerator = a.GetEnumerator();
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
  
        public unsafe bool Selectable()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_Selectable(a);
            }
            return false;
        }
        public unsafe void Selectable(bool selectable, bool resub)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_Selectable(a, selectable, resub);
            }
        }
        public virtual System.Collections.ArrayList GetChildren()
        {
            return this.children;
        }
        protected System.Collections.ArrayList bodies=null;
        protected string modelName;
        protected SProperties properties=null;

        public virtual SProperties GetProperties()
        {
            if (this.properties == null)
            {
                this.properties = new SProperties();
                InitProperties();
            }
            return this.properties;
        }
        public unsafe void SetWorldRotation(SyriNex.Quaternion rotation)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetWorldRotation(a, rotation.Address());
            }
        }
        public unsafe void ClearDrawData()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_ClearDrawData(a);
            }
        }
        public unsafe SyriNex.Matrix3x4 GetWorldTransform()
        {
            SyriNex.Matrix3x4 a = null;
            M3D.Model* n = this.nativeModel;
            if (n != null)
            {
                a = new SyriNex.Matrix3x4();
                a.FillByAddress((ulong)(void*)Module1.Matrix3x4_Data(Module1.Model_GetWorldTransform(n)));
            }
            return a;
        }
        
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
            SyriNex.Matrix3x4 a = null;
            M3D.Model* n = this.nativeModel;
            if (n != null)
            {
                a = new SyriNex.Matrix3x4();
                a.FillByAddress((ulong)(void*)Module1.Matrix3x4_Data(Module1.Model_GetPlcMatrix(n)));
            }
            return a;
        }

        public unsafe void SetPlcMatrix(SyriNex.Matrix3x4 matrix)
        {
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
            M3D.Model* n = this.nativeModel;
            if (n != null)
            {
                M3D.Vector3* v = Module1.Model_GetWorldPosition(n);
                if (v != null)
                {
                    return new SyriNex.Vector3(v->m_x, v->m_y, v->m_z);
                }
            }
            return null;
        }
        public unsafe void InsertModelView(int iIndex,SModelView view)
        {
            if (this.nativeModel != null)
            {
                Module1.Model_InsertModelView(this.nativeModel, iIndex, view.GetModelView());
            }
        }
  
        public unsafe void RemoveModelView(int viewId)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_RemoveModelView(a, viewId);
            }
        }

        public unsafe void MoveModelView(int viewId, int preViewId)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_MoveModelView(a, viewId, preViewId);
            }
        }

        public unsafe int GetBodiesCount()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetBodiesCount(a);
            }
            return 0;
        }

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

        public unsafe void RemoveChild(SModel subModel)
        {
            if (this.nativeModel != null)
            {
                ArrayList a = this.children;
                if (a != null)
                {
                    a.Remove(subModel);
                }
                if (subModel != null && subModel.parentModel == this)
                {
                    subModel.parentModel = null;
                }
            }
        }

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
  
        public int GetIndex(SModel subModel)
        {
            var a = this.children;
            if (a != null && a.Count > 0 && subModel != null)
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
        public void SetParent(SModel model)
        {
            this.parentModel = model;
        }
    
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
            SetMaterial(material, true);
        }

        public unsafe void AddModelView(SModelView view)
        {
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
            ArrayList views = new ArrayList();
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                int count = Module1.Model_GetModelViewCount(a);
                for (int i = 0; i < count; i++)
                {
                    M3D.ModelView* view = Module1.Model_GetModelView(a, i);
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
            M3D.Model* a = this.nativeModel;
            if (a != null && this.bodies == null)
            {
                this.bodies = new ArrayList();
                int count = Module1.Model_GetBodiesCount(a);
                for (int i = 0; i < count; i++)
                {
                    M3D.Body* body = Module1.Model_GetBody(a, i);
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
            ArrayList pmis = new ArrayList();
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                int count = Module1.Model_GetPMICount(a);
                for (int i = 0; i < count; i++)
                {
                    M3D.PMIData* pmi = Module1.Model_GetPMI(a, i);
                    if (pmi != null)
                    {
                        pmis.Add(new SPMIData(pmi));
                    }
                }
            }
            return pmis;
        }

        public unsafe int GetProtoTypeId()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetProtoTypeId(a);
            }
            return -1;
        }

        /// <summary>
        /// The color set on this model itself (not one it shows from a parent or material); null
        /// when it has none.
        /// </summary>
        public unsafe SyriNex.Color GetSelfColor()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                M3D.Color* c = Module1.Model_GetSelfColor(a);
                if (c != null)
                {
                    return new SyriNex.Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return null;
        }

        public unsafe SyriNex.BoundingBox GetWorldBoudingBox()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                M3D.BoundingBox* box = Module1.Model_GetWorldBoundingBox(a);
                if (box != null)
                {
                    SyriNex.BoundingBox result = new SyriNex.BoundingBox();
                    result.FillByAddress((ulong)(void*)box);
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
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_IsLoadComplete(a);
            }
            return false;
        }

        /// <summary>
        /// Reads the model's native data again (name, properties, drawing data); the cached
        /// properties are dropped so GetProperties reads them anew.
        /// </summary>
        public unsafe void ReLoad(bool reloadChildren)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_ReLoad(a, reloadChildren);
                if (this.properties != null)
                {
                    this.properties.clear();
                }
            }
        }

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

    
        public unsafe bool GenTextureCoords(bool force)
        {
            M3D.Model* a;
            var b = false;
            a = this.nativeModel;
            if (a != null)
            {
                b = Module1.Model_GenTextureCoords(a, force);
            }
            return b;
        }
     
        public unsafe SyriNex.Matrix3x4 GetOrigPlcMartirx()
        {
            M3D.Model* n;
            SyriNex.Matrix3x4 a = null;
            n = this.nativeModel;
            if (n != null)
            {
                a = new SyriNex.Matrix3x4();
                a.FillByAddress((ulong)(void*)Module1.Matrix3x4_Data(Module1.Model_GetOrigPlcMatrix(n)));
            }
            return a;
        }
     
        public unsafe void SetOrigPlcMatrix(SyriNex.Matrix3x4 origPlcMatrix)
        {
            if (this.nativeModel != null)
            {
                Module1.Model_SetOrigPlcMatrix(this.nativeModel, origPlcMatrix.Address());
            }
        }
      
        public unsafe SyriNex.Matrix3x4 GetOrigWldMartirx()
        {
            M3D.Model* a;
            SyriNex.Matrix3x4 B,m;
            M3D.Matrix3x4* n;
            var i = this.parentModel;
            if (i != null)
            {
                m = null;
                a = this.nativeModel;
                if (a != null)
                {
                    M3D.Matrix3x4* q = Module1.Model_GetOrigPlcMatrix(a);
                    m = new SyriNex.Matrix3x4();
                    m.FillByAddress((ulong)(void*)Module1.Matrix3x4_Data(q));
                }
                return i.GetOrigWldMartirx().Multiply(m);
            }
            B = null;
            a = nativeModel;
            if (a != null)
            {
                n = Module1.Model_GetOrigPlcMatrix(a);
                B = new SyriNex.Matrix3x4();
                B.FillByAddress((ulong)(void*)Module1.Matrix3x4_Data(n));
            }
            return B;
        }

        public unsafe void SetNeedClip(bool val)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetNeedClip(a, val);
            }
        }
   
        public unsafe void SetModelRotation(SyriNex.Quaternion rotation)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetModelRotation(a, rotation.Address());
            }
        }

        public unsafe void SetOriginTransparency(float fTrans)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetOriginTransparency(a, fTrans);
            }
        }

        public unsafe float GetOriginTransparency()
        {
            M3D.Model* a;
            var b = 1f;
            a = this.nativeModel;
            if (a != null)
            {
                b = Module1.Model_GetOriginTransparency(a);
            }
            return b;
        }
     
        public unsafe void SetDrawMode(int iType,bool relSub)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetDrawMode(a, iType, relSub);
            }
        }
       
        public unsafe int GetDrawMode()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetDrawMode(a);
            }
            return 0;
        }
       
        public unsafe void RemoveModelPMI(int PMIID)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_RemoveModelPMI(a, PMIID);
            }
        }


        private unsafe void Init(M3D.Model* nativeModel)
        {
            this.nativeModel = nativeModel;
        }

        private unsafe void Release()
        {
            this.nativeModel = (M3D.Model*)0;
        }

        public virtual unsafe void InitProperties()
        {
            M3D.Model* a = this.nativeModel;
            if (this.properties == null)
            {
                this.properties = new SProperties();
            }
            if (a != null)
            {
                int count = Module1.Model_GetPropertyCount(a);
                for (int i = 0; i < count; i++)
                {
                    this.properties.AddProperty(new string(Module1.Model_GetPropertyKey(a, i)), new string(Module1.Model_GetPropertyValue(a, i)));
                }
            }
        }

        public unsafe void SetInitHighlight(bool isHighlight)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetInitHighlight(a, isHighlight);
            }
        }

        public unsafe virtual ulong GetID()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetID(a);
            }
            return 0uL;
        }

        public unsafe virtual string GetName()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                sbyte* name = Module1.Model_GetName(a);
                if (name != null)
                {
                    this.modelName = new string(name);
                }
            }
            return this.modelName;
        }

        public unsafe virtual void SetName(string name)
        {
            this.modelName = name;
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                IntPtr p = Marshal.StringToHGlobalAnsi(name);
                try
                {
                    Module1.Model_SetName(a, (sbyte*)p.ToPointer());
                }
                finally
                {
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        public virtual string GetPropertyByKey(string key)
        {
            return GetProperties().getProperty(key);
        }

        public unsafe virtual bool Visible()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_IsVisible(a);
            }
            return false;
        }

        public unsafe virtual void SetVisible(bool visible)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetVisible(a, visible);
            }
        }

        public unsafe virtual SyriNex.Color GetColor()
        {
            SyriNex.Color result = null;
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                M3D.Color* c = Module1.Model_GetColor(a);
                if (c != null)
                {
                    result = new SyriNex.Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return result;
        }

        public unsafe virtual void SetColor(SyriNex.Color color)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null && color != null)
            {
                Module1.Model_SetColor(a, color.Address());
            }
        }

        public unsafe virtual void SetAlpha(float alpha)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetAlpha(a, alpha);
            }
        }

        public unsafe virtual void ResetAlpha()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_ResetAlpha(a);
            }
        }

        public unsafe virtual void RestoreColor()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_RestoreColor(a);
            }
        }

        public unsafe virtual void RestoreAlpha()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_RestoreAlpha(a);
            }
        }

        public unsafe virtual void Restore()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_Restore(a);
            }
        }

        public unsafe virtual void SetSelected(bool selected)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                Module1.Model_SetSelected(a, selected);
            }
        }

        public unsafe virtual bool IsSelected()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_IsSelected(a);
            }
            return false;
        }

        public virtual bool Clear()
        {
            FinalRelease();
            return true;
        }

        public unsafe virtual string GetSVLPath()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                sbyte* path = Module1.Model_GetSVLPath(a);
                if (path != null)
                {
                    return new string(path);
                }
            }
            return null;
        }

        public unsafe virtual string GetPath()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                sbyte* path = Module1.Model_GetPath(a);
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
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetArea(a);
            }
            return 0f;
        }

        public unsafe float GetVolume()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetVolume(a);
            }
            return 0f;
        }

        public unsafe virtual int GetSVLId()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetSVLId(a);
            }
            return -1;
        }

        /// <summary>
        /// The model's transparency as last set by SetAlpha; 0 without a native model.
        /// </summary>
        public unsafe float GetAlpha()
        {
            M3D.Model* a = this.nativeModel;
            if (a != null)
            {
                return Module1.Model_GetAlpha(a);
            }
            return 0f;
        }

        /// <summary>
        /// An assembly is a model with sub-models.
        /// </summary>
        public bool IsAssembly()
        {
            System.Collections.ArrayList children = GetChildren();
            return children != null && children.Count > 0;
        }

        /// <summary>
        /// Moves the model's origin to a world position.
        /// </summary>
        public unsafe void SetWorldPosition(SyriNex.Vector3 position)
        {
            M3D.Model* a = this.nativeModel;
            if (a != null && position != null)
            {
                Module1.Model_SetWorldPosition(a, position.Address());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
