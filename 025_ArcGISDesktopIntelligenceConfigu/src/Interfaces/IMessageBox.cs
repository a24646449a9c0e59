using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	/// <summary>
	/// Describes a message box and shows it, returning the user's choice; it is the common part's
	/// message box too, so the helpers there can show it.
	/// </summary>
	internal interface IMessageBox : ArcGIS.Desktop.Intelligence.Interfaces.IMessageBox
	{
		string Message { get; }

		string Label { get; }
		MessageBoxButton MessageBoxButton { get; }
		MessageBoxImage MessageBoxImage { get; }
		MessageBoxResult DefaultResult { get; }

		MessageBoxResult Show();

		/// <summary>
		/// noRemind comes back as the state of the check box.
		/// </summary>
		MessageBoxResult ShowWithCheckBox(ref bool noRemind, string checkBoxMessage);
	}
}
