using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	internal class NonspatialToggleButton : ToggleButtonBase
	{
		/// <summary>
		/// QueryAsync determines if nonspatial content is shown for the current knowledge graph link chart.
		/// </summary>
		/// <returns></returns>
		public override Task<bool?> QueryAsync()
		{
			// A null module yields null, which leaves the button indeterminate.
			return Task.FromResult(KnowledgeGraphModule.Current?.GetShowNonspatialForCurrentLinkChart() );
		}

		/// <summary>
		/// ApplyAsync sets the current knowledge graph link chart to show nonspatial content.
		/// </summary>
		/// <param name="showNonspatial"> determines the show nonspatial state </param>
		public override Task ApplyAsync(bool showNonspatial)
		{
			// With no module this returns a null task, so awaiting the result would throw.
			return KnowledgeGraphModule.Current?.SetShowNonspatialForCurrentLinkChart(showNonspatial);
		}

		/// <summary>
		/// OnUpdate refreshes IsChecked from the current knowledge graph link chart.
		/// </summary>
		protected internal override async void OnUpdate()
		{
			base.OnUpdate();
			// OnUpdate is async void, so an exception thrown by RefreshAsync is not observed by
			// any caller.
			await RefreshAsync();
		}
	}
}
