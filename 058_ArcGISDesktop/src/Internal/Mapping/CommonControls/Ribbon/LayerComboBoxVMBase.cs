using System;
using System.Threading.Tasks;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
	/// <summary>
	/// A view model base for the layer combobox that allows you to implement your own logic in the
	/// query and apply methods
	/// </summary>
	public abstract class LayerComboBoxVMBase : LayerControlVMBase
	{
		public abstract Task<string> QueryAsync();
		public abstract Task ApplyAsync(MapMember layer);


		/// <summary>
		/// The first base argument is always false for this combo box; the other three flags are
		/// passed through unchanged.
		/// </summary>
		public LayerComboBoxVMBase(bool canSelectComposite, bool showIcons, bool showNone)
			: base(false, canSelectComposite, showIcons, showNone)
		{ }

		protected override Task OnApplyAsync()
		{
			return ApplyAsync(_control.SelectedLayer);
		}


		/// <summary>
		/// Skipped while an apply is running, so a refresh cannot overwrite the layer the user just
		/// picked.
		/// </summary>
		public override async Task RefreshAsync()
		{
			if (_applying) return;

			Map map = QueryMap();
			if (map == null)
				return;

			// The querying flag stays set until the fill completes; if QueryAsync or Fill throws,
			// it is never cleared.
			_querying = true;
			// The layer URI is set before Fill so the filled list can show the current choice.
			_control.LayerURI = await QueryAsync();
			_control.Fill(map);
			_querying = false;
		}
	}
}
