/*
 * Declares two interfaces for a map viewer's input. IViewerFeedback receives mouse and key events,
 * exposes a settable cursor and can be activated or deactivated. IViewerNavigation receives raw
 * window messages, answering each with a bool, and can be cloned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
	public interface IViewerFeedback
	{
		void OnMouseDown(ViewerMouseButtonEventArgs e);
		/// <summary>
		/// Takes the key as a character together with the raw lParam of the key message.
		/// </summary>
		void OnKeyDown(char key, IntPtr lParam);
		System.Windows.Input.Cursor Cursor { get; set; }

		void Deactivate();
		void Activate();
	}

	public interface IViewerNavigation
	{
		System.Windows.Input.Cursor Cursor { get; }

		bool IsOverriding { get; set; }

		void OnFeedbackChanged(bool isActive);
		/// <summary>
		/// Takes a window handle, message id, wParam and lParam; the move, wheel and key handlers
		/// below take no message id.
		/// </summary>
		bool OnMouseDown(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
		bool OnMouseUp(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
		bool OnMouseDoubleClick(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
		bool OnMouseMove(IntPtr hwnd, IntPtr wParam, IntPtr lParam);
		bool OnMouseWheel(IntPtr hwnd, IntPtr wParam, IntPtr lParam);
		bool OnKeyDown(IntPtr hwnd, IntPtr wParam, IntPtr lParam);
		bool OnKeyUp(IntPtr hwnd, IntPtr wParam, IntPtr lParam);
		void Uninitialize();

		bool IsSendingEvent();

		IntPtr ViewHwndOverride { get; set; }

		IViewerNavigation Clone();
    }
}
