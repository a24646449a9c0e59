/*
 * A summary card for an average value that shows the average icon and builds its title by
 * inserting the variable alias into the localized AverageTemplate.
 */
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.Results;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels
{
	public class AverageCardViewModel : SummaryCardViewModel
	{
		private static string FormatTitle(string variableAlias)
		{
			return string.Format(ResultsRes.AverageTemplate, variableAlias);
		}

		public AverageCardViewModel(double average, string variableAlias) : 
			base(Images.ResourceImages.ColorCodedLayer.ResultsSummaryAverage.CreateImageSource32(), FormatTitle(variableAlias))
		{
			Average = average;
		}

		public double Average { get; }
	}
}
