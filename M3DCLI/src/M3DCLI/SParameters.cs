/*
 * The engine-wide parameters: reading options, drawing buffers, removal of small parts and named
 * text parameters. Each call forwards to the engine's one parameters object; named parameters give
 * back the text last set for their key.
 */
using SyriNex;

namespace M3DCLI
{
    public static partial class SParameters
    {
        public static bool UpperName
        {
            get
            {
                return GetUpperName();
            }
            set
            {
                SetUpperName(value);
            }
        }

        private static unsafe bool GetUpperName()
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                return Module1.Parameters_GetUpperName(parameters);
            }
            return false;
        }

        private static unsafe void SetUpperName(bool upperName)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUpperName(parameters, upperName);
            }
        }

        public static unsafe uint GetLimitDistance()
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                return Module1.Parameters_GetLimitDistance(parameters);
            }
            return 0;
        }

        public static unsafe bool GetMergeFace()
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                return Module1.Parameters_GetMergeFace(parameters);
            }
            return false;
        }

        public static unsafe void SetMergeFace(bool mergeFace)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetMergeFace(parameters, mergeFace);
            }
        }

        public static unsafe string GetParameter(string key)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                using (NativeText nativeKey = new NativeText(key))
                {
                    return NativeText.ToManaged(Module1.Parameters_GetParameter(parameters, nativeKey.Ptr));
                }
            }
            return null;
        }

        public static unsafe void SetParameter(string key, string value)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                using (NativeText nativeKey = new NativeText(key))
                {
                    using (NativeText nativeValue = new NativeText(value))
                    {
                        Module1.Parameters_SetParameter(parameters, nativeKey.Ptr, nativeValue.Ptr);
                    }
                }
            }
        }

        public static unsafe void SetColor(string key, SyriNex.Color color)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                using (NativeText nativeKey = new NativeText(key))
                {
                    Module1.Parameters_SetColor(parameters, nativeKey.Ptr, color != null ? color.Address() : 0uL);
                }
            }
        }

        public static unsafe bool GetReadEdgeFlag()
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                return Module1.Parameters_GetReadEdgeFlag(parameters);
            }
            return false;
        }

        public static unsafe void SetReadEdgeFlag(bool readEdge)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetReadEdgeFlag(parameters, readEdge);
            }
        }

        public static unsafe bool GetShowVRInMainView()
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                return Module1.Parameters_GetShowVRInMainView(parameters);
            }
            return false;
        }

        public static unsafe void SetShowVRInMainView(bool show)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetShowVRInMainView(parameters, show);
            }
        }

        public static unsafe void SetBackgroudTopColor(SyriNex.Color color)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetBackgroudTopColor(parameters, color != null ? color.Address() : 0uL);
            }
        }

        public static unsafe void SetCheckErrorPoint(bool check)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetCheckErrorPoint(parameters, check);
            }
        }

        public static unsafe void SetDefaultViewType(int viewType)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetDefaultViewType(parameters, viewType);
            }
        }

        public static unsafe void SetDrawDataBufferType(int bufferType)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetDrawDataBufferType(parameters, bufferType);
            }
        }

        public static unsafe void SetFieldSize(float fieldSize)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetFieldSize(parameters, fieldSize);
            }
        }

        public static unsafe void SetFoucusModelScaleFactor(float factor)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetFoucusModelScaleFactor(parameters, factor);
            }
        }

        public static unsafe void SetLimitFreeMemory(int size)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetLimitFreeMemory(parameters, size);
            }
        }

        public static unsafe void SetOptimzeLimitFreeMemory(int size)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetOptimzeLimitFreeMemory(parameters, size);
            }
        }

        public static unsafe void SetLoadExternInfo(bool load)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetLoadExternInfo(parameters, load);
            }
        }

        public static unsafe void SetMergeFaceLevel(int level)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetMergeFaceLevel(parameters, level);
            }
        }

        public static unsafe void SetMsaaNum(int msaaNum)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetMsaaNum(parameters, msaaNum);
            }
        }

        public static unsafe void SetNeverSeeScreenPixel(int pixel)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetNeverSeeScreenPixel(parameters, pixel);
            }
        }

        public static unsafe void SetOpenGLVersion(int version)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetOpenGLVersion(parameters, version);
            }
        }

        public static unsafe void SetRemoveMode(int mode)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetRemoveMode(parameters, mode);
            }
        }

        public static unsafe void SetRemoveSize(int size)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetRemoveSize(parameters, size);
            }
        }

        public static unsafe void SetTagType(int tagType)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetTagType(parameters, tagType);
            }
        }

        public static unsafe void SetUpDirection(int direction)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUpDirection(parameters, direction);
            }
        }

        public static unsafe void SetUseBodyObject(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUseBodyObject(parameters, use);
            }
        }

        public static unsafe void SetUseGeoData(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUseGeoData(parameters, use);
            }
        }

        public static unsafe void SetUseIndex(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUseIndex(parameters, use);
            }
        }

        public static unsafe void SetUseModelViewData(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUseModelViewData(parameters, use);
            }
        }

        public static unsafe void SetUsePmiData(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUsePmiData(parameters, use);
            }
        }

        public static unsafe void SetUseSimplePath(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUseSimplePath(parameters, use);
            }
        }

        public static unsafe void SetUseSpacePoint(bool use)
        {
            SVIEW.Parameters* parameters = Module1.Parameters_Instance();
            if (parameters != null)
            {
                Module1.Parameters_SetUseSpacePoint(parameters, use);
            }
        }
    }
}
