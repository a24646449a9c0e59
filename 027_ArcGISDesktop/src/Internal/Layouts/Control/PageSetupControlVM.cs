/*
 * Backs a page setup panel that holds a CIMPage's paper size, width, height, unit, orientation,
 * margins and resize-elements choice and keeps them consistent while the user edits any one of
 * them. InitializeAsync must run first: it fills the paper and unit lists from the page while the
 * change handler is detached, then attaches PageSetupPageViewModel_PropertyChanged. From then on,
 * that handler reacts to unit, width, height, paper and margin-type notifications by recomputing
 * the other values. FindDescriptor maps dimensions to a list entry or to the shared custom
 * descriptor, the margin methods derive margin values and their upper limits from the page size,
 * and edits set IsModified.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// Notifications go through ViewModelBase's NotifyPropertyChanged and SetProperty, and the class
  /// subscribes its own handler to its own PropertyChanged event, so any notification raised while
  /// that handler is attached can start further recomputation.
  /// </summary>
  class PageSetupControlVM : ViewModelBase
  {
    /// <summary>
    /// The page being edited; margins, printer preferences and margin resets are written into this
    /// object directly rather than into a copy held here.
    /// </summary>
    private CIMPage _page;
    /// <summary>
    /// Handler branches assign this field directly so that changing the selection skips the
    /// setter's orientation-preserving swap.
    /// </summary>
    private PaperDescriptor _selectedPageSize;
    /// <summary>
    /// Static, so every instance shares it and each constructor replaces it; FindDescriptor returns
    /// it when no size matches, and callers then overwrite its width, height, units and
    /// description.
    /// </summary>
    private static PaperDescriptor _customPageSize;
    /// <summary>
    /// Static as well and rebuilt by each constructor with the same default dimensions and unit as
    /// the custom size.
    /// </summary>
    private static PaperDescriptor _selectFromPrinter;
    /// <summary>
    /// Created on first read from the default page-unit attributes, then updated in place with the
    /// current unit's limits on every read.
    /// </summary>
    private DoubleEditAttributes _selectedUnitAttributes;
    private DoubleEditAttributes _selectedMarginAttributes;
    private bool _resizeElements;
    /// <summary>
    /// Stays null until InitializeAsync picks the page's unit; the Width/Height branch of the
    /// handler does nothing while it is null.
    /// </summary>
    private PageUnit _selectedPageUnit;
    /// <summary>
    /// The unit that _width and _height are currently expressed in; the unit-change branch converts
    /// from this value before replacing it.
    /// </summary>
    private LinearUnit _units = null;
    // Initialize Width and Height w/ an invalid value so we can
    // initialize the UI in InitializeAsync (force the call to PropertyChanged for Width)
    private double _width = -1;
    /// <summary>
    /// The handler ignores Width and Height notifications while either value is still -1.
    /// </summary>
    private double _height = -1;
    private bool _useMargins;
    private bool _showVerticalMargins = false;  // default = show horizontal margins
    private bool _useCustomMargins;
    /// <summary>
    /// Placeholder of 1 on every side; InitializeMargins replaces it with the page's margin object
    /// when margins are used.
    /// </summary>
    private CIMMargin _margins = new CIMMargin() { Top = 1, Bottom = 1, Left = 1, Right = 1 };
    /// <summary>
    /// Upper limit per side, recomputed by RefreshMarginLimits from the page size and the opposite
    /// margin.
    /// </summary>
    private CIMMargin _maxMarginValues = new CIMMargin();
    /// <summary>
    /// True only while RefreshMargins applies a margin type, so OnMargins_PropertyChanged does not
    /// reclassify values it is writing itself.
    /// </summary>
    private bool _updatingMargins = false;
    /// <summary>
    /// Static and built only while null, so whether it contains the Custom entry is decided by the
    /// first instance that builds it.
    /// </summary>
    private static List<PageMarginTypeInfo> _marginTypes;
    private PageMarginTypeInfo _selectedMarginType;

    /// <summary>
    /// Backing value for SupportsResizeElements; the getter still reports false for reports
    /// whatever this holds.
    /// </summary>
    protected bool _supportsResizeElements = true;
    /// <summary>
    /// Builds the custom and printer descriptors with a regional default size, creates the printer
    /// command and prepares margin types; page data is loaded later by InitializeAsync.
    /// </summary>
    public PageSetupControlVM(bool useMargins = false, bool useCustomMargins = false)
    {
      //default to inches unit of measurment
      double widthIN = 8.5;
      double heightIN = 11;
      LinearUnit unit = LayoutUtil.Inches;
      // In a metric region the default becomes 210 x 297 millimetres (A4) instead of 8.5 x 11
      // inches.
      if (RegionHelper.CurrentRegionFromCulture.IsMetric)
      {
        widthIN = 210;
        heightIN = 297;
        unit = LayoutUtil.Millimeters;
      }
      _customPageSize = new PaperDescriptor(Properties.Resources.PaperCustom, Properties.Resources.PaperCustomDescription,
          PaperSizes.DMPAPER_CUSTOM, widthIN, heightIN, false, unit);

      //The 'Select from printer...' side caption must match the text in PrinterSettingsDialog.FillPaperSizesList
      _selectFromPrinter = new PaperDescriptor(Properties.Resources.SelectFromPrinter,
          Properties.Resources.SelectFromPrinterDescription,
          PaperSizes.DMPAPER_CUSTOM, widthIN, heightIN, false, unit);

      // set up commands
      CustomPageFromPrinterCmd = new RelayCommand(() => OnCustomPage(), true);

      // These must be stored before LoadMarginTypes, which reads both flags.
      _useMargins = useMargins;
      _useCustomMargins = useCustomMargins;
      LoadMarginTypes();
    }
    /// <summary>
    /// Loads the page into the view model: paper list, unit, dimensions, matching paper size,
    /// margins and resize settings, in that order, because each step reads values set by the
    /// earlier ones.
    /// </summary>
    public async Task InitializeAsync(CIMPage page, bool isResizeElementsEnabled, bool isReport = false,
      Func<List<PaperDescriptor>> externalPaperCreator = null)
    {
      // A null page leaves every property as it was and the handler unattached.
      if (page != null)
      {
        // remove change notification
        PropertyChanged -= PageSetupPageViewModel_PropertyChanged;
        // The handler was detached above, so the assignments that follow do not trigger size
        // matching, unit conversion or margin resets.
        _page = page;

        // FindDescriptor scans this list front to back and returns the first match, so externally
        // supplied sizes win over the built-in ANSI, architectural and ISO entries; the custom
        // entry is added last.
        var pageSizeList = new ObservableCollection<PaperDescriptor>();
        if (externalPaperCreator != null)
        {
          var paperDescriptions = externalPaperCreator();
          if (paperDescriptions.Any())
            pageSizeList.AddRange(paperDescriptions);
        }
        foreach (PaperDescriptor item in PageUtil.ANSISizes)
        {
          pageSizeList.Add(item.Clone());
        }
        foreach (PaperDescriptor item in PageUtil.ArchitecturalSizes)
        {
          pageSizeList.Add(item.Clone());
        }
        foreach (PaperDescriptor item in PageUtil.ISOSizes)
        {
          pageSizeList.Add(item.Clone());
        }
        pageSizeList.Add(_customPageSize);

        PageSizeList = pageSizeList;
        NotifyPropertyChanged("PageSizeList");

        // When the page has no units, 109008 (inch, per the unit switch below) is used for
        // conversion. The unit selection below uses the same fallback code.
        var coreUnit = _page.Units != null ? _page.Units : CIMGeomertyHelper.ConstructUnit(109008);

        // The unit conversion runs inside QueuedTask.Run and is awaited before the unit list is
        // built.
        _units = await QueuedTask.Run(() => (CIMGeomertyHelper.ToCIMUnit(coreUnit) as LinearUnit));

        PageUnits = new ObservableCollection<PageUnit>();
        foreach (var transitem in DisplayUnitEnvironment.GetEnvironment.PageUnits)
        {
          PageUnits.Add(new PageUnit() { DisplayName = transitem.DisplayName, LinearUnit = transitem.LinearUnit });
        }
        NotifyPropertyChanged("PageUnits");

        // Uses the same 109008 fallback as the conversion above, so the selected unit matches
        // _units when the page has none.
        var unitCode = _page.Units != null ? _page.Units.FactoryCode : 109008;
        SelectedPageUnit = PageUnits.FirstOrDefault(item => item.LinearUnit.WKID == unitCode);
        NotifyPropertyChanged("SelectedUnitAttributes");
        NotifyPropertyChanged("SelectedMarginAttributes");

        // The setters raise notifications, but with the handler detached nothing reacts, so the
        // matching paper size is looked up explicitly below.
        Width = _page.Width;
        Height = _page.Height;
        var paperDescTuple = FindDescriptor(_width, _height, SelectedPageUnit.LinearUnit);
        SelectedPageSize = paperDescTuple.Item1;

        // No list entry matched, so the shared custom descriptor was returned.
        if (SelectedPageSize.PaperID == PaperSizes.DMPAPER_CUSTOM)
        {
          //Use the custom paper size captured in the printer preferences, if available
          if (_page.PrinterPreferences != null && _page.PrinterPreferences.PaperName != null &&
              _page.PrinterPreferences.PaperName != Properties.Resources.PaperCustom)
          {
            // A paper name saved in the printer preferences other than the Custom caption gets its
            // own list entry with the page's dimensions and inferred orientation.
            bool landscape = PageUtil.InferOrientation(_width, _height) == PageOrientation.Landscape;
            var paperDesc = new PaperDescriptor(_page.PrinterPreferences.PaperName, "", PaperSizes.DMPAPER_CUSTOM,
                _width, _height, landscape, _units);
            paperDesc.Description = PageUtil.MakePaperDescription(paperDesc);
            PageSizeList.Add(paperDesc);
            SelectedPageSize = paperDesc;
          }
          else //Reset the dimensions to their defaults for custom paper
          {
            // Writes into the shared custom descriptor, so the list's Custom entry shows the
            // page's own dimensions.
            SelectedPageSize.Width = _width; //Description & display width
            SelectedPageSize.Height = _height; //Description & display height
            SelectedPageSize.Units = _units;
            bool landscape = PageUtil.InferOrientation(_width, _height) == PageOrientation.Landscape;

            SelectedPageSize.Landscape = landscape;
            SelectedPageSize.Description = PageUtil.MakePaperDescription(SelectedPageSize);
            NotifyPropertyChanged("SelectedPageSize");
          }
        }

        NotifyPropertyChanged("IsPortrait");
        // Runs while the handler is still detached and after _units, _width and _height are set,
        // since margin types and limits depend on them.
        InitializeMargins();

        // insert change notification again
        PropertyChanged += PageSetupPageViewModel_PropertyChanged;

        // The stored application setting is read only when resizing is supported; otherwise
        // _resizeElements keeps its current value.
        if (SupportsResizeElements)
        {
          ILayoutSettingsInternal layoutSettings = (ILayoutSettingsInternal)LayoutsModule.Current;
          _resizeElements = layoutSettings.ResizeElements;
        }
        NotifyPropertyChanged("ResizeElements");

        ResizeElementsEnabled = isResizeElementsEnabled;
        IsReport = isReport;
        NotifyPropertyChanged("ResizeElementsEnabled");
        NotifyPropertyChanged("IsReport");
      }

    }
    /// <summary>
    /// Detaches itself first so the fields and notifications it changes do not re-enter it; every
    /// early return and the normal exit attach it again, keeping exactly one subscription.
    /// </summary>
    private void PageSetupPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // remove change notification so we don't get called when we make changes to width or height
      PropertyChanged -= PageSetupPageViewModel_PropertyChanged;

      // Unit change: the dimensions are converted to the new unit, the paper size is matched
      // again, and margins are reapplied in that unit.
      if (e.PropertyName == "SelectedPageUnit")
      {
        // Picking the unit object already in use, or an entry without a linear unit, changes
        // nothing.
        if (_units == SelectedPageUnit.LinearUnit || SelectedPageUnit.LinearUnit == null)
        {
          // insert change notification again
          PropertyChanged += PageSetupPageViewModel_PropertyChanged;
          return;
        }

        // The old unit is kept for the conversion; for example, 8.5 inches becomes 215.9
        // millimetres.
        var oldUnits = _units;
        _units = SelectedPageUnit.LinearUnit;
        SelectedUnitAttributes.Units = SelectedUnitAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(_units.WKID, DisplayUnitType.Page);
        SelectedMarginAttributes.Units = SelectedMarginAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(_units.WKID, DisplayUnitType.Page);
        _width = PageUtil.Convert(_width, oldUnits, _units);
        _height = PageUtil.Convert(_height, oldUnits, _units);

        // When nothing matches in the new unit, the shared custom descriptor is overwritten with
        // the converted size.
        var paperDescTuple = FindDescriptor(_width, _height, _units);
        PaperDescriptor descriptor = paperDescTuple.Item1;
        if (!paperDescTuple.Item2) //not found
        {
          descriptor.Width = _width;
          descriptor.Height = _height;
          descriptor.Units = _units;
          descriptor.Description = PageUtil.MakePaperDescription(descriptor);
        }
        // Assigned to the field, not the setter, so the orientation-preserving swap does not run.
        _selectedPageSize = descriptor;

        NotifyPropertyChanged("SelectedPageSize");
        NotifyPropertyChanged("Width");
        NotifyPropertyChanged("Height");

        // Reapplies the selected margin type's values for the new unit and recomputes the limits.
        RefreshMargins();

        IsModified = true;
      }
      else if (e.PropertyName == "Width" || e.PropertyName == "Height")
      {
        // Skips notifications raised before InitializeAsync has loaded real dimensions and a unit.
        if (_width == -1 || _height == -1 || _selectedPageUnit == null)
        {
          // insert change notification again
          PropertyChanged += PageSetupPageViewModel_PropertyChanged;
          return;
        }

        // The typed size already equals the selected entry, so the selection is kept.
        if (_selectedPageSize != null && _selectedPageSize.Width == this._width && _selectedPageSize.Height == _height)
        {
          // insert change notification again
          PropertyChanged += PageSetupPageViewModel_PropertyChanged;
          return;
        }

        // A typed size is matched in either orientation, so entering 11 x 8.5 selects an entry
        // listed as 8.5 x 11 in the same unit.
        var paperDescTuple = FindDescriptor(_width, _height, _selectedPageUnit.LinearUnit);
        PaperDescriptor descriptor = paperDescTuple.Item1;
        if (!paperDescTuple.Item2) //not found
        {
          descriptor.Width = _width;
          descriptor.Height = _height;
          descriptor.Units = _units;
          descriptor.Description = PageUtil.MakePaperDescription(descriptor);
        }

        _selectedPageSize = descriptor;
        NotifyPropertyChanged("SelectedPageSize");
        NotifyPropertyChanged("IsPortrait");
        // cause margins to be re-initialized on Page.Margin
        _page.Margin = null;
        IsModified = true;
      }
      else if (e.PropertyName == "SelectedPageSize")
      {
        // Selecting an entry whose size and unit already match the current values does nothing.
        if (_width == _selectedPageSize.Width && _height == _selectedPageSize.Height && _selectedPageUnit.LinearUnit.WKID == _selectedPageSize.Units.WKID)
        {
          // insert change notification again
          PropertyChanged += PageSetupPageViewModel_PropertyChanged;
          return;
        }

        // Adopts the entry's size and the page unit with the same WKID; _units is updated to that
        // unit's linear unit.
        _width = _selectedPageSize.Width;
        _height = _selectedPageSize.Height;
        var pageUnit = PageUnits.FirstOrDefault(item => item.LinearUnit.WKID == _selectedPageSize.Units.WKID);
        _selectedPageUnit = pageUnit;
        _units = pageUnit.LinearUnit;
        // cause margins to be re-initialized on Page.Margin
        _page.Margin = null;
        RefreshMargins();
        NotifyPropertyChanged("Width");
        NotifyPropertyChanged("Height");
        NotifyPropertyChanged("IsPortrait");
        NotifyPropertyChanged("SelectedPageUnit");
        NotifyPropertyChanged("SelectedUnitAttributes");
        NotifyPropertyChanged("SelectedMarginAttributes");

        RefreshMargins();

        IsModified = true;
      }
      else if (e.PropertyName == "SelectedMarginType")
      {
        IsModified = true;
      }

      // insert change notification again
      PropertyChanged += PageSetupPageViewModel_PropertyChanged;
    }
    public CIMPage Page
    {
      get => _page;
      set => SetProperty(ref _page, value, () => Page);
    }

    // paper size
    public ObservableCollection<PaperDescriptor> PageSizeList { get; set; }
    /// <summary>
    /// The orientation is captured before the change and reapplied afterwards; the handler copies
    /// the new entry's size into _width and _height, so choosing a 210 x 297 entry while in
    /// landscape ends at 297 x 210.
    /// </summary>
    public PaperDescriptor SelectedPageSize
    {
      get => _selectedPageSize;
      set 
      {
        var isportrait = IsPortrait;
        SetProperty(ref _selectedPageSize, value, () => SelectedPageSize);
        IsPortrait = isportrait;
      }
    }

    /// <summary>
    /// Ranges per unit describe the same physical span: 1 to 3600 inches equals 72 to 259200 points
    /// at 72 points per inch; other units keep whatever range was set last.
    /// </summary>
    public DoubleEditAttributes SelectedUnitAttributes
    {
      get
      {
        if (_selectedUnitAttributes == null)
        {
          _selectedUnitAttributes = DoubleEditAttributes.DefaultPageUnits;
          _selectedUnitAttributes.DelayedUpdate = false;
        }

        if (_selectedPageUnit == null)
          return _selectedUnitAttributes;

        _selectedUnitAttributes.Units = _selectedUnitAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(_selectedPageUnit.LinearUnit.WKID, DisplayUnitType.Page);
        switch (_selectedPageUnit.LinearUnit.WKID)
        {
          case 109008: // inch
            _selectedUnitAttributes.Minimum = 1.0;
            _selectedUnitAttributes.Maximum = 3600;
            break;
          case 109016: // point
            _selectedUnitAttributes.Minimum = 72.0;
            _selectedUnitAttributes.Maximum = 259200;
            break;
          case 1033: // centimeter
            _selectedUnitAttributes.Minimum = 1.0;
            _selectedUnitAttributes.Maximum = 10000;
            break;
          case 1025: // millimeter
            _selectedUnitAttributes.Minimum = 1.0;
            _selectedUnitAttributes.Maximum = 20000;
            break;
        }

        return _selectedUnitAttributes;
      }
    }

    /// <summary>
    /// Centimetres and inches step margins by 0.1, millimetres and points by 1.0.
    /// </summary>
    public DoubleEditAttributes SelectedMarginAttributes
    {
      get
      {
        if (_selectedMarginAttributes == null)
        {
          _selectedMarginAttributes = DoubleEditAttributes.DefaultPageUnits;
          _selectedMarginAttributes.DelayedUpdate = false;
        }

        if (_selectedPageUnit == null)
          return _selectedMarginAttributes;

        _selectedMarginAttributes.Units = _selectedMarginAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(_selectedPageUnit.LinearUnit.WKID, DisplayUnitType.Page);
        switch (_selectedPageUnit.LinearUnit.WKID)
        {
          case 1033: // centimeter
          case 109008: // inch
            _selectedMarginAttributes.Increment = 0.1;
            break;
          case 1025: // millimeter
          case 109016: // point
            _selectedMarginAttributes.Increment = 1.0;
            break;
        }

        return _selectedMarginAttributes;
      }
    }

    // width & height
    public double Width
    {
      get => _width;
      // The notification is what drives paper-size matching in the handler once it is attached.
      set { _width = value; NotifyPropertyChanged("Width"); }
    }
    public double Height
    {
      get => _height;
      set { _height = value; NotifyPropertyChanged("Height"); }
    }

    // resize elements
    public bool IsReport { get; set; }
    public bool ResizeElementsEnabled { get; set; }
    /// <summary>
    /// Reports true only when the value changed, and only then is the page marked modified and the
    /// size controls refreshed.
    /// </summary>
    public bool ResizeElements
    {
      get => _resizeElements;
      set
      {
        if (SetProperty(ref _resizeElements, value, () => ResizeElements))
        {
          IsModified = true;
          UpdateUIControls();
        }
      }
    }

    // orientation
    public bool IsPortrait
    {
      // Derived from the current dimensions rather than stored, so swapping width and height flips
      // it.
      get => PageUtil.InferOrientation(_width, _height) == PageOrientation.Portrait;
      set
      {
        // Does nothing when the dimensions already have the requested orientation; otherwise it
        // swaps them.
        PageOrientation desiredOrientation = value ? PageOrientation.Portrait : PageOrientation.Landscape;
        if (PageUtil.InferOrientation(_width, _height) == desiredOrientation)
          return;

        // bug 227698	PageSetup dialog - Paper orientation indicator inverted on dialog first opening
        SwapWidthAndHeight();
      }
    }

    // page unit
    public ObservableCollection<PageUnit> PageUnits { get; set; }
    /// <summary>
    /// A change also refreshes both edit-attribute properties, since their units and ranges depend
    /// on this value.
    /// </summary>
    public PageUnit SelectedPageUnit
    {
      get => _selectedPageUnit;
      set { if (SetProperty(ref _selectedPageUnit, value, () => SelectedPageUnit)) { NotifyPropertyChanged("SelectedUnitAttributes"); NotifyPropertyChanged("SelectedMarginAttributes"); } }
    }

    // units
    public LinearUnit LinearUnits => _units;

    /// <summary>
    /// Set to true by edits in this class and never cleared here.
    /// </summary>
    public bool IsModified { get; set; }

    public bool UseMargins
    {
      get => _useMargins;
      set
      {
        SetProperty(ref _useMargins, value, () => UseMargins);
      }
    }
    public bool ShowVerticalMargins
    {
      get => _showVerticalMargins;
      set
      {
        SetProperty(ref _showVerticalMargins, value, () => ShowVerticalMargins);
      }
    }
    /// <summary>
    /// Computed from the two flags; setting either flag raises only its own notification.
    /// </summary>
    public bool ShowVerticalMarginControls => _useMargins && _showVerticalMargins;
    public bool ShowHorizontalMarginControls => _useMargins && !_showVerticalMargins;

    public CIMMargin Margins
    {
      get => _margins;
      set => SetProperty(ref _margins, value, () => Margins);
    }

    /// <summary>
    /// Fixed by the constructor argument.
    /// </summary>
    public bool IsCustomMargin => _useCustomMargins;
    public CIMMargin MaxMargin => _maxMarginValues;

    public List<PageMarginTypeInfo> MarginTypes
    {
      get => _marginTypes;
      set => SetProperty(ref _marginTypes, value, () => MarginTypes);
    }
    public PageMarginTypeInfo SelectedMarginType
    {
      get => _selectedMarginType;
      set
      {
        if (SetProperty(ref _selectedMarginType, value, () => SelectedMarginType))
        {
          RefreshMargins();
        }
      }
    }

    /// <summary>
    /// Reports are never resizable, whatever the stored value.
    /// </summary>
    public virtual bool SupportsResizeElements
    {
      get => IsReport ? false : _supportsResizeElements;
      set => SetProperty(ref _supportsResizeElements, value, () => SupportsResizeElements);
    }

    public RelayCommand CustomPageFromPrinterCmd { get; private set; }
    /// <summary>
    /// Opens the printer settings dialog and adopts the paper and margins it produced, reusing a
    /// list entry of the same size and unit when one exists.
    /// </summary>
    public void OnCustomPage()
    {
      PaperDescriptor pagedesc = null;
      CIMPrinterPreferences cimPrinterPrefs;

      // The dialog's constructor fills pagedesc and cimPrinterPrefs through out parameters;
      // margins are offered in the dialog unless the active pane is a presentation.
      PrinterSettingsDialogViewModel dlg = new PrinterSettingsDialogViewModel(_page, out pagedesc, out cimPrinterPrefs)
      {
        SupportsResizeElements = this.SupportsResizeElements,
        UseMargins = !(FrameworkApplication.Panes?.ActivePane is PresentationViewModel)
      };
      DialogManager.ShowDialog(dlg, this as ViewModelBase);

      // A result captioned as the test page leaves the page and the selection unchanged.
      if (pagedesc.Caption.Equals(Properties.Resources.TestPageID))
        return;

      _page.Margin = dlg.PrinterMargin;
      IsModified = true;
      // Printer preferences replace the page's only when a printer name is present; the margin
      // above is applied regardless.
      if (!string.IsNullOrWhiteSpace(cimPrinterPrefs.PrinterName))
      {
        _page.PrinterPreferences = cimPrinterPrefs;
      }

      // A fresh copy is made so that, if added, the list entry is independent of the dialog's
      // descriptor.
      PaperDescriptor newPaper = new PaperDescriptor(pagedesc.Caption, pagedesc.Description, pagedesc.PaperID, pagedesc.Width, pagedesc.Height, pagedesc.Landscape, pagedesc.Units);

      // see if we already have one of the right dimension in the list
      var paperDescTuple = FindDescriptor(newPaper.Width, newPaper.Height, newPaper.Units);
      PaperDescriptor descriptor = paperDescTuple.Item1;
      // The existing entry takes the dialog's orientation and is assigned to the field; the raised
      // notification lets the still-attached handler copy its size into _width and _height.
      if (paperDescTuple.Item2) //found
      {
        descriptor.Landscape = pagedesc.Landscape;
        _selectedPageSize = descriptor;
        NotifyPropertyChanged("SelectedPageSize");
        _page.Margin = dlg.PrinterMargin;
        UpdateUIControls();
        return;
      }

      // A new entry goes through the setter, which reapplies the orientation that was current
      // before the dialog opened.
      PageSizeList.Add(newPaper);
      SelectedPageSize = newPaper;
      UpdateUIControls();
    }
    /// <summary>
    /// Refreshes the bound size, orientation and resize controls with the handler detached, so
    /// these notifications do not trigger size matching or margin resets.
    /// </summary>
    private void UpdateUIControls()
    {
      PropertyChanged -= PageSetupPageViewModel_PropertyChanged;

      NotifyPropertyChanged("Width");
      NotifyPropertyChanged("Height");
      NotifyPropertyChanged("IsPortrait");
      NotifyPropertyChanged("ResizeElements");

      PropertyChanged += PageSetupPageViewModel_PropertyChanged;
    }
    /// <summary>
    /// Swaps in place and updates the selected entry's Landscape flag; the selection and margins
    /// are left as they were.
    /// </summary>
    private void SwapWidthAndHeight()
    {
      var temp = _width;
      _width = _height;
      _height = temp;

      _selectedPageSize.Landscape = PageUtil.InferOrientation(_width, _height) == PageOrientation.Landscape;

      IsModified = true;

      UpdateUIControls();
    }

    /// <summary>
    /// Returns the first entry with the same unit WKID whose size matches in either orientation at
    /// Util.IsAboutEqual precision 6, paired with true; entries without units are skipped; with no
    /// match it returns the shared custom descriptor and false.
    /// </summary>
    private Tuple<PaperDescriptor, bool> FindDescriptor(double width, double height, LinearUnit units)
    {
      // the page whose units match the input AND whose dimensions match in either orientation is considered to be found. 
      for (int wi = 0; wi < PageSizeList.Count; wi++)
      {
        var paperDesc = PageSizeList[wi];
        if (paperDesc.Units != null && paperDesc.Units.WKID == units.WKID)
        {
          //Check if the dimensions match with width and height swapped
          if (Util.IsAboutEqual(width, paperDesc.Height, 6) &&
              Util.IsAboutEqual(height, paperDesc.Width, 6))
          {
            return new Tuple<PaperDescriptor, bool>(PageSizeList[wi], true);
          }

          //Check if the dimensions match as they are
          if (Util.IsAboutEqual(width, paperDesc.Width, 6) &&
              Util.IsAboutEqual(height, paperDesc.Height, 6))
          {
            return new Tuple<PaperDescriptor, bool>(PageSizeList[wi], true);
          }
        }
      }
      return new Tuple<PaperDescriptor, bool>(_customPageSize, false);
    }

    private void LoadMarginTypes()
    {
      // Built only when margins are used and no list exists yet; Normal, Narrow, Moderate and Wide
      // are always present, and Custom only when custom margins were requested.
      if (_useMargins && _marginTypes == null)
      { 
          _marginTypes = new List<PageMarginTypeInfo>
          {
            new PageMarginTypeInfo(PageMarginType.Normal),
            new PageMarginTypeInfo(PageMarginType.Narrow),
            new PageMarginTypeInfo(PageMarginType.Moderate),
            new PageMarginTypeInfo(PageMarginType.Wide)
          };
          if (_useCustomMargins)
          {
            _marginTypes.Add(new PageMarginTypeInfo(PageMarginType.Custom));
          }
          NotifyPropertyChanged("MarginTypes");
      }
    }

    /// <summary>
    /// Called when the page is initialized to setup margin information
    /// </summary>
    private void InitializeMargins()
    {
      // Without margin support nothing is loaded and no margin listener is attached.
      if (!_useMargins)
        return;

      // Shares the page's margin object, so later edits to Margins change the page directly.
      _margins = _page.Margin;

      if (_margins != null)
      {
        // Classifies the existing values in the current unit and selects the matching type, or
        // null when none matches.
        PageMarginType type = PageMarginTypeInfo.TypeFromValues(_units,
          _page.Margin.Top, _page.Margin.Bottom, _page.Margin.Left, _page.Margin.Right);
          _selectedMarginType = _marginTypes.Where(mp => mp.Type == type).FirstOrDefault();

          _margins.Top = _page.Margin.Top;
          _margins.Bottom = _page.Margin.Bottom;
          _margins.Left = _page.Margin.Left;
          _margins.Right = _page.Margin.Right;
      }
      else
      { //no margins set, initialize with normal & set to page
        // A page without margins gets a new margin object filled with the first type's values in
        // the current unit.
        _margins = new CIMMargin();
        _page.Margin = _margins;
        _selectedMarginType = _marginTypes[0];
        _selectedMarginType.UpdateValues(_units, ref _margins);
      }

      RefreshMarginLimits();

      NotifyPropertyChanged("SelectedMarginType");
      NotifyPropertyChanged("Margins");
      NotifyPropertyChanged("IsCustomMargin");

      // Each call attaches the listener to the margin object current at that time.
      _margins.PropertyChanged += OnMargins_PropertyChanged;
    }


    /// <summary>
    /// Called when a user manually changes a margin value from the UI.
    /// </summary>
    private void OnMargins_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // update SelectedMarginType, unless we're updating margins due to user changing the margin type UI
      if (!_updatingMargins)
      {
        IsModified = true;
        // A manual edit may turn a preset into another preset or Custom; the type is re-derived
        // from all four values in the current unit and assigned to the field, so the setter's
        // RefreshMargins does not overwrite the edit.
        PageMarginType type = PageMarginTypeInfo.TypeFromValues(_units, _margins.Top, _margins.Bottom, _margins.Left, _margins.Right);
        _selectedMarginType = _marginTypes.Where(mp => mp.Type == type).FirstOrDefault();
        NotifyPropertyChanged("SelectedMarginType");
      }
    }
    /// <summary>
    /// Called when the user changes width/height/orientation/margin type.
    /// </summary>
    private void RefreshMargins()
    {
      // Needs margins enabled, a unit, a margin object and a selected type; otherwise the values
      // are left as they are.
      if (_useMargins && _units != null && _margins != null && _selectedMarginType != null)
      {
        // Raised for the whole update so the value-change listener does not reclassify margins it
        // is writing itself.
        _updatingMargins = true;

        _selectedMarginType.UpdateValues(_units, ref _margins);
        NotifyPropertyChanged("Margins");
        NotifyPropertyChanged("IsCustomMargin");

        RefreshMarginLimits();

        IsModified = true;
        _updatingMargins = false;
      }
    }

    private void RefreshMarginLimits()
    {
      // Each side's limit is the page extent minus the opposite margin, floored at 0; for example,
      // height 11 with bottom margin 1 gives a top limit of 10, while a bottom margin of 12 gives
      // 0.
      if (_useMargins && _maxMarginValues != null && _margins != null)
      {
        _maxMarginValues.Top = _height - _margins.Bottom;
        if (_maxMarginValues.Top < 0)
          _maxMarginValues.Top = 0;
        _maxMarginValues.Bottom = _height - _margins.Top;
        if (_maxMarginValues.Bottom < 0)
          _maxMarginValues.Bottom = 0;
        _maxMarginValues.Left = _width - _margins.Right;
        if (_maxMarginValues.Left < 0)
          _maxMarginValues.Left = 0;
        _maxMarginValues.Right = _width - _margins.Left;
        if (_maxMarginValues.Right < 0)
          _maxMarginValues.Right = 0;
        NotifyPropertyChanged("MaxMargin");
      }
    }
  }
}
