/*
 * Picks the WPF data template for an analyze result. SelectTemplate drops any item that is not an
 * IAnalyzeResult, then SelectTemplateFromResult gives address-outside-extent results their own
 * template and every other result the default one.
 */
using ArcGIS.Desktop.Core;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Cad.Georeference
{
	[ExcludeFromCodeCoverage]
	internal class AnalyzeResultTemplateSelector : DataTemplateSelector, IAnalyzeResultTemplateSelector
	{
		public DataTemplate DefaultTemplate { get; set; }

		public DataTemplate AddressOutsideExtentTemplate { get; set; }

		internal DataTemplate SelectTemplateFromResult(IAnalyzeResult analyzeResult)
		{
			// The `is` check also matches types derived from AddressOutsideExtentResult.
			if (analyzeResult is AddressOutsideExtentResult)
				return AddressOutsideExtentTemplate;
			else
				return DefaultTemplate;
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var analyzeResult = item as IAnalyzeResult;
			// Returning null means no template is chosen for this item.
			if (analyzeResult == null)
				return null;
			return SelectTemplateFromResult(analyzeResult);
		}
	}
}
