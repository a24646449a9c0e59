using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The reassign edit's second screen: the routes it retires. Run reassigns at once; where the
  /// network has attribute fields of its own or the section moves to another line, the third
  /// screen asks for the new route's values first.
  /// </summary>
  internal class ReassignRouteViewModel2 : ReassignRouteStepViewModel
  {
    internal ReassignRouteView2 ReassignRouteView2 { get; set; }

    public bool NetworkHasAdditionalFields { get; set; }

    /// <summary>Whether the network's feature class has editable fields besides those the network itself keeps (ids, names, dates, line fields).</summary>
    internal Task<bool> DoesNetworkHaveAdditionalFields(LrsLayerInfo networkLayer)
    {
      var network = networkLayer?.Network;
      if (network == null || NetworkFeatureClass == null)
        return Task.FromResult(false);

      var networkFields = new[] { network.PersistedFeatureClassRouteIdFieldName, network.RouteNameFieldName, network.FromDateFieldName,
        network.ToDateFieldName, network.LineIdFieldName, network.LineNameFieldName, network.LineOrderFieldName }
        .Concat(network.RouteFieldNames.Select(field => field.Name))
        .Where(name => !string.IsNullOrEmpty(name));
      var known = new HashSet<string>(networkFields, StringComparer.OrdinalIgnoreCase);

      return QueuedTask.Run(() => NetworkFeatureClass.GetDefinition().GetFields().Any(field =>
        field.IsEditable && field.FieldType != FieldType.OID && field.FieldType != FieldType.Geometry
        && field.FieldType != FieldType.GlobalID && !known.Contains(field.Name)));
    }

    public override bool ValidateRunnable()
    {
      return SelectedNetworkLayer != null;
    }

    public override async Task<bool> ExecuteAsync()
    {
      if (!NetworkHasAdditionalFields && ReassignMethod != ReassignRouteViewRes.Method_TransferToAnotherLine)
        return await RunReassignAsync(null);

      var view3 = new ReassignRouteView3(ReassignRouteView2, Parent, SelectedNetworkLayer, FromMeasureClickPoint, ToMeasureClickPoint,
        SourceLineId, SourceLineName, SourceLineOrder, SourceRouteId, SourceRouteName, SourceToRouteId, SourceToRouteName, StartDate,
        SourceFromM, SourceToM, ReassignWholeRoute, ReassignToNewRoute, TargetLineId, TargetLineName, TargetLineOrder,
        ReassignRouteId, ReassignRouteName, ReassignFromM, ReassignToM, RecalibrateSourceRouteDownstream,
        RecalibrateReassignRouteDownstream, TransferCalibrationPoints, IsAttributesTableOutdated, RouteIdViewModel, ReassignMethod);
      Parent.ShowToolView(Parent.DisplayName, view3);
      return false;
    }
  }
}
