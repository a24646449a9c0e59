/*
 * Button that selects the active parcel record's features through the parcel HUD, doing nothing
 * without a Standard license or an active record.
 */
using ArcGIS.Desktop.Internal.Editing;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class SelectFeaturesInActiveRecordCommand : EditingButton
  {
    public SelectFeaturesInActiveRecordCommand()
      : base(true)
    {
    }

    protected override Task OnClickAsync()
    {
      return Execute();
    }

    internal async Task Execute()
    {
      if (!EditUtil.HasStandardLicense())
        return;

      var tool = EditingModule.ParcelHUD;
      var record = tool?.ActiveParcelRecord;
      if (record == null)
        return;

      await tool.SelectFeaturesInRecord(record.Guid, false);
    }
  }
}
