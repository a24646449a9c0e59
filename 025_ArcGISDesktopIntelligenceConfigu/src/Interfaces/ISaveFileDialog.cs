/*
 * Save dialog abstraction: ShowDialog gives a bool result, and FileName gives the chosen file
 * name.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface ISaveFileDialog
	{
		bool ShowDialog();

		string FileName { get; }
	}
}
