/*
 * Scanned body wrapper: a model wrapper whose native model is handed to the geometry group. It
 * keeps the path it was made from (points, path kind) and the pipe settings; the geometry manager's
 * MakePipe hands them to the engine, which builds the pipe model.
 */
using System.Collections;
using SyriNex;

namespace M3DCLI
{
	public partial class ScanBody : SModel
	{
		private ulong m_parentID;
		private ShapeType m_pathType = ShapeType.CURVE_POLYLINE;
		private double m_pipeRadius;
		private double m_pipeTolerance;
		private bool m_isSaveModel = false;
		private ArrayList m_points = new ArrayList();

		public unsafe ScanBody(M3D.Model* nativeModel) : base(nativeModel) {

		}

		public unsafe M3D.Model* GetNativeModel()
		{
			return GetModel();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Hides object.GetType like SViewShape.GetType: through a ScanBody reference it gives the
		/// shape type of a scanned body.
		/// </summary>
		public new ShapeType GetType()
		{
			return ShapeType.SHAPE_SCANNINGBODY;
		}

		/// <summary>
		/// Id of the geometry group the body sits in.
		/// </summary>
		public ulong GetParentID()
		{
			return m_parentID;
		}

		public void SetParentID(ulong parentID)
		{
			m_parentID = parentID;
		}

		/// <summary>
		/// Kind of path the pipe follows (CURVE_POLYLINE, CURVE_NURBSCURVE ...).
		/// </summary>
		public ShapeType GetPathType()
		{
			return m_pathType;
		}

		public void SetPathType(ShapeType pathType)
		{
			m_pathType = pathType;
		}

		public float GetPipeRadiu()
		{
			return (float)m_pipeRadius;
		}

		public void SetPipeRadius(double radius)
		{
			m_pipeRadius = radius;
		}

		internal double GetPipeTolerance()
		{
			return m_pipeTolerance;
		}

		public void SetPipeTolerance(double tolerance)
		{
			m_pipeTolerance = tolerance;
		}

		/// <summary>
		/// Whether the body is kept as a model of the model tree rather than in the geometry group.
		/// </summary>
		public bool GetIsSaveModel()
		{
			return m_isSaveModel;
		}

		public void SetIsSaveModel(bool isSaveModel)
		{
			m_isSaveModel = isSaveModel;
		}

		/// <summary>
		/// The path points (Vector3), in order.
		/// </summary>
		public ArrayList GetPointList()
		{
			return m_points;
		}

		public void RemovePoints()
		{
			m_points.Clear();
		}

		public void addPoints(ArrayList points)
		{
			if (points != null)
			{
				foreach (object point in points)
				{
					if (point is Vector3)
					{
						m_points.Add(point);
					}
				}
			}
		}

		public unsafe void SetSVLId(int svlId)
		{
			M3D.Model* native = GetModel();
			if (native != null)
			{
				Module1.Model_SetSVLId(native, svlId);
			}
		}
	}
}
