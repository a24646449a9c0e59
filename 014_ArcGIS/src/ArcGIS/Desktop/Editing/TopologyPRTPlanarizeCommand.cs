using ArcGIS.Desktop.Internal.Editing.TopologyPane;
using ArcGIS.Desktop.Editing.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geodatabase;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Properties;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core.Topology;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.LocationServices;
using static ArcGIS.Desktop.Mapping.Snapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using Pro.Desktop.Internal.TopologyAPI;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// A class that knows how to planarize LRT/PRT intersections, in the case of Parcel Fabrics
  /// </summary>
  internal class TopologyPRTPlanarizeCommand : TopologyFixButton
  {
    protected override async Task PerformFix(SelectionSet errorSelSet)
    {      
      var topoLayer = EditingModule.Editor.SelectedTopologyLayer;
      // Only parcel layers are handled; for any other topology layer the fix does nothing.
      if (!(topoLayer is ParcelLayer))
        return;

      //Ignore the layers we don't care about. At this point this will just be the parcel history table.           
      var errorLayers = await DataInspectorManager.GetTopologyInfo(topoLayer);
      // Both layers are needed to filter the selection; if either is missing, no fix is made.
      if (errorLayers.Item1 == null || errorLayers.Item3 == null)
        return;
      var filteredErrorSelSet = new SelectionSet(errorSelSet);
      // Only the first selected member matching Item1 or Item3 is removed, so if both are
      // selected, the other one stays in the filtered set.
      MapMember selInvolvedLayers = errorSelSet.MapMembers.OfType<Layer>().FirstOrDefault(mm => mm == errorLayers.Item1 || mm == errorLayers.Item3);
      if (selInvolvedLayers != null)
        filteredErrorSelSet.RemoveAll(selInvolvedLayers);
      // If only the ignored layer's errors were selected, nothing is left to fix.
      if (filteredErrorSelSet.Count == 0)
        return;

      var op = new EditOperation()
      {
        Name = TopologyFixRes.PRTPlanarizeName,
        ProgressMessage = TopologyFixRes.PRTPlanarizeOpMessage,
        CancelMessage = TopologyFixRes.PRTPlanarizeOpProgressorCancel,
        ErrorMessage = TopologyFixRes.PRTPlanarizeOpErrorMessage,
        SelectNewFeatures = false,
        SelectModifiedFeatures = false,
        ShowModalMessageAfterFailure = true            
      };

      await QueuedTask.Run(async () =>
      {
        //Obtain the concrete error info - for zero length edges and zero length parcel lines, FSR triggers and
        //violations can exist, and thus both need to be removed appropriately in the line below.
        var concreteErrorsList = await EditingModule.QueryService.QueryTopologyErrorFeatures(topoLayer, filteredErrorSelSet);
        // Item6 marks the entries that are skipped; only the others are checked against parcel
        // rules.
        var topoMemberRules = concreteErrorsList.Where(eI => !eI.Item6);  //Skip LRRs
        foreach (var ruleInfo in topoMemberRules)
        {
          var ruleType = ruleInfo.Item5;
          var topoRuleDetails = await EditingModule.GetTopoRuleDetails(ruleInfo.Rest.Item1);
          // A fix is only made when the topology rule is area covered by area and the parcel rule
          // is must cover boundary of parcel; other errors in the selection are left as they are.
          if ((ruleType == esriTopologyRuleType.esriTRTAreaCoveredByArea) && (topoRuleDetails != null && topoRuleDetails.Item7 == esriParcelRuleType.esriPRMustCoverBoundaryOfParcel)) //PRT only
          {
            //Planarize 
            var fLayer = EditingModule.GetLayer(ruleInfo.Item1[0]);
            // Item2 and Item4 are the object ids of the two features in the error, and both are
            // passed to the same Planarize call on the first layer.
            var ids1 = ruleInfo.Item2;
            var ids2 = ruleInfo.Item4;
            IEnumerable<long> oids = new[] { ids1, ids2 };
            op.Planarize(fLayer, oids);
          }
        }
      }, TaskCreationOptions.None);

      // If no error matched, the empty operation is not executed, so no empty entry is added to
      // the undo stack.
      if (!op.IsEmpty)
        await op;
    }
  }
}
