using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal sealed partial class RunDataCheckRule
	{
		/// <summary>
		/// A check that the data validation assistant opens on a layer of a map: its parameters, its secondary layers and
		/// its name, on all features (no selection, of the layer or of a secondary layer).
		/// </summary>
		public RunDataCheckRule(IReadOnlyDictionary<string, string> checkParameters, string targetLayerUri,
			IEnumerable<string> secondaryLayers = null, string targetMapUri = null, string checkName = null)
			: this(checkParameters, targetLayerUri, false, targetMapUri, checkName, secondaryLayers, secondaryLayers?.Select(_ => false).ToList())
		{
		}
	}
}
