/*
 * Fills a dialog's layer and field choices from a map. At construction it lists the map's
 * connected, operational feature layers whose shape type is mitaDorPoint, and selects the first
 * one. Each change of the selected layer rebuilds the field list and picks a default field. OK is
 * enabled only once both a layer and a field are chosen.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class FeaturesToCustomLocationFileViewModel : OKDialogViewModelBase
  {
    public ObservableCollection<F2CLInfo> F2CLColl { get; } = new ObservableCollection<F2CLInfo>();
    public ObservableCollection<FieldDescription> FieldDescColl { get; } = new ObservableCollection<FieldDescription>();

    public FeaturesToCustomLocationFileViewModel(Map map)
    {
      _map = map;
      // The first layer is assigned through SelectedLayer, so the field list is filled during
      // construction as well.
      setupF2CLInfoColl();
    }

    ~FeaturesToCustomLocationFileViewModel()
    {
    }

    private void setupF2CLInfoColl()
    {
      ObservableCollection<F2CLInfo> collection = F2CLColl;
      collection.Clear();
      // With no map, both collections stay empty, no layer is chosen, and CanOnOK returns false.
      if (_map == null)
        return;
      // connected operational point feature layers
      var featLyrs = _map.GetLayersAsFlattenedList().OfType<FeatureLayer>().
          Where(lyr => lyr.ConnectionStatus == ConnectionStatus.Connected && lyr.MapLayerType == ArcGIS.Core.CIM.MapLayerType.Operational &&
            lyr.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint);
      foreach (var featLyr in featLyrs.Select(lyr => new F2CLInfo(lyr)).ToList())
        collection.Add(featLyr);
      // set the selected layer in combobox
      if (0 < collection.Count)
        SelectedLayer = collection[0];
    }

    private Map _map;
    private F2CLInfo _selectedLayer;

    public F2CLInfo SelectedLayer
    {
      get { return _selectedLayer; }
      set
      {
        if (SetProperty(ref _selectedLayer, value, () => SelectedLayer))
        { setupFeildDescColl(); }
      }
    }

    private void setupFeildDescColl()
    {
      System.Collections.Generic.List<FieldDescription> fldDescs = null;
      // Field descriptions are read inside QueuedTask.Run, and Wait blocks the caller until they
      // are ready, so the list below is rebuilt from complete data.
      QueuedTask.Run(() => fldDescs = SelectedLayer.Layer.GetFieldDescriptions()).Wait();
      FieldDescColl.Clear();
      FieldDescription descToSelect = null;
      if (fldDescs != null)
      {
        foreach (var fldDesc in fldDescs)
        {
          if (!fldDesc.IsVisible) continue;
          // String and the listed numeric, date and OID types break out of the switch and are
          // added below; any other type hits continue and is skipped. For example, OID, String and
          // Geometry fields give a two-item list, with the String field selected.
          switch (fldDesc.Type)
          {
            case FieldType.String:
              if (descToSelect == null)
                descToSelect = fldDesc;
              break;
            case FieldType.SmallInteger:
            case FieldType.Integer:
            case FieldType.Single:
            case FieldType.Double:
            case FieldType.Date:
            case FieldType.OID:
              break;
            default:
              continue;
          }
          FieldDescColl.Add(fldDesc);
        }
      }
      // The first visible string field is preferred, then the first listed field, and otherwise
      // null, which keeps OK disabled.
      if (descToSelect != null)
        SelectedFieldDesc = descToSelect;
      else if (0 < FieldDescColl.Count())
        SelectedFieldDesc = FieldDescColl[0];
      else
        SelectedFieldDesc = null;
    }

    private FieldDescription _selectedFieldDesc;
    public FieldDescription SelectedFieldDesc
    {
      get { return _selectedFieldDesc; }
      set { SetProperty(ref _selectedFieldDesc, value, () => SelectedFieldDesc); }
    }

    public override bool CanOnOK()
    {
      return (SelectedLayer != null && SelectedFieldDesc != null);
    }
  }
}
