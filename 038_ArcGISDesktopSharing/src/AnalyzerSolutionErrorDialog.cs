/*
 * Shows a stop-icon error box with an OK button and returns false, so a failed solution can report
 * its result in one statement.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing
{
	internal static class AnalyzerSolutionErrorDialog
	{
		internal static bool ShowErrorDialog()
		{
			DialogManager.ShowMessageBox(Resources.AnalyzerSolutionErrorMessage, Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Stop);
			return false;
		}
	}
}
