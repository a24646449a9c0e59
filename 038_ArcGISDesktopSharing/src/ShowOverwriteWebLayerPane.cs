/*
 * A ribbon button that opens the sharing pane in the overwrite web layer mode with empty path
 * arguments. Before that, outside test mode, it requires a sign-on and a signed-in user, prompting
 * a sign-in once when needed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open overwrite layer pane from the sharing ribbon.
	/// </summary>
	internal class ShowOverwriteWebLayerPane : Button
	{
		public ShowOverwriteWebLayerPane()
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
			// Test mode skips the whole sign-in check and opens the pane directly.
			if (!FrameworkApplication.TestMode)
			{
				var signOn = SharingModule.CoreInternal.GetSignOn();
				if (signOn == null)
					return;

				if (!await signOn.GetIsSignedInAsync())
				{
					await signOn.SignInAsync(IntPtr.Zero);
				}

				// A declined or failed sign-in ends the click here with no message.
				if (!await signOn.GetIsSignedInAsync())
					return;
			}

			await SharingUtilities.OpenSharingPane(SharingType.eSharingWizardOverwriteWebLayer, String.Empty, String.Empty);
		}
	}

}
