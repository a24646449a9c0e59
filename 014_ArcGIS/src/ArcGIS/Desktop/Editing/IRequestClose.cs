using System;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Define an interface to allow views to request to close themselves
	/// </summary>
	internal interface IRequestClose
	{
		/// <summary>
		/// RequestClose
		/// </summary>
		event EventHandler RequestClose;
	}
}
