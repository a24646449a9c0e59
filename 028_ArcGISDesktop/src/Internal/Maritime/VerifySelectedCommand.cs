/*
 * Ribbon button, enabled while the active map has a selection, that marks the selected rows as
 * verified. On click it runs on the QueuedTask behind a cancelable progress dialog and gathers
 * each feature layer's or standalone table's selected object IDs. Every table must share one
 * datastore connection string. The verified field names come from the first table handled, and
 * everything is sent in one call to the maritime native service with the user name and a
 * timestamp. Each failure path ends in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime
{
  internal class VerifySelectedCommand : Button
  {
    public VerifySelectedCommand()
    {
      Enabled = IsEnabled();
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = IsEnabled();
    }

    protected bool IsEnabled()
    {
      // With no active view or map the comparison is null, which reads as false, so the button is
      // disabled.
      return MapView.Active?.Map?.SelectionCount > 0;
    }

    protected override async void OnClick()
    {
      CancelableProgressorSource status = null;
      using (var progress = new ProgressDialog(VerifiedRes.VerifyingSelected, VerifiedRes.Canceled, false))
      {
        // The loop polls this source's cancellation token; a cancel returns before the service is
        // called.
        status = new CancelableProgressorSource(progress);
        await QueuedTask.Run(() =>
        {
          try
          {
            Map map = MapView.Active?.Map;
            if (map == null)
              return;

            Dictionary<MapMember, List<long>> modList = map.GetSelection().ToDictionary();
            // One timestamp, in current-culture format, is shared by every verified feature.
            string date = DateTime.Now.ToString();
            IMaritimeService maritimeService = ServiceManager.Find<IMaritimeService>();
            if (maritimeService == null)
              throw new Exception("Failed to find Maritime native service!");

            string wks = null;
            Tuple<string, string, string> changeTypes = null;

            // The array is sized for every member and c counts filled slots. With three members
            // where one is skipped, c ends at 2 and the resize below trims the array to 2.
            var mapMem = new MapMemberSelection[modList.Count];
            int c = 0;
            foreach (KeyValuePair<MapMember, List<long>> kvp in modList)
            {
              if (status.Progressor.CancellationToken.IsCancellationRequested)
                return;

              MapMember member = kvp.Key;
              if (kvp.Value.Count == 0) // maybe the member is not in the selection?
                continue;

              Table table = null;
              if (member is FeatureLayer flayer)
                table = flayer.GetTable();
              else if (member is StandaloneTable standalonetable)
                table = standalonetable.GetTable();

              if (table == null) // not a mapmember we can handle?
                continue;
              using Table ownedTable = table;

              using (Datastore ds = table.GetDatastore())
              {
                string wksString = ds.GetConnectionString();
                // The first connection string becomes the reference. Any different one aborts the
                // whole run with a message, and nothing is sent.
                if (wks == null)
                  wks = wksString;
                else if (wks != wksString)
                {
                  MessageBox.Show(VerifiedRes.MultipleWorkspacesInSelection, VerifiedRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                  return;
                }
              }

              // Field names read from the first handled table are used for all tables.
              if (changeTypes == null)
                changeTypes = MaritimeUtilities.GetVerifiedFields(table);

              // A member with no positive ID is skipped after its workspace check, so it can still
              // supply the field names.
              int id = ((IInternalMapMember)kvp.Key)?.ID ?? -1;
              if (id <= 0)
                continue;
              mapMem[c++] = new MapMemberSelection { layerID = id, oids = kvp.Value.ConvertAll(i => (int)i).ToArray() };
            }

            Array.Resize(ref mapMem, c);
            // If no layer or table was handled, this exception reaches the outer catch and its
            // text is shown.
            if (changeTypes == null)
              throw new Exception("Failed to determine Verified fields!");
            try
            {
              // The project and map IDs fall back to -1. The map is taken from the first selected
              // member.
              maritimeService.VerifyFeatures(Project.Current?.GetID() ?? -1, ((IInternalMap)modList.First().Key.Map)?.ID ?? -1, mapMem, mapMem.Length,
                                             changeTypes.Item1, changeTypes.Item2, changeTypes.Item3, System.Environment.UserName, date);
              progress?.Hide();
              // The success message is suppressed in test mode.
              if (!FrameworkApplication.TestMode)
                MessageBox.Show(VerifiedRes.VerifiedSelected, VerifiedRes.Complete, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch
            {
              // Any service failure shows a generic message instead of the exception text.
              progress?.Hide();
              MessageBox.Show(VerifiedRes.FailedVerify, VerifiedRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message, VerifiedRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          finally
          {
            // Runs on every path, including early returns and cancellation.
            progress?.Hide();
          }
        }, status.Progressor);
      }
    }

    // exposed for testing
    internal void MockClick()
    {
      // Clicks are simulated only while the framework is in test mode.
      if (FrameworkApplication.TestMode)
        OnClick();
    }
  }
}
