/*
 * Manages the viewer's native geometry group: points, lines, curves and scanned bodies are added,
 * found by id and removed through it. The group pointer is fetched once in the constructor and
 * reused by every method. Most methods skip the native call when that pointer is null. Each Find
 * method wraps the native object it gets back in a new managed wrapper, or returns null when
 * nothing matches the id.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// manager geometry group
    /// </summary> 
    public class CLIGeometryManager : IDisposable
    {
        Viewer m_view = null;
        /// <summary>
        /// Taken from the viewer's scene manager in the constructor and never reassigned.
        /// </summary>
        unsafe M3D.GeometryGroup* m_geoManager;
        
        public unsafe CLIGeometryManager(Viewer view)
        {
            m_view = view;
            m_geoManager = M3DHelpMethod.geometrygroup_GetManager(M3DHelpMethod.viewer_getSceneManager(view.GetView()));
        }

        public unsafe void AddPoint(SPoint point)
        {
           // A null group makes adding silently do nothing; each kind of geometry is passed as its
           // own native pointer.
           M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_addPoint(native, point.GetNativePoint());
        }

        /// <summary>
        /// A new SPoint is built around the native point on every call, so two lookups of the same
        /// id give distinct wrapper objects.
        /// </summary>
        public unsafe SPoint FindPoint(ulong id)
        {
            M3D.Point* point = M3DHelpMethod.geometrygroup_findPoint(m_geoManager,id);
            if (point != null)
                return new SPoint(point);
            return null;
        }

        public unsafe void RemovePoint(SPoint point)
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removePoint(native, point.GetNativePoint());
        }

        /// <summary>
        /// Removes points only; lines, curves and scan bodies stay in the group.
        /// </summary>
        public unsafe void RemoveAllPoint()
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeAllPoint(native);
        }

        public unsafe void AddLine(SLine line)
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_addLine(native, line.GetLine());
        }

        /// <summary>
        /// Returns null when the native lookup finds no line with this id.
        /// </summary>
        public unsafe SLine FindLine(ulong id)
        {
            M3D.Line3D* line = M3DHelpMethod.geometrygroup_findLine(m_geoManager, id);
            if (line != null)
                return new SLine(line);
            return null;
        }

        public unsafe void RemoveLine(SLine line)
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeLine(native, line.GetLine());
        }

        public unsafe void RemoveAllLine()
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeAllLine(native);
        }



        /// <summary>
        /// The curve reaches the native group as the pointer returned by GetCurve.
        /// </summary>
        public unsafe void AddCurve(SCurve curve)
        {
            M3DHelpMethod.geometrygroup_addCurveLine(m_geoManager, curve.GetCurve());
        }

        public unsafe void RemoveCurve(SCurve polyLine)
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeCurveLine(native, polyLine.GetCurve());
        }

        public unsafe void RemoveAllCurve()
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeAllCurveLine(native);
        }




        /// <summary>
        /// A scan body is handed over as its native model pointer, the same pointer the native
        /// group returns from FindScanBody.
        /// </summary>
        public unsafe void AddScanBody(ScanBody body)
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_addScanBody(native, body.GetNativeModel());
        }

        /// <summary>
        /// The native model found by id is wrapped in a new ScanBody; null means no body has that
        /// id.
        /// </summary>
        public unsafe ScanBody FindScanBody(ulong id)
        {
            M3D.Model* model = M3DHelpMethod.geometrygroup_findScanBody(m_geoManager, id);
            if (model != null)
                return new ScanBody(model);
            return null;
        }

        public unsafe void RemoveScanBody(ScanBody body)
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeScanBody(native, body.GetNativeModel());
        }

        /// <summary>
        /// Removes all scan bodies but leaves points, lines and curves in place.
        /// </summary>
        public unsafe void ClearnScanBody()
        {
            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometrygroup_removeAllScanBody(native);
        }

        /// <summary>
        /// Makes a new scanned body (an empty model the pipe will be built into); it joins the
        /// group only through AddScanBody.
        /// </summary>
        public unsafe ScanBody CreateScanBody()
        {
            M3D.Model* native = (M3D.Model*)Module1.@new((uint)sizeof(M3D.Model));
            if (native != null)
            {
                native = M3DHelpMethod.scanBody_Construct(native);
            }
            return native != null ? new ScanBody(native) : null;
        }

        /// <summary>
        /// Has the engine build the body's pipe along its path points with its path kind, radius
        /// and tolerance.
        /// </summary>
        public unsafe void MakePipe(ScanBody body)
        {
            if (body == null || body.GetNativeModel() == null)
                return;
            System.Collections.ArrayList points = body.GetPointList();
            float* coordinates = stackalloc float[points.Count * 3 + 1];
            for (int i = 0; i < points.Count; i++)
            {
                Vector3 point = (Vector3)points[i];
                coordinates[i * 3] = point.m_x;
                coordinates[i * 3 + 1] = point.m_y;
                coordinates[i * 3 + 2] = point.m_z;
            }
            M3DHelpMethod.scanBody_makePipe(body.GetNativeModel(), coordinates, points.Count, (int)body.GetPathType(),
                body.GetPipeRadiu(), body.GetPipeTolerance());
        }

        /// <summary>
        /// Clears the group through a single native call instead of going through the per-kind
        /// RemoveAll methods.
        /// </summary>
        public unsafe void RemoveAllData()
        {

            M3D.GeometryGroup* native = m_geoManager;
            if (native != null)
                M3DHelpMethod.geometryGroup_removeAllData(native);

        }


        /// <summary>
        /// Releases nothing: the group pointer is not freed, so disposing the manager leaves the
        /// native geometry in place.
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
