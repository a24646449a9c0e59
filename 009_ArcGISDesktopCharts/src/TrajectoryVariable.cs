/*
 * Holds one row of a variable data grid: the variable name, a label with its original, the list of
 * selectable variables, a symbol with its preview image and size, and editing and selection flags.
 * Every property notifies through SetProperty. Assigning a changed Symbol reads its size at once
 * and renders a 16 by 16 preview in a delayed task.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System.Windows.Media;
namespace ArcGIS.Desktop.Charts
{
  internal class TrajectoryVariable : ViewModelBase, IDataGridInfo
  {
    private bool _isEnabled = true;
    private string _name = string.Empty;
    private bool _editing;
    private CIMSymbolReference _symbol;
    private ImageSource _symbolImage;
    private string _originalLabel = string.Empty;
    private string _label = string.Empty;
    private ObservableCollection<string> _variables;
    private bool _isSelected;

    /// <summary>
    /// Size and Maximum start at -1; Size is replaced each time Symbol changes.
    /// </summary>
    private double _size = -1.0;
    private int _maximum = -1;
    private bool _isSizeEnabled;

    #region Properties

    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value, () => IsEnabled);
    }

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value, () => Name);
    }

    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        // Setting the same reference again does nothing, because SetProperty reports no change.
        // The value must carry a symbol, since both the preview and the size read _symbol.Symbol.
        if (SetProperty(ref _symbol, value, () => Symbol))
        {
          // The delayed task reads _symbol when it runs, so overlapping assignments each render
          // the symbol current at that moment.
          new DelayedInvoker(200).InvokeTask(async () =>
          {
            CIMSymbolReference theSymbol = null;
            // Point symbols go to ChartUtils.GetSymbol with 7 and all others with 1.0. The exact
            // type comparison sends subclasses of CIMPointSymbol down the 1.0 path.
            if (_symbol.Symbol.GetType() == typeof(CIMPointSymbol))
            {
              theSymbol = await ChartUtils.GetSymbol(_symbol.Symbol, null, 7);
            }
            else
              theSymbol = await ChartUtils.GetSymbol(_symbol.Symbol, null, 1.0);

            string sym = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(theSymbol.Symbol);
            var pBuffer = SymbolUtil.GenerateStyleItemPreviewBuffer(sym, new ArcGIS.Desktop.Internal.Mapping.PatchShapeArgs { patchHeight = 16, patchWidth = 16 });
            // A null or empty preview buffer leaves the previous SymbolImage in place.
            if (pBuffer != null && pBuffer.GetSize() != 0)
              SymbolImage = BitmapUtil.CreateBitmapFromBuffer(pBuffer.GetBuffer(), pBuffer.GetSize(), 16, 16);
          });

          // retrieve size
          Size = SymbolUtil.GetSymbolSize(_symbol.Symbol);
        }
      }
    }

    public ImageSource SymbolImage
    {
      get => _symbolImage;
      set => SetProperty(ref _symbolImage, value, () => SymbolImage);
    }

    public string OriginalLabel
    {
      get => _originalLabel;
      set => SetProperty(ref _originalLabel, value, () => OriginalLabel);
    }

    public string Label
    {
      get => _label;
      set => SetProperty(ref _label, value, () => Label);
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    public ObservableCollection<string> Variables
    {
      get => _variables;
      set => SetProperty(ref _variables, value, () => Variables);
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

    public bool IsEditing
    {
      get => _editing;
      set => SetProperty(ref _editing, value, () => IsEditing);
    }
    #endregion
  }
}
