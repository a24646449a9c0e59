/*
 * Button whose click awaits ApplyAsync, which opens the deep learning package sharing pane through
 * SharingUtilities.OpenSharingPane with all other arguments empty or null.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowSharingAsDeepLearningPackagePane : Button
  {
    public ShowSharingAsDeepLearningPackagePane()
    {
    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      await SharingUtilities.OpenSharingPane(SharingType.DeepLearningPackage, "", "", "", null, "", "");
    }
  }
}
