using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A row of the unique values grid (and of the raster unique value colorizer): the values of its
  /// fields, its heading (group), count, visibility and whether it is the "all other values" row.
  /// A row made from the engine's result reads the class (label, symbol, count, image) on first use.
  /// </summary>
  public partial class UniqueValueContainer : UVCBContainerBase
  {
    private string _heading;
    private string _count;
    private bool _isVisible;
    private IUniqueValueClassInterop _classInterop;

    public UniqueValueContainer(string label, string description, ObservableCollection<FieldValues> values, string heading, long count,
      ImageSource symbolImage, PatchShapeViewModel patchShape, bool Default, bool visible, SymbolizerViewModelBase parent = null)
      : base(label, description, symbolImage, patchShape, parent)
    {
      Values = values ?? new ObservableCollection<FieldValues>();
      _heading = heading;
      _count = Convert.ToString(count);
      _isVisible = visible;
      IsDefault = Default;
    }

    /// <summary>A row whose class is read from the engine's result when it is first used.</summary>
    internal UniqueValueContainer(IUniqueValueClassInterop classInterop, ObservableCollection<FieldValues> values, string heading, SymbolizerViewModelBase parent)
      : this(null, null, values, heading, 0, null, null, false, true, parent)
    {
      _classInterop = classInterop;
    }

    /// <summary>The values of the row's fields (one entry a value combination the row stands for).</summary>
    public ObservableCollection<FieldValues> Values { get; }

    public string Heading
    {
      get => _heading;
      set => SetProperty(ref _heading, value);
    }

    /// <summary>The row's count as text; "?" while it is being counted.</summary>
    public string Count
    {
      get => _count;
      set => SetProperty(ref _count, value);
    }

    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref _isVisible, value);
    }

    /// <summary>The "all other values" row.</summary>
    public bool IsDefault { get; set; }

    /// <summary>Reads the row's class from the engine's result, once; a row made whole does nothing.</summary>
    public void InitFromInterop()
    {
      var classInterop = _classInterop;
      if (classInterop == null)
        return;
      _classInterop = null;
      Label = classInterop.GetLabel();
      Count = Convert.ToString(classInterop.GetCount());
      IsVisible = classInterop.GetIsVisible();
      SymbolReferenceXML = classInterop.GetSymbolXML();
      SymbolImage = BitmapUtil.CreateBitmapFromBuffer(classInterop.GetBuffer(), classInterop.GetBufferSize());
      // Read, not changed by the user: the parent is not told.
      _initialized = false;
      SelectedPatchShape = new PatchShapeViewModel(classInterop.GetPatchShape());
      _initialized = true;
    }

    /// <summary>A row for another scale range of this one's symbol (see UVCBContainerBase.AddStop).</summary>
    public UniqueValueContainer Copy()
    {
      InitFromInterop();
      return new UniqueValueContainer(Label, Description, Values, Heading, 0, SymbolImage, SelectedPatchShape, IsDefault, IsVisible, ParentViewModel)
      {
        Count = Count,
        SymbolReferenceXML = SymbolReferenceXML,
        SymbolReference = SymbolReference
      };
    }
  }
}
