/*
 * Names six diagram process kinds, with implicit values 0 through 5.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal enum DiagramProcessType
	{
		Update,
		Delete,
		Generate,
		Overwrite,
		AppendTo,
		Extend
	}
}
