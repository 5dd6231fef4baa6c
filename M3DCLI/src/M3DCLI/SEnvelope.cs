/*
 * Envelope of a model, like SMerge: the settings (remove inner parts, remove little parts, the
 * percent of detail kept) are kept here and handed to the native envelope process, which wraps the
 * model's outside into one shell model. The process is made on the first run; GetStep tells how many
 * parts it has done, Clear ends it.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
	public class SEnvelope : IDisposable
	{
		private bool m_bRmvInner;
		private bool m_bRmvLittle;
		private float m_percent;
		private Viewer m_viewer;
		private unsafe M3D.Envelope* m_process;

		public unsafe SEnvelope()
		{
			m_bRmvInner = true;
			m_bRmvLittle = true;
			m_process = null;
		}

		public void SetView(Viewer viewer)
		{
			m_viewer = viewer;
		}

		public void SetRmvInner([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bRmvInner = value;
		}

		public void SetRmvLittle([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bRmvLittle = value;
		}

		public void SetPercent(float value)
		{
			m_percent = value;
		}

		/// <summary>
		/// Wraps the model into its envelope; true when the engine made it.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Envelope(SModel model)
		{
			if (m_viewer == null || model == null || model.GetModel() == null)
			{
				return false;
			}
			if (m_process == null)
			{
				M3D.Envelope* envelope = (M3D.Envelope*)Module1.@new((uint)sizeof(M3D.Envelope));
				if (envelope != null)
				{
					envelope = Module1.Envelope_Construct(envelope);
				}
				m_process = envelope;
			}
			return m_process != null && Module1.Envelope_MakeEnvelope(m_process, m_viewer.GetView(), model.GetModel(), m_bRmvInner, m_bRmvLittle, m_percent);
		}

		public unsafe int GetStep()
		{
			M3D.Envelope* process = m_process;
			if (process != null)
			{
				return Module1.Envelope_GetStep(process);
			}
			return 0;
		}

		public unsafe void Clear()
		{
			M3D.Envelope* process = m_process;
			if (process != null)
			{
				Module1.Envelope_Clear(process);
				Module1.delete(process);
			}
			m_process = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Clear();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
