using System;

namespace QuaneniaSoftware.Windows.Controls.Ribbon {

	/// <summary>
	/// Specifies which keys can be used to activate key tip mode in a ribbon control.
	/// </summary>
	#pragma warning disable CA1008 // Enums should have zero value
	[Flags]
	#pragma warning restore CA1008 // Enums should have zero value
	public enum KeyTipModeShortcuts { 

		/// <summary>
		/// The key tips are disabled for this ribbon.
		/// </summary>
		None = 0x0, 
		
		/// <summary>
		/// Left Alt can be pressed and released to enter key tip mode.  This mode is compatible with standard Microsoft® Office applications.
		/// </summary>
		LeftAlt = 0x1, 
		
		/// <summary>
		/// Right Alt can be pressed and released to enter key tip mode.
		/// </summary>
		RightAlt = 0x2, 

		/// <summary>
		/// F10 can be pressed and released to enter key tip mode.
		/// </summary>
		F10 = 0x4, 

		/// <summary>
		/// All three of the keys can be used to enter key tip mode.
		/// </summary>
		All = 0x7
	}
}
