using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open replace layer pane from the sharing ribbon.
	/// </summary>
	internal class ShowReplaceWebLayerPane : Button
	{
		#region Protected Methods

		/// <summary>
		/// Called when the <see cref="T:ArcGIS.Desktop.Framework.Contracts.Button" /> is clicked.
		/// </summary>
		protected override void OnClick()
		{
			// Replacing a layer goes through a geoprocessing tool dialog, not the sharing pane,
			// and no parameters are preset.
			Geoprocessing.OpenToolDialog("ReplaceWebLayer_server", new List<string>());
		}
		#endregion Protected Methods

		public ShowReplaceWebLayerPane()
		{
		}
	}
}
