/*
 * Sets up the options for placing an elevation point taken from a raster elevation source. It
 * offers the numeric attribute fields of the current editing template as candidates for the
 * elevation value, and it filters map members down to usable raster layers. Each open reloads the
 * fields only when the active map's URI differs from the last recorded one, so reopening on the
 * same map keeps the earlier choices. The chosen elevation layer URI and elevation field sit in
 * static fields, so every instance shares them, and setting either one clears HasMessage.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing.Attributes;
using System.Linq;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.Tools;
using ArcGIS.Desktop.DefenseMapping.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.Editing.Templates;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.DefenseMapping.Internal.ViewModels
{
  /// <summary>
  /// ElevationPointFromDEM ViewModel
  /// </summary>
  internal class ElevationPointFromDEMViewModel : EmbeddableControl
  {
    public ElevationPointFromDEMViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
    {
    }

    /// <summary>
    /// Override OpenAsyncmethod
    /// </summary>
    /// <returns></returns>
    public override async Task OpenAsync()
    {
      // Initialize runs before the base open, so FieldList and ElevationField are already filled
      // when the control is shown.
      Initialize();
      await base.OpenAsync();
    }


    private void Initialize()
    {
     
      if (MapView.Active == null || MapView.Active.Map == null)
      {
        return;
      }

      string mapUri = MapView.Active?.Map?.URI;

      // An unchanged map URI means the fields were already built for this map, and returning here
      // keeps the user's current elevation field choice.
      if (string.Equals(_mapUri, mapUri))
      {
        return;
      }
      if (_fieldList != null)
      {
        _fieldList.Clear();
      }
      ElevationField = null;

      Inspector inspector = EditingTemplate.Current?.Inspector;

      if (inspector != null)
      {
        // MapURI is recorded only when a template inspector exists, so if no template is current,
        // the next open tries the load again.
        MapURI = mapUri;
        // A field qualifies only if it is editable, is not a system field, has no domain, is not
        // the subtype field and has one of the numeric types in _expectedFieldTypes.
        bool isNumericField(Attribute item)
        {
          return item.IsEditable &&
              !item.IsSystemField &&
              !item.HasDomain &&
              !item.IsSubtype &&
              _expectedFieldTypes.Contains(item.FieldType);
        }

        FieldList = inspector.ToList().Where(item => isNumericField(item)).ToList();

        // Preselects a field named zvh, compared without regard to case, so ZVH or Zvh also match;
        // Find leaves ElevationField null when no such field exists.
        ElevationField = FieldList.Find(field => string.Compare(field.FieldName, "zvh", true) == 0);

      }
    }

    private static string _elevationLayerUri = "";

    private string _mapUri = "";

    public string MapURI
    {
      get
      {
        return _mapUri;
      }
      set
      {
        SetProperty(ref _mapUri, value, () => MapURI);
      }
    } 

    public System.Func<MapMember, bool> MapMemberFilter
    {
      get
      {
        return MapMemberFilterFunc;
      }
    }

    /// <summary>
    /// Raster, mosaic and image service layers pass only while connected. A group layer passes when
    /// any nested layer passes, checked recursively. Every other member is rejected.
    /// </summary>
    public bool MapMemberFilterFunc(MapMember layer)
    {
      if ((layer is RasterLayer)
        || (layer is MosaicLayer)
        || (layer is ImageServiceLayer))
      {
        return (layer.ConnectionStatus == ConnectionStatus.Connected);
      }

      GroupLayer groupLayer = layer as GroupLayer;
      if (groupLayer!=null)
      {
        foreach (var subLayer in groupLayer.Layers)
        {
          if (MapMemberFilterFunc(subLayer))
            return true;
        }
      }
      return false;
    }   


    public string ElevationLayerURI
    {
      get
      {
        return _elevationLayerUri;
      }
      set
      {
        HasMessage = false;
        SetProperty(ref _elevationLayerUri, value, () => ElevationLayerURI);
      }
    }   

    private List<Attribute> _fieldList = new List<Attribute>();

    public List<Attribute> FieldList
    {
      get { return _fieldList; }
      set { SetProperty(ref _fieldList, value, () => FieldList); }
    }


    /// <summary>
    /// Integer and floating-point types are accepted as elevation fields, and all other field types
    /// are left out of FieldList.
    /// </summary>
    private static List<ArcGIS.Core.Data.FieldType> _expectedFieldTypes = new List<ArcGIS.Core.Data.FieldType>()
    {
      FieldType.Double,
      FieldType.Single,
      FieldType.BigInteger,
      FieldType.Integer,
      FieldType.SmallInteger
    };

    private static Attribute _elevationField = null;
    public Attribute ElevationField
    {
      get
      {
        return _elevationField;
      }
      set
      {
        HasMessage = false;
        SetProperty(ref _elevationField, value, () => ElevationField);
      }
    }

    private string _message = string.Empty;
    public string Message
    {
      get { return _message; }
      set
      { SetProperty(ref _message, value, () => Message); }
    }

    private MessageType _messageType = MessageType.Information;
    public MessageType MessageType
    {
      get { return _messageType; }
      set
      { SetProperty(ref _messageType, value, () => MessageType); }
    }

    private bool _hasMessage = false;
    public bool HasMessage
    {
      get { return _hasMessage; }
      set
      { SetProperty(ref _hasMessage, value, () => HasMessage); }
    }

  }
}
