using System;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Specifies the standard buttons of a user prompt; values may be combined.
	/// </summary>
	[Flags]
	public enum UserPromptStandardButtons
	{
		/// <summary>No standard button.</summary>
		None = 0x0,
		/// <summary>The OK button.</summary>
		OK = 0x1,
		/// <summary>The Cancel button.</summary>
		Cancel = 0x2,
		/// <summary>The Yes button.</summary>
		Yes = 0x4,
		/// <summary>The No button.</summary>
		No = 0x8,
		/// <summary>The Abort button.</summary>
		Abort = 0x10,
		/// <summary>The Retry button.</summary>
		Retry = 0x20,
		/// <summary>The Ignore button.</summary>
		Ignore = 0x40,
		/// <summary>The Close button.</summary>
		Close = 0x80,
		/// <summary>The Help button.</summary>
		Help = 0x100,
		/// <summary>The OK and Cancel buttons.</summary>
		OKCancel = OK | Cancel,
		/// <summary>The Yes and No buttons.</summary>
		YesNo = Yes | No,
		/// <summary>The Yes, No and Cancel buttons.</summary>
		YesNoCancel = Yes | No | Cancel,
	}
}
