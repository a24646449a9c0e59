/*
 * Holds one row of a trajectory data grid: identifiers, cycle, pass, time, sensor, a label with
 * its original, a chosen layer from a layer list, and a symbol with its preview image and size.
 * Each property except TrajectoryID raises change notification through SetProperty, so bound grid
 * cells refresh. Assigning a changed Symbol reads its size at once and builds a 16 by 16 preview
 * image in a delayed task.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ArcGIS.Desktop.Charts
{
  internal class TrajectoryFeature : ViewModelBase, IDataGridInfo
  {
    private bool _isEnabled = true;
    private bool _editing;
    private bool _isSelected;
    private long? _id;
    private long? _cycle;
    private long? _pass;
    private string _time = string.Empty;
    private string _sensor = string.Empty;
    private CIMSymbolReference _symbol;
    private ImageSource _symbolImage;
    private string _label = string.Empty;
    /// <summary>
    /// OriginalLabel is stored apart from Label; nothing in this class copies one into the other.
    /// </summary>
    private string _originalLabel = string.Empty;
    private ObservableCollection<string> _layers;

    /// <summary>
    /// Size and Maximum start at -1 and Layer starts empty. Size is overwritten whenever Symbol
    /// changes.
    /// </summary>
    private double _size = -1.0;
    private int _maximum = -1;
    private string _layer = string.Empty;
    private bool _isSizeEnabled;

    #region Properties

    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value, () => IsEnabled);
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    public bool IsEditing
    {
      get => _editing;
      set => SetProperty(ref _editing, value, () => IsEditing);
    }

    public long? ID
    {
      get => _id;
      set => SetProperty(ref _id, value, () => ID);
    }

    public long? Cycle
    {
      get => _cycle;
      set => SetProperty(ref _cycle, value, () => Cycle);
    }

    public long? Pass
    {
      get => _pass;
      set => SetProperty(ref _pass, value, () => Pass);
    }

    public string Time
    {
      get => _time;
      set => SetProperty(ref _time, value, () => Time);
    }

    public string Sensor
    {
      get => _sensor;
      set => SetProperty(ref _sensor, value, () => Sensor);
    }

    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        // Work happens only when SetProperty reports a change, so setting the same reference again
        // neither rebuilds the preview nor rereads the size. The value must carry a symbol,
        // because both steps read _symbol.Symbol.
        if (SetProperty(ref _symbol, value, () => Symbol))
        {
          // The delayed task reads _symbol when it runs, not at assignment, so overlapping
          // assignments each render whichever symbol is current. The symbol goes through
          // ChartUtils.GetSymbol with 1.0, is serialized to XML and drawn into a 16 by 16 patch. A
          // null or empty buffer keeps the previous image.
          new DelayedInvoker(200).InvokeTask(async () =>
          {
            var theSymbol = await ChartUtils.GetSymbol(_symbol.Symbol, null, 1.0);
            string sym = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(theSymbol.Symbol);
            var pBuffer = SymbolUtil.GenerateStyleItemPreviewBuffer(sym, new ArcGIS.Desktop.Internal.Mapping.PatchShapeArgs { patchHeight = 16, patchWidth = 16 });
            if (pBuffer != null && pBuffer.GetSize() != 0)
              SymbolImage = BitmapUtil.CreateBitmapFromBuffer(pBuffer.GetBuffer(), pBuffer.GetSize(), 16, 16);
          });
          // Size is read synchronously, before the preview finishes.
          Size = SymbolUtil.GetSymbolSize(_symbol.Symbol);
        }
      }
    }

    public ImageSource SymbolImage
    {
      get => _symbolImage;
      set => SetProperty(ref _symbolImage, value, () => SymbolImage);
    }

    public string Label
    {
      get => _label;
      set => SetProperty(ref _label, value, () => Label);
    }

    public string OriginalLabel
    {
      get => _originalLabel;
      set => SetProperty(ref _originalLabel, value, () => OriginalLabel);
    }

    public bool SizeEnabled
    {
      get => _isSizeEnabled;
      set => SetProperty(ref _isSizeEnabled, value, () => SizeEnabled);
    }
    public double Size
    {
      get => _size;
      set => SetProperty(ref _size, value, () => Size);
    }
    public int Maximum
    {
      get => _maximum;
      set => SetProperty(ref _maximum, value, () => Maximum);
    }

    public ObservableCollection<string> Layers
    {
      get => _layers;
      set => SetProperty(ref _layers, value, () => Layers);
    }

    public string Layer
    {
      get => _layer;
      set => SetProperty(ref _layer, value, () => Layer);
    }

    /// <summary>
    /// Plain auto-property, so changing it raises no change notification, unlike the other
    /// properties.
    /// </summary>
    public long TrajectoryID { get; set; }

    #endregion 
  }
}
