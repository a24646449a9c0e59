using System.Windows;
using Dialog = ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/// <summary>
	/// Interface for: <seealso cref="Dialog.MessageBox"/>
	///<para/> see also: <seealso cref="Interop.ThrowOnWrongThread"/>
	/// </summary>
	internal interface IMessageBox
	{
		string Message { get; }
		string Label { get; }
		MessageBoxButton MessageBoxButton { get; }
		MessageBoxImage MessageBoxImage { get; }
		MessageBoxResult DefaultResult { get; }
		/// <summary>
		/// Blocks until the user closes the box and returns the chosen result.
		/// </summary>
		MessageBoxResult Show();
		/// <summary>
		/// On return noRemind holds the final state of the check box.
		/// </summary>
		MessageBoxResult ShowWithCheckBox(ref bool noRemind, string label);
	}
}
