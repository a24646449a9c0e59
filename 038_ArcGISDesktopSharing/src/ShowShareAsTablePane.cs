/*
 * Button that opens the share-as-table sharing pane. Outside test mode, it first checks the
 * sign-in state and prompts for sign-in when needed.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using System;
using ArcGIS.Core.Internal.CIM;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowShareAsTablePane : Button
  {
    public ShowShareAsTablePane()
    {
    }
    protected override async void OnClick()
    {
      await ApplyAsync();
    }
		public async System.Threading.Tasks.Task ApplyAsync()
		{
			// if not sign in, invite user to sign in
			if (!FrameworkApplication.TestMode)
			{
			  Internal.Core.SignOn signOn = SharingModule.CoreInternal.GetSignOn();
				// Without a sign-on object, nothing is opened.
				if (signOn == null)
					return;
				// Sign-in is checked again after the prompt, so a cancelled or failed sign-in ends
				// the click before the pane opens.
				if (!await signOn.GetIsSignedInAsync())
					await signOn.SignInAsync(IntPtr.Zero);
				if (!await signOn.GetIsSignedInAsync())
					return;
			}

      // This sharing type gets no source path, target path, URL or item info.
      await SharingUtilities.OpenSharingPane(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.Table,
        "", "", "", null, "", "", false);
    }
  }
}
