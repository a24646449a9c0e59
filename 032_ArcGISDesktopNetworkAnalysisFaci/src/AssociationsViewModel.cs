/*
 * Backs a settings page for utility network association graphics: which association kinds to draw,
 * whether to draw a view-extent box, the maximum count, and the stroke colors of the connectivity
 * and attachment symbols. InitializeAsync copies the module's stored ViewAssociationsProperties
 * into the backing fields, decides which options can be edited, and reads the current colors from
 * the symbols fetched from the module singleton. The property setters set IsModified, and the
 * color setters also set _updateSymbology. CommitAsync then writes a new settings object back,
 * redraws the graphics if they are being shown, and pushes changed colors back into the same
 * symbol objects.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows.Input;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using System.Windows;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Core.Data.NetworkDiagrams;
using Newtonsoft.Json;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Attributes;
using static ArcGIS.Desktop.NetworkAnalysis.Facility.NetworkAnalysisFacilityModule;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class AssociationsViewModel : Page
  {
    private bool _includeConnectivity = true;
    /// <summary>
    /// Set only by the two color setters, so CommitAsync rewrites the symbols only when a color
    /// actually changed.
    /// </summary>
    private bool _updateSymbology = false;
    /// <summary>
    /// Fetched in InitializeAsync; CommitAsync edits the first stroke layer of these symbol objects
    /// in place and then hands them back to the module.
    /// </summary>
    private AssociationSymbols _associationSymbols;
    private bool _includeBoundingBoxGraphic = false;
    private bool _includeAttachments = false;
    private int _maxAssociationsCount = 250;
    private RelayCommand _learnMoreCmd = new RelayCommand(() => { FrameworkApplication.ShowHelpTopic("120001298"); }, () => true);
    public bool CanEnableContainment = false;
    private CIMColor _connectivityColor = null;
    private CIMColor _attachmentColor = null;

    public AssociationsViewModel() : base() 
    {
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      // Assigns the backing fields directly rather than through the setters, so loading saved
      // settings does not set IsModified; the notifications that follow refresh the bound
      // controls.
      AssociationsViewSettingsInfo vsi = ViewAssociationsProperties;
      _includeConnectivity = vsi.Settings.includeConnectivity;
      _includeAttachments = vsi.Settings.includeAttachments;
      _includeBoundingBoxGraphic = vsi.Settings.includeViewExtent;
      _maxAssociationsCount = vsi.Settings.maxCount;
      NotifyPropertyChanged(() => IncludeConnectivity);
      NotifyPropertyChanged(() => IncludeStructuralAttachments);
      NotifyPropertyChanged(() => IncludeBoundingBoxGraphic);
      NotifyPropertyChanged(() => MaxAssociationsCount);
      // While graphics are shown, an option stays enabled only if its graphic string is non-empty,
      // and the maximum count is locked; otherwise every option is editable.
      if (vsi.InViewMode())
      {
        CanEnableBoundingBox = !String.IsNullOrEmpty(vsi.BoundingBoxGraphic);
        CanEnableConnectivity = !String.IsNullOrEmpty(vsi.ConnectivityGraphic);
        CanEnableStructuralAttachments = !String.IsNullOrEmpty(vsi.AttachmentGraphic);
        CanEnableMaxCount = false;
      }
      else
      {
        CanEnableBoundingBox = true;
        CanEnableConnectivity = true;
        CanEnableStructuralAttachments = true;
        CanEnableMaxCount = true;
      }
      // The CanEnable properties are plain auto-properties with no change notification of their
      // own, so they are raised here by hand.
      NotifyPropertyChanged(() => CanEnableBoundingBox);
      NotifyPropertyChanged(() => CanEnableConnectivity);
      NotifyPropertyChanged(() => CanEnableStructuralAttachments);
      // Each color comes from symbol layer 0 of the multilayer symbol, cast to a solid stroke, and
      // a symbol that is absent leaves its color null.
      _associationSymbols = await NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkAssociatSymbolsAsync();
      if (_associationSymbols.ConnectivitySymbol is not null)
      {
        CIMSolidStroke stroke = (_associationSymbols.ConnectivitySymbol.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke;
        _connectivityColor = stroke.Color;
        NotifyPropertyChanged(() => ConnectivityColor);
      }
      if (_associationSymbols.StructuralAttachmentSymbol is not null)
      {
        CIMSolidStroke stroke = (_associationSymbols.StructuralAttachmentSymbol.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke;
        _attachmentColor = stroke.Color;
        NotifyPropertyChanged(() => StructuralAttachmentColor);
      }
    }

    protected override async Task CommitAsync()
    {
      // Skipped when no setter changed a value, because SetProperty returns false for an unchanged
      // value.
      if (IsModified)
      {
        AssociationsViewSettingsInfo vsi = ViewAssociationsProperties;
        // A fresh settings object is built from the four fields, and the info is assigned back so
        // the module property stores it.
        vsi.Settings = new ServiceContracts.ViewAssociationsSettings()
        {
          includeAttachments = _includeAttachments,
          includeConnectivity = _includeConnectivity,
          includeViewExtent = _includeBoundingBoxGraphic,
          maxCount = _maxAssociationsCount
        };
        ViewAssociationsProperties = vsi;
        // Redraws the graphics with the new include flags only while they are being shown.
        if (vsi.InViewMode())
        {
          await NetworkAnalysisFacilityModule.Singleton.ShowUtilityNetworkAssociationGraphicsAsync(false, IncludeConnectivity, 
                                                                                                    IncludeStructuralAttachments, IncludeBoundingBoxGraphic);
        }
      }

      // Writes both colors back to the same layer 0 stroke they were read from, then saves the
      // whole symbol set through the module.
      if (_updateSymbology)
      {
        CIMSolidStroke stroke = (_associationSymbols.ConnectivitySymbol.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke;
        stroke.Color = _connectivityColor;
        stroke = (_associationSymbols.StructuralAttachmentSymbol.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke;
        stroke.Color = _attachmentColor;
        await NetworkAnalysisFacilityModule.Singleton.SetUtilityNetworkAssociatSymbolsAsync(_associationSymbols);
      }
    }

    /// <summary>
    /// Like the other setters, this sets IsModified only on a real change, so reselecting the
    /// current value leaves the page clean.
    /// </summary>
    public bool IncludeBoundingBoxGraphic
    {
      get { return _includeBoundingBoxGraphic; }
      set
      {
        if (SetProperty(ref _includeBoundingBoxGraphic, value))
        {
          IsModified = true;
        }
      }
    }

    public bool IncludeConnectivity
    {
      get { return _includeConnectivity; }
      set
      {
        if (SetProperty(ref _includeConnectivity, value))
        {
          IsModified = true;
        }
      }
    }

    public bool IncludeStructuralAttachments
    {
      get { return _includeAttachments; }
      set
      {
        if (SetProperty(ref _includeAttachments, value))
        {
          IsModified = true;
        }
      }
    }

    public bool CanEnableStructuralAttachments { get; set; }
    public bool CanEnableConnectivity { get; set; }
    public bool CanEnableBoundingBox { get; set; }
    public bool CanEnableMaxCount { get; set; }

    public int MaxAssociationsCount
    {
      get { return _maxAssociationsCount; }
      set
      {
        if (SetProperty(ref _maxAssociationsCount, value))
        {
          IsModified = true;
        }
      }
    }

    public ICommand LearnMoreCmd
    {
      get { return _learnMoreCmd; }
    }
    /// <summary>
    /// Also sets IsModified, so committing a color change saves the settings as well as the
    /// symbols.
    /// </summary>
    public CIMColor ConnectivityColor
    {
      get { return _connectivityColor; }
      set
      {
        if (SetProperty(ref _connectivityColor, value))
        {
          IsModified = true;
          _updateSymbology = true; 
        }
      }
    }

    public CIMColor StructuralAttachmentColor
    {
      get { return _attachmentColor; }
      set
      {
        if (SetProperty(ref _attachmentColor, value))
        {
          IsModified = true;
          _updateSymbology = true;   
        }
      }
    }
  }
}
