/*
 * A toolbar button that is enabled only while the map selection includes a feature layer whose
 * feature class matches an editable centerline LRS layer using a service connection with conflict
 * prevention turned on. The constructor subscribes to map selection changes and starts the button
 * disabled. Each selection change re-evaluates Enabled. A click releases locks through the
 * location referencing extension. Dispose removes the subscription.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.LocationReferencing.Utilities;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Views
{
  class ReleaseLocksButton : Button, IDisposable
  {
    public ReleaseLocksButton()
    {
      MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
      Enabled = false;
    }

    public void OnSelectionChanged(MapSelectionChangedEventArgs args)
    {
      // The layer and feature class calls run inside QueuedTask.Run, so Enabled is updated
      // asynchronously after the event handler has returned.
      QueuedTask.Run(() =>
      {
        var selection = args.Selection.ToDictionary();
        if (!selection.IsEmpty())
        {
          foreach (var mapMember in selection.Keys)
          {
            if (mapMember is FeatureLayer)
            {
              var featureClass = (mapMember as FeatureLayer).GetFeatureClass();
              if (featureClass != null)
              {
                var featureClassName = featureClass.GetName();
                // Names are compared case-insensitively, so a feature class named "routes" matches
                // an LRS entry named "Routes".
                var lrsLayerInfo = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos.Safe().FirstOrDefault(info => info.LrsEntityType == LrsEntityType.centerline &&
                                                                                                                                                    info.AllowEditing &&
                                                                                                                                                    info.FeatureClassName.Equals(featureClassName, StringComparison.OrdinalIgnoreCase));
                if (lrsLayerInfo != null &&
                    lrsLayerInfo.LrsConnectionType == LrsConnectionType.service &&
                    lrsLayerInfo.Lrs.ConflictPreventionEnabled)
                {
                  // The first qualifying layer enables the button and ends the scan; any other
                  // outcome reaches the final line and disables it.
                  Enabled = true;
                  return;
                }
              }
            }
          }
        }
        // Otherwise
        Enabled = false;
      });
    }

    public void Dispose()
    {
      // Without this call, the handler would stay registered and keep updating a disposed button.
      MapSelectionChangedEvent.Unsubscribe(OnSelectionChanged);
    }

    protected override void OnClick()
    {
      LockUtilities.ReleaseLocks(LocationReferencingModule.LocationReferencing.LRExtension);
    }
  }
}
