/*
 * A ribbon button that opens the sharing pane in the overwrite-selection web layer mode, passing
 * empty strings for both path arguments. Outside test mode it first gets the sign-on, offers a
 * sign-in when the user is not signed in, and returns without opening the pane if no sign-on
 * exists or sign-in still fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open overwrite layer pane from the sharing ribbon.
	/// </summary>
	internal class ShowOverwriteSelectionWebLayerPane : Button
	{
		public ShowOverwriteSelectionWebLayerPane()
		{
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

		public async Task ApplyAsync()
		{
			if (!FrameworkApplication.TestMode)
			{
				var signOn = SharingModule.CoreInternal.GetSignOn();
				if (signOn == null)
					return;

				if (!await signOn.GetIsSignedInAsync())
				{
					await signOn.SignInAsync(IntPtr.Zero);
				}

				// Checked again because the sign-in attempt may not leave the user signed in.
				if (!await signOn.GetIsSignedInAsync())
					return;
			}

			await SharingUtilities.OpenSharingPane(SharingType.eSharingWizardOverwriteSelectionWebLayer, String.Empty, String.Empty);
		}
	}
}
