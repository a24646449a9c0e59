/*
 * Gallery that creates an extent indicator for a chosen 2D map frame other than the default one;
 * it keeps no selection, and ApplyAsync passes the picked frame to
 * NewExtentIndicatorButton.CreateAsync.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class NewExtentIndicatorMapFrameGallery : MapFrameGalleryBase
	{
		public NewExtentIndicatorMapFrameGallery()
			: base(false, true, false, Resources.NewExtentIndicatorSource)
		{
			this.Only2D = true;
		}

		#region Initialization
		protected override void OnUpdate()
		{
			// Does not call the base, so Initialize never runs from here and Fill builds the list
			// when the drop-down opens.
			this.Enabled = NewExtentIndicatorButton.IsEnabled();
		}

		protected override void Fill()
		{
			this.ExcludeDefault = true;
			base.Fill();
		}
		#endregion

		#region Selection
		public override Task<MapFrameItem> QueryAsync()
		{
			return Task.FromResult<MapFrameItem>(null);
		}
		#endregion

		#region Apply Changes
		public override Task ApplyAsync(MapFrameItem MapFrameItem)
		{
			return NewExtentIndicatorButton.CreateAsync(MapFrameItem.MapFrame);
		}
		#endregion
	}
}
