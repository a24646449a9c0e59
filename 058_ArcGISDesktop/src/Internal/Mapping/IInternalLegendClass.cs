/*
 * Exposes a legend class's symbol type as a string.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalLegendClass
	{
		string SymbolType { get; }
	}
}
