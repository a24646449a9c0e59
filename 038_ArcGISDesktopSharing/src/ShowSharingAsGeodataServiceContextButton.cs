using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open sharing pane from the context menu.
	/// </summary>
	internal class ShowSharingAsGeodataServiceContextButton : Button
	{
		/// <summary>
		/// It is looked up by module id, so it is null if that module is not loaded.
		/// </summary>
		private readonly IInternalCoreModule _coreModule;

		/// <summary>
		/// Initializes the button.
		/// </summary>
		public ShowSharingAsGeodataServiceContextButton()
		{
			_coreModule ??= FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
		}

		#region Protected Members

		/// <summary>
		/// Called when the <see cref="T:ArcGIS.Desktop.Framework.Contracts.Button" /> is clicked.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		#endregion Protected Members

		/// <summary>
		/// The body is empty, so a click finishes without any action.
		/// </summary>
		internal async Task ApplyAsync()
		{
		}
	}
}
