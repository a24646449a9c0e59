/*
 * Backstage options page model for editing the default point, line, polygon and text symbols used
 * for layout inserts, and the default font. InitializeAsync loads project settings and, only when
 * LayoutsModule.InsertDefaults exists, reads the four symbol references on the QueuedTask and
 * builds a FontViewModel whose callback, UpdateFonts, records font choices. Symbol setters and
 * UpdateFonts mark the page modified. CommitAsync then serializes the four symbols to XML in
 * InsertDefaults and writes the font only if it changed. The two reset commands restore symbols
 * from DefaultSymbolService or the font from SymbolUtil, and the finalizer disconnects every
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  internal class TextAndGraphicsBackStageViewModel : BasePageViewModel
  {
    #region Fields
    /// <summary>
    /// Current font selection; it is saved through SymbolUtil.SetDefaultFont on commit only while
    /// _defaultFontModified is true.
    /// </summary>
    private SymbolUtil.FontInfo _fontInfo;
    private FontViewModel _fontVM;

    private bool _defaultFontModified;

    /// <summary>
    /// The four symbol fields are filled from InsertDefaults by type key and written back as XML in
    /// CommitAsync.
    /// </summary>
    private CIMSymbolReference _defaultPointSymbol;
    private CIMSymbolReference _defaultLineSymbol;
    private CIMSymbolReference _defaultPolygonSymbol;
    private CIMSymbolReference _defaultTextSymbol;

    #endregion

    public TextAndGraphicsBackStageViewModel()
    {
      DefaultTextSymbolCmd = new RelayCommand(() => OnDefaultTextSymbol(), true);
      DefaultPolygonSymbolCmd = new RelayCommand(() => OnDefaultPolygonSymbol(), true);
      DefaultPointSymbolCmd = new RelayCommand(() => OnDefaultPointSymbol(), true);
      DefaultLineSymbolCmd = new RelayCommand(() => OnDefaultLineSymbol(), true);

      ResetToDefaultsCmd = new RelayCommand(() => OnResetToDefaults(), true);

      ResetDefaultFontCmd = new RelayCommand(() => OnResetDefaultFont(), true);
    }

    /// <summary>
    /// Disconnects each command and clears its property, with a null check per command so an
    /// already cleared one is skipped.
    /// </summary>
    ~TextAndGraphicsBackStageViewModel()
    {
      if (DefaultTextSymbolCmd != null)
      {
        DefaultTextSymbolCmd.Disconnect();
        DefaultTextSymbolCmd = null;
      }
      if (DefaultPolygonSymbolCmd != null)
      {
        DefaultPolygonSymbolCmd.Disconnect();
        DefaultPolygonSymbolCmd = null;
      }
      if (DefaultPointSymbolCmd != null)
      {
        DefaultPointSymbolCmd.Disconnect();
        DefaultPointSymbolCmd = null;
      }
      if (DefaultLineSymbolCmd != null)
      {
        DefaultLineSymbolCmd.Disconnect();
        DefaultLineSymbolCmd = null;
      }
      if (ResetToDefaultsCmd != null)
      {
        ResetToDefaultsCmd.Disconnect();
        ResetToDefaultsCmd = null;
      }
      if (ResetDefaultFontCmd != null)
      {
        ResetDefaultFontCmd.Disconnect();
        ResetDefaultFontCmd = null;
      }
    }

    #region Private Methods

    protected override async System.Threading.Tasks.Task InitializeAsync()
    {
      await base.InitializeAsync();

      await LayoutsModule.Current.LoadProjectSettingsAsync();

      // Both IsValid and IsEnabled depend only on whether insert defaults exist; without them the
      // page stays disabled and every symbol field and the font view model stay null.
      IsValid = IsEnabled = (LayoutsModule.InsertDefaults != null);

      if (!IsEnabled)
        return;

      // Fields are assigned directly rather than through the setters, so loading does not mark the
      // page modified; the notifications below refresh the bindings instead.
      await QueuedTask.Run(() =>
      {
        _fontInfo = SymbolUtil.DefaultFontInfo;

        _defaultPointSymbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POINT");
        _defaultLineSymbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("LINE");
        _defaultPolygonSymbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POLYGON");
        _defaultTextSymbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("TEXT");
      });

      NotifyPropertyChanged(() => DefaultPointSymbol);
      NotifyPropertyChanged(() => DefaultLineSymbol);
      NotifyPropertyChanged(() => DefaultPolygonSymbol);
      NotifyPropertyChanged(() => DefaultTextSymbol);

      _fontVM = new FontViewModel(UpdateFonts);
      await _fontVM.Initialize(_fontInfo.FontName, _fontInfo.FontStyle, _fontInfo.FontType,
        _fontInfo.FontVariation);

      NotifyPropertyChanged(() => FontVM);

      // Cleared after the font view model is set up, so a freshly opened page shows no pending
      // font change and reset stays enabled only if the registry holds stored font values.
      DefaultFontModified = false;
    }

    /// <summary>
    /// Callback from FontViewModel. Only the first entry of each list is used, so for a
    /// multi-selection of two fonts only the first name, style, type and variation are kept.
    /// </summary>
    private async void UpdateFonts(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes,
      IList<CIMFontVariation[]> fontVariations)
    {
      // A null or empty name, style or type list leaves the current font untouched and the page
      // unmodified.
      if (fontNames is not { Count: > 0 } || fontStyles is not { Count: > 0 } || fontTypes is not { Count: > 0 })
        return;

      var fontName = fontNames.FirstOrDefault();
      var fontStyle = fontStyles.FirstOrDefault();
      var fontType = fontTypes.FirstOrDefault();
      var fontVariation = fontVariations.FirstOrDefault();

      _fontInfo = new SymbolUtil.FontInfo(fontName, fontStyle, fontType, fontVariation);

      await _fontVM.Initialize(_fontInfo.FontName, _fontInfo.FontStyle, _fontInfo.FontType, _fontInfo.FontVariation);

      // Setting both flags makes CommitAsync write the symbols and also persist the new font.
      SetModified();
      DefaultFontModified = true;
    }

    protected override async System.Threading.Tasks.Task CommitAsync()
    {
      await QueuedTask.Run(() =>
      {
        // When nothing was changed the queued work does nothing, and only the base commit runs.
        if (IsModified)
        {
          LayoutsModule.InsertDefaults.DefaultPointSymbolXml = XmlUtil.SerializeCartoXObject(DefaultPointSymbol);
          LayoutsModule.InsertDefaults.DefaultLineSymbolXml = XmlUtil.SerializeCartoXObject(DefaultLineSymbol);
          LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = XmlUtil.SerializeCartoXObject(DefaultPolygonSymbol);
          LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(DefaultTextSymbol);

          if (DefaultFontModified)
          {
            SymbolUtil.SetDefaultFont(_fontInfo);
            // Cleared here so a second commit in the same session does not write the font again
            // unless UpdateFonts runs anew.
            DefaultFontModified = false;
          }
        }
      });

      await base.CommitAsync();

      // Reset after the base commit so the page reads as saved.
      IsModified = false;
    }

    #endregion

    #region FontVM

    public FontViewModel FontVM
    {
      get
      {
        return _fontVM;
      }
      private set
      {
        SetProperty(ref _fontVM, value, () => FontVM);
      }
    }

    /// <summary>
    /// True only when the administrator setting exists and is locked; a missing setting counts as
    /// unlocked.
    /// </summary>
    public static bool DefaultFontNameAdminLocked
    {
      get
      {
        var admin_DefaultFont = TextAndGraphicsAdministratorSettings.DefaultFontName;
        return admin_DefaultFont != null && admin_DefaultFont.IsLocked;
      }
    }

    public static bool DefaultFontStyleAdminLocked
    {
      get
      {
        var admin_DefaultFont = TextAndGraphicsAdministratorSettings.DefaultFontStyle;
        return admin_DefaultFont != null && admin_DefaultFont.IsLocked;
      }
    }

    public bool DefaultFontModified
    {
      get
      {
        return _defaultFontModified;
      }
      set
      {
        SetProperty(ref _defaultFontModified, value, () => DefaultFontModified);
        // The reset availability depends on this flag, so its binding is refreshed on every
        // assignment.
        NotifyPropertyChanged(() => DefaultFontEnableReset);
      }
    }

    /// <summary>
    /// Reset is offered when the font changed in this session or when any of five font values is
    /// stored for the current user; with the key absent and no change it is false.
    /// </summary>
    public bool DefaultFontEnableReset
    {
      get
      {
        if (DefaultFontModified)
          return true;

        using (var reg = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\ElraVo\Symbology\Settings", true))
        if (reg != null && ((reg.GetValue("DefaultFontName") != null) ||
           (reg.GetValue("DefaultFontWeight") != null) ||
           (reg.GetValue("DefaultFontItalic") != null) ||
           (reg.GetValue("DefaultFontStyle") != null) ||
           (reg.GetValue("DefaultFontVariationXml") != null)))
          return true;

        return false;
      }
    }

    #endregion

    #region DefaultPointSymbol

    public CIMSymbolReference DefaultPointSymbol
    {
      get
      {
        return _defaultPointSymbol;
      }
      set
      {
        SetProperty(ref _defaultPointSymbol, value, () => DefaultPointSymbol);
        // Any assignment, even of an equal value, marks the page modified because SetModified is
        // called unconditionally.
        SetModified();
      }
    }

    /// <summary>
    /// Opens the symbol picker for the named sub-element with the given style item type.
    /// </summary>
    internal void OnDefaultPointSymbol()
    {
      SymbolButton.SelectSubElement("headingborder", StyleItemType.LineSymbol);
    }

    public RelayCommand DefaultPointSymbolCmd { get; private set; }

    #endregion

    #region DefaultLineSymbol

    public CIMSymbolReference DefaultLineSymbol
    {
      get
      {
        return _defaultLineSymbol;
      }
      set
      {
        SetProperty(ref _defaultLineSymbol, value, () => DefaultLineSymbol);
        SetModified();
      }
    }

    internal void OnDefaultLineSymbol()
    {
      SymbolButton.SelectSubElement("headingline", StyleItemType.LineSymbol);
    }

    public RelayCommand DefaultLineSymbolCmd { get; private set; }

    #endregion

    #region DefaultPolygonSymbol

    public CIMSymbolReference DefaultPolygonSymbol
    {
      get
      {
        return _defaultPolygonSymbol;
      }
      set
      {
        SetProperty(ref _defaultPolygonSymbol, value, () => DefaultPolygonSymbol);
        SetModified();
      }
    }

    internal void OnDefaultPolygonSymbol()
    {
      SymbolButton.SelectSubElement("headingbackground", StyleItemType.PolygonSymbol);
    }

    public RelayCommand DefaultPolygonSymbolCmd { get; private set; }

    #endregion

    #region DefaultTextSymbol

    public CIMSymbolReference DefaultTextSymbol
    {
      get
      {
        return _defaultTextSymbol;
      }
      set
      {
        SetProperty(ref _defaultTextSymbol, value, () => DefaultTextSymbol);
        SetModified();
      }
    }

    internal void OnDefaultTextSymbol()
    {
      SymbolButton.SelectSubElement("headingtext", StyleItemType.TextSymbol);
    }

    public RelayCommand DefaultTextSymbolCmd { get; private set; }

    #endregion

    #region ResetToDefaults

    public RelayCommand ResetToDefaultsCmd { get; private set; }

    internal async void OnResetToDefaults()
    {
      // Each default is cleared in the service with null and then read back and deserialized. If
      // any step throws, the exception is swallowed, the remaining steps are skipped, and later
      // fields keep their previous values.
      await QueuedTask.Run(() =>
      {
        try
        {
          LayoutsModule.DefaultSymbolService.SetDefaultPointSymbol(null);
          _defaultPointSymbol = XmlUtil.DeserializeCIMObject(LayoutsModule.DefaultSymbolService.GetDefaultPointSymbol()) as CIMSymbolReference;
          LayoutsModule.DefaultSymbolService.SetDefaultLineSymbol(null);
          _defaultLineSymbol = XmlUtil.DeserializeCIMObject(LayoutsModule.DefaultSymbolService.GetDefaultLineSymbol()) as CIMSymbolReference;
          LayoutsModule.DefaultSymbolService.SetDefaultPolygonSymbol(null);
          _defaultPolygonSymbol = XmlUtil.DeserializeCIMObject(LayoutsModule.DefaultSymbolService.GetDefaultPolygonSymbol()) as CIMSymbolReference;
          LayoutsModule.DefaultSymbolService.SetDefaultTextSymbol(null);
          _defaultTextSymbol = XmlUtil.DeserializeCIMObject(LayoutsModule.DefaultSymbolService.GetDefaultTextSymbol()) as CIMSymbolReference;
        }
        catch (Exception)
        { }
      });

      // The fields were set without their setters, so each binding is notified explicitly here.
      NotifyPropertyChanged(() => DefaultPointSymbol);
      NotifyPropertyChanged(() => DefaultLineSymbol);
      NotifyPropertyChanged(() => DefaultPolygonSymbol);
      NotifyPropertyChanged(() => DefaultTextSymbol);

      // Set directly so the next commit writes the reset symbols into InsertDefaults.
      IsModified = true;
    }

    #endregion

    #region ResetDefaultFont

    public RelayCommand ResetDefaultFontCmd { get; private set; }

    internal async void OnResetDefaultFont()
    {
      // In test mode the confirmation dialog is skipped and the reset proceeds as if Yes were
      // chosen.
      if (FrameworkApplication.TestMode ||
          MessageBox.Show(System.Windows.Application.Current.MainWindow, Resources.ResetDefaultFontConfirmation,
            Resources.ResetDefaultFontHeader, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
      {
        await SymbolUtil.ResetDefaultFont();
        // The font info is reread after the reset so the view model shows the restored default.
        _fontInfo = SymbolUtil.DefaultFontInfo;
        await _fontVM.Initialize(_fontInfo.FontName, _fontInfo.FontStyle, _fontInfo.FontType, _fontInfo.FontVariation);
        // Clearing the flag keeps a later commit from writing the old selection back over the
        // reset font; it does not clear the page's IsModified state.
        DefaultFontModified = false;
        NotifyPropertyChanged(() => FontVM);
      }
    }

    #endregion

    #region Help

    /// <summary>
    /// The second lambda always returns true, so the help command is always executable.
    /// </summary>
    private RelayCommand _helpCmd = new RelayCommand(() =>
    {
      FrameworkApplication.ShowHelpTopic(@"120001927");
    }, () =>
    {
      return true;
    }, false, false);
    public System.Windows.Input.ICommand HelpCmd
    {
      get
      {
        return _helpCmd;
      }
    }
    #endregion
  }
}
