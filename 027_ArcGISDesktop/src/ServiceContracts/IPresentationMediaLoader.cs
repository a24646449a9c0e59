/*
 * Declares a COM interface, bound by its GUID through IUnknown, for opening media from a URI,
 * reading its size, duration and frame delays, and fetching frames as byte arrays.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using Microsoft.CodeAnalysis;

namespace ServiceContracts
{
	/// <summary>
	/// Presentation Media Loader
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("AAAB9592-6345-49D4-A382-4CEB8B75276D")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPresentationMediaLoader
	{
		/// <summary>
		/// Member order defines the COM vtable layout, so reordering members breaks calls into the
		/// native object.
		/// </summary>
		void Open(string uri, bool isGIF);
		void Close();
		string GetURI();
		int GetWidth();
		int GetHeight();
		double GetDuration();
		int GetFrameCount();
		ulong[] GetFrameDelays();
		byte[] GetFrame(int frameIndex);
		byte[] GetFrameAtTime(double frameTime);
	}
}
