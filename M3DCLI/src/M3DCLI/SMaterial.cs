/*
 * Wraps a native base material pointer and exposes its name, a material type code and a resource
 * manager reference. The MaterialType_* statics list the type codes 0 to 4. The native constructor
 * sets the type to 0, and Compare judges two materials equal by that type code alone. GetName
 * reads the native name on each call when a pointer is present and caches it in m_name.
 */
using SyriNex;
using std;
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public class SMaterial : IDisposable
    {
        /// <summary>
        /// These are mutable statics, not constants, so code that changes them alters the codes
        /// every caller compares against.
        /// </summary>
        public const int MaterialType_Base = 0;

        public const int MaterialType_Phong = 1;

        public const int MaterialType_Pbr = 2;

        public const int MaterialType_Shader = 3;

        public const int MaterialType_MatCap = 4;

        public unsafe SMaterial(M3D.BaseMaterial* native)
        {
            this.m_native = native;
            this.m_materialType = 0;
            this.m_cliResourceManager = null;
            this.m_name = null;
            this.m_displayName = null;
        }

        public SMaterial()
        {
        }

        private void DestroyMaterial()
        {
        }

        public virtual ulong GetID()
        {
            return 0UL;
        }

        public virtual unsafe string GetName()
        {
            M3D.BaseMaterial* material = this.m_native;
            if (material != null)
            {
                std.NativeStdString* name = Module1.BaseMaterial_GetName(material);
                sbyte* chars;
                // Reads the returned std::string by the 32-bit MSVC layout. A capacity field at
                // byte 20 of 16 or more means the text is on the heap and the first word points to
                // it; a smaller value means the characters sit inline in the object.
                if (*(uint*)((byte*)name + 20) >= 16U)
                {
                    chars = *(sbyte**)name;
                }
                else
                {
                    chars = (sbyte*)name;
                }
                // new string(sbyte*) reads up to the first zero byte and decodes with the system
                // ANSI code page.
                this.m_name = new string(chars);
            }
            // Without a native material, the last cached name is returned, or null if none was
            // ever read.
            return this.m_name;
        }

        /// <summary>
        /// Sets the native material's name (the key it is kept under) and the cached name.
        /// </summary>
        public virtual unsafe void SetName(string name)
        {
            this.m_name = name;
            M3D.BaseMaterial* material = this.m_native;
            if (material != null)
            {
                using (NativeText nativeName = new NativeText(name))
                {
                    Module1.BaseMaterial_SetName(material, nativeName.Ptr);
                }
            }
        }

        /// <summary>
        /// The name shown to the user; kept on the managed side only, and copied by clone.
        /// </summary>
        public string GetDisplayName()
        {
            return this.m_displayName;
        }

        public void SetDisplayName(string displayName)
        {
            this.m_displayName = displayName;
        }

        /// <summary>
        /// Copies the other wrapper's native pointer, type code, names and resource manager, so
        /// both wrappers share one native material.
        /// </summary>
        public unsafe void clone(SMaterial smaterial)
        {
            this.m_native = smaterial.m_native;
            this.m_materialType = smaterial.m_materialType;
            this.m_uuid = smaterial.m_uuid;
            this.m_name = smaterial.m_name;
            this.m_displayName = smaterial.m_displayName;
            this.m_cliResourceManager = smaterial.m_cliResourceManager;
        }

        /// <summary>
        /// UV translate and scale are read through the inner-material view of the native pointer
        /// and copied into a new Vector2; null without a native material.
        /// </summary>
        public unsafe Vector2 GetUvTranslate()
        {
            Vector2 ret = null;
            if (this.m_native != null)
            {
                M3D.Vector2* translate = M3D.InnerMaterialuvTranslate((M3D.InnerMaterial*)this.m_native);
                ret = new Vector2(translate->m_x, translate->m_y);
            }
            return ret;
        }

        public unsafe Vector2 GetUvScale()
        {
            Vector2 ret = null;
            if (this.m_native != null)
            {
                M3D.Vector2* scale = M3D.InnerMaterialuvScale((M3D.InnerMaterial*)this.m_native);
                ret = new Vector2(scale->m_x, scale->m_y);
            }
            return ret;
        }

        public unsafe M3D.BaseMaterial* GetNatvie()
        {
            return this.m_native;
        }

        public unsafe ValueType GetNatviePtr()
        {
            return (IntPtr)((void*)this.m_native);
        }

        public int GetMaterialType()
        {
            return this.m_materialType;
        }

        public void SetCLIResourceManager(CLIResourceManager cliResourceManager)
        {
            this.m_cliResourceManager = cliResourceManager;
        }

        public CLIResourceManager GetCLIResourceManager()
        {
            return this.m_cliResourceManager;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Compare(SMaterial smaterial)
        {
            int result;
            // Only the type code is compared, so two Phong materials with different names compare
            // true; smaterial must not be null.
            if (this.GetMaterialType() == smaterial.GetMaterialType())
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result != 0;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DestroyMaterial();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected int m_materialType;

        protected string m_uuid;

        protected unsafe M3D.BaseMaterial* m_native;

        protected string m_name;

        protected string m_displayName;

        protected CLIResourceManager m_cliResourceManager;
    }
}
