/*
 * Wraps a native animation controller and parser for one viewer and forwards playback work to
 * native routines through raw pointers. The constructor sets both pointers to null, and every
 * method checks them first. With no native objects attached, all calls do nothing and IsPlaying is
 * false. Dispose tears down the parser and then the controller, each with its native cleanup call
 * followed by delete.
 */
using std;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using msclr.interop;
using Microsoft.VisualC;
using SyriNex;

namespace M3DCLI
{
	public class SAnimationControl : IDisposable
	{
		private unsafe void PlayThreadFun()
		{
            AnimationController* controller = this.m_pController;
			if (controller != null)
			{
				Module1.AnimationController_Play(controller);
			}
		}

		private unsafe void ResumeThreadFun()
		{
            AnimationController* controller = this.m_pController;
			if (controller != null)
			{
				Module1.AnimationController_Resume(controller);
			}
		}

		public unsafe SAnimationControl(Viewer viewer)
		{
			this.m_viewer = viewer;
			this.m_pParser = null;
			this.m_pController = null;
			this.m_PlayThread = null;
			this.m_strControlFilePath = "";
		}

		private unsafe void DestroyNative()
		{
			AnimationControlParser* parser = this.m_pParser;
			if (parser != null)
			{
				Module1.AnimationControlParser_Destruct(parser);
				Module1.delete(parser);
				// Pointers are nulled after delete, so a second Dispose skips them instead of
				// freeing twice.
				this.m_pParser = null;
			}
			AnimationController* controller = this.m_pController;
			if (controller != null)
			{
				Module1.AnimationController_Destruct(controller);
				Module1.delete(controller);
				this.m_pController = null;
			}
		}

		public unsafe void Reset()
		{
			AnimationController* controller = this.m_pController;
			if (controller != null)
			{
                *(int*)controller = 0;
				// The 0 written here goes into the same first int that IsPlaying tests for 1, so
				// IsPlaying reads false afterwards unless AnimationController_Reset changes it.
				Module1.AnimationController_Reset(this.m_pController);
			}
		}

		public void PauseSelectedModels()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsPlaying()
		{
			AnimationController* controller = this.m_pController;
			bool result;
			if (controller == null)
			{
				result = false;
			}
			else
			{
				// Playing means exactly the value 1 in the controller's first int; 0 and any other
				// value read as not playing.
				result = *(int*)controller == 1;
			}
			return result;
		}

		public void SetControlFilePath(string strControlFilePath)
		{
			this.m_strControlFilePath = strControlFilePath;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// No finalizer is declared, so the native objects are freed only when Dispose is
			// called explicitly.
			if (disposing)
			{
                this.DestroyNative();
			}
		}

		public void Dispose()
		{
            this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected Viewer m_viewer;

		protected unsafe AnimationControlParser* m_pParser;

		protected unsafe AnimationController* m_pController;

		protected Thread m_PlayThread;

		protected string m_strControlFilePath = "";
	}
}
