/*
 * A ribbon button that opens the sharing pane in the web layer mode with empty path arguments.
 * When not in test mode it gates the pane on sign-in: a missing sign-on ends the click, a
 * signed-out user gets one sign-in prompt, and the pane opens only if the user is signed in
 * afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open sharing pane from the sharing ribbon.
	/// </summary>
	internal class ShowSelectionWebLayerPane : Button
	{
		public ShowSelectionWebLayerPane()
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
			// In test mode no sign-on is requested, so the pane opens without any sign-in.
			if (!FrameworkApplication.TestMode)
			{
				var signOn = SharingModule.CoreInternal.GetSignOn();
				if (signOn == null)
					return;

				if (!await signOn.GetIsSignedInAsync())
				{
					await signOn.SignInAsync(IntPtr.Zero);
				}

				// The second check catches a sign-in attempt that did not succeed; the pane is
				// then not opened.
				if (!await signOn.GetIsSignedInAsync())
					return;
			}

			await SharingUtilities.OpenSharingPane(SharingType.eSharingWizardWebLayer, String.Empty, String.Empty);
		}
	}

}
