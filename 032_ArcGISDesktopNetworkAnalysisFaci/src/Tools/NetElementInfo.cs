/*
 * Holds the identity of one network element: its map ID, network layer path, GUID, element ID,
 * source, class and subtype codes, object ID, element type and an optional list of child elements.
 * It is built either from a service NetElement or from a NetworkElement model, and it can turn its
 * values back into a NetElement. It can also find its map and flash its feature in every view of
 * that map. Unset values are -1, which the validity checks test.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  #region NetworkElementInfo

  internal class NetElementInfo
  {
    private long _eid;
    private long _oid;
    private int _mapID;
    private int _sourceID;
    private int _classID;
    private int _subtypeCode;           
    private Guid _guid;
    private ElementType _eltType;
    private string _utilityNetworkPath;

    private List<Models.NetworkElement> _childrenOfRoot;

    /// <summary>
    /// Defaults: every numeric ID is -1, the GUID is empty, the type is junction and the path is
    /// empty.
    /// </summary>
    public NetElementInfo()
    {
      _guid = Guid.Empty;
      _eid = _mapID = _sourceID = _classID = _subtypeCode = -1;
      _oid = -1;
      _eltType = ElementType.esriETJunction;
      _utilityNetworkPath = string.Empty;
    }

    /// <summary>
    /// A null path is stored as an empty string, and this constructor leaves the child list unset.
    /// </summary>
    public NetElementInfo(int mapID, string utilityNetworkPath, NetElement netElement) : this()
    {
      _mapID = mapID;
      _utilityNetworkPath = utilityNetworkPath ?? string.Empty;
      _guid = netElement.elementGuid;
      _eid = netElement.eid;
      _sourceID = netElement.sourceID;
      _classID = netElement.classID;
      _subtypeCode = netElement.subtypeCode;
      _oid = netElement.oid;
      _eltType = netElement.elementType;
    }

    /// <summary>
    /// The path is copied as given, without the null-to-empty step, and the child list is the
    /// model's own list, not a copy.
    /// </summary>
    public NetElementInfo(Models.NetworkElement networkElement) : this()
    {
      _mapID = networkElement.MapID;
      _utilityNetworkPath = networkElement.UtilityNetworkLayerPath;
      _guid = networkElement.GUID;
      _eid = networkElement.EID;
      _sourceID = networkElement.SourceID;
      _classID = networkElement.ClassID;
      _subtypeCode = networkElement.SubtypeCode;
      _oid = networkElement.Oid;
      _eltType = networkElement.Type;
      _childrenOfRoot = networkElement.ChildrenOfRoot;
    }

    internal string UtilityNetworkPath { get { return _utilityNetworkPath; } }
    internal Guid GUID { get { return _guid; } }
    internal long EID { get { return _eid; } }
    internal int MapID { get { return _mapID; } }
    internal int SourceID { get { return _sourceID; } }
    internal int ClassID { get { return _classID; } }
    internal int SubtypeCode { get { return _subtypeCode; } }
    internal long OID { get { return _oid; } }
    internal ElementType ElementType { get { return _eltType; } }

    /// <summary>
    /// Needs the map, source, class and object IDs to be zero or more but ignores the element ID. A
    /// default instance fails, and one with only the element ID still -1 passes this but fails
    /// IsValid.
    /// </summary>
    internal bool CanBeValid()
    {
      return (_mapID >= 0 && _sourceID >= 0 && _classID >= 0 && _oid >= 0);
    }

    internal bool IsValid()
    {
      // check if eid is invalid
      return (CanBeValid() && _eid >= 0);
    }

    internal List<Models.NetworkElement> ChildrenOfRoot
    {
      get
      {
        return _childrenOfRoot;
      }
    }

    /// <summary>
    /// Each read builds a new NetElement from the current values.
    /// </summary>
    internal NetElement NetElement
    {
      get
      {
        NetElement netElement = new NetElement(true);
        netElement.classID = ClassID;
        netElement.eid = EID;
        netElement.oid = OID;
        netElement.sourceID = SourceID;
        netElement.subtypeCode = SubtypeCode;
        netElement.elementType = ElementType;
        netElement.elementGuid = GUID;
        return netElement;
      }
    }

    internal Map GetGeoMap()
    {
      return NAFacilityUtil.GetMap(MapID);
    }

    /// <summary>
    /// Finds the map layers whose class ID matches, then flashes the object ID in every layer in
    /// every view of the map. For example, two views and three matching layers give six flash
    /// calls. No matching layer shows a warning, and a missing map returns silently.
    /// </summary>
    internal async void FlashNetworkElement()
    {
      var geoMap = GetGeoMap();
      if (geoMap == null)
        return;

      try
      {
        var layerIndices = await NetworkAnalysisFacilityModule.Singleton.QueryLayersByClassIDAsync(
            geoMap, ClassID);
        if (!NAFacilityUtil.IsEmpty(layerIndices))
        {
          foreach (
              var mapView in
              NAFacilityUtil.Safe(NetworkAnalysisFacilityModule.MappingInternal.GetMapViews(geoMap)))
          {
            for (var index = 0; index < layerIndices.Length; index++)
            {
              mapView.FlashFeature(layerIndices[index], OID, null, true);
            }
          }
        }
        else
        {
          new ErrorMessageDialog(Properties.Resources.Warning, Properties.Resources.Warning_NoMatchingLayer,
            MessageType.Warning).ShowDialog();
        }
      }
      catch (COMException ex)
      {
        // COM failures are reported to the user with the original detail.
        new ErrorMessageDialog(Properties.Resources.Warning, ex.Message,
          MessageType.Warning).ShowDialog();
      }
    }
  }

  #endregion NetworkElementInfo
}
