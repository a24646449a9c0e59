/*
 * View model for the graticule panel. `Create` assembles an options panel and a components panel
 * of eleven sections, and shows the options panel first. The degree format flags and the
 * cardinal-direction flag read and write the shared `LatLongControlEnvironment.Settings` directly,
 * so every panel subscribed to those settings sees the same state. The right-click menu is built
 * once on the UI thread and cached. Its check marks are refreshed on each later request, and its
 * commands route through `OnOptionChecked`, which addresses menu items by fixed position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GraticulePanelVM : GridPanelVMBase, IDataErrorInfo
  {
    private ContextMenu _graticuleContextMenu;
    public RelayCommand OptionCheckedCmd { get; private set; }

    internal override void Create()
    {
      //Create a panel for degree type and tick spacing.
      var optionsPanelModel = new GraticuleOptionsPanelVM(this);

      //Create Component Panel
      var panelSections = new List<PanelSection>() {
        new GraticuleIntervalPanelSection(this),
        new GraticuleInteriorTickIntervalPanelSection(this),
        new LineAppearancePanelSection(this),
        new PointAppearancePanelSection(this),
        new TickAppearancePanelSection(this),
        new LabelAppearancePanelSection(this),
        new LadderLabelAppearancePanelSection(this),
        new TickVisibilityPanelSection(this),
        new LabelVisibilityPanelSection(this),
        new CornerVisibilityPanelSection(this),
        new MixedVisibilityPanelSection(this)
      };
      // Sections are passed in list order; this sequence is the order handed to the components
      // panel.
      var componentsPanelModel = new GridComponentsPanel(this, panelSections.ToArray());

      var allPanels = new List<GridSubPanelVMBase>() { optionsPanelModel, componentsPanelModel };
      _gridPanelModel = new GridPanel(this, allPanels.ToArray());


      // default to options panel
      componentsPanelModel.Visible = false;
      // Both visibilities are set so that only the options panel shows at first.
      optionsPanelModel.Visible = true;
    }


    /// <summary>
    /// Empty, and it does not call the base, so no events are wired here; the sections and options
    /// panel wire their own.
    /// </summary>
    protected override void SetupEvents() { }

    internal override void Dispose()
    {
      base.Dispose();
    }

    #region Right Click Menus

    /// <summary>
    /// Expects a string command parameter; a non-string throws on the cast, and null or an unknown
    /// string matches no case. Item positions are fixed by `CreateContextMenu`: 2 is DMS, 3 is DD,
    /// 4 is DDM and 6 is cardinal directions. The menu must therefore already exist, which holds
    /// because the command is only created while building it.
    /// </summary>
    internal void OnOptionChecked(object obj)
    {
      var option = (string)obj;
      switch (option)
      {
        case "DMS":
          {
            // Choosing the format that is already active leaves the setting and check marks as
            // they are.
            if (IsDMS)
              break;

            // Writes the shared display type; if the settings then raise `PropertyChanged` for
            // `DisplayType`, the subscribed sections copy it and mark the project dirty.
            IsDMS = true;
            (_graticuleContextMenu.Items[2] as MenuItem).IsChecked = true;
            (_graticuleContextMenu.Items[3] as MenuItem).IsChecked = false;
            (_graticuleContextMenu.Items[4] as MenuItem).IsChecked = false;
            break;
          }
        case "DD":
          {
            if (IsDD)
              break;

            IsDD = true;
            (_graticuleContextMenu.Items[2] as MenuItem).IsChecked = false;
            (_graticuleContextMenu.Items[3] as MenuItem).IsChecked = true;
            (_graticuleContextMenu.Items[4] as MenuItem).IsChecked = false;
            break;
          }
        case "DDM":
          {
            if (IsDDM)
              break;

            IsDDM = true;
            (_graticuleContextMenu.Items[2] as MenuItem).IsChecked = false;
            (_graticuleContextMenu.Items[3] as MenuItem).IsChecked = false;
            (_graticuleContextMenu.Items[4] as MenuItem).IsChecked = true;
            break;
          }
        case "ShowCardinalDirection":
            // Toggles the shared setting, then mirrors the new value onto menu item 6.
            ShowCardinalDirection = !ShowCardinalDirection;
            (_graticuleContextMenu.Items[6] as MenuItem).IsChecked = ShowCardinalDirection;
            break;
      }
    }

    /// <summary>
    /// The menu is built once and reused. Later calls return the cached menu, with its check marks
    /// refreshed from the current settings.
    /// </summary>
    internal override async Task<ContextMenu> CreateContextMenu()
    {
      // For a cached menu, the check marks are re-read from the settings because other controls
      // may have changed them since the menu was last shown.
      if (_graticuleContextMenu != null)
      {
        await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
        {
          (_graticuleContextMenu.Items[2] as MenuItem).IsChecked = IsDMS;
          (_graticuleContextMenu.Items[3] as MenuItem).IsChecked = IsDD;
          (_graticuleContextMenu.Items[4] as MenuItem).IsChecked = IsDDM;
          (_graticuleContextMenu.Items[6] as MenuItem).IsChecked = ShowCardinalDirection;
        }, DispatcherPriority.Normal);
        return _graticuleContextMenu;
      }

      // The menu is created on the UI thread because WPF controls belong to the thread that
      // creates them.
      await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
      {
        _graticuleContextMenu = new ContextMenu();

        // Enabled state follows `CanSaveAsStyle`; the command itself only calls `SaveAsStyle`.
        var saveStyleCmd = new RelayCommand(
          () => { LayoutsModule.Current.SaveAsStyle(); },
          () => LayoutsModule.Current.CanSaveAsStyle);

        _graticuleContextMenu.Items.Add(new MenuItem
        {
          Header = Properties.Resources.SaveAsStyle,
          ToolTip = Properties.Resources.SaveAsStyleTooltip,
          Command = saveStyleCmd
        });
        _graticuleContextMenu.Items.Add(new Separator());

        // Created once, with the menu; `OptionCheckedCmd` is null until the first
        // `CreateContextMenu` call.
        OptionCheckedCmd = new RelayCommand(t => OnOptionChecked(t), () => true);
        // Index 2. The order of the items added here must match the indices used in
        // `OnOptionChecked` and the refresh above.
        _graticuleContextMenu.Items.Add(new MenuItem
        {
          Header = Properties.Resources.DegreesMinutesSeconds,
          IsChecked = IsDMS,
          Command = OptionCheckedCmd,
          CommandParameter = "DMS"
        });
        _graticuleContextMenu.Items.Add(new MenuItem
        {
          Header = Properties.Resources.DecimalDegrees,
          IsChecked = IsDD,
          Command = OptionCheckedCmd,
          CommandParameter = "DD"
        });
        _graticuleContextMenu.Items.Add(new MenuItem
        {
          Header = Properties.Resources.DegreesDecimalMinutes,
          IsChecked = IsDDM,
          Command = OptionCheckedCmd,
          CommandParameter = "DDM"
        });
        // Index 5; the cardinal-direction item after it lands at index 6.
        _graticuleContextMenu.Items.Add(new Separator());
        _graticuleContextMenu.Items.Add(new MenuItem
        {
          Header = Properties.Resources.ShowCardinalDirections,
          IsChecked = ShowCardinalDirection,
          Command = OptionCheckedCmd,
          CommandParameter = "ShowCardinalDirection"
        });


      }, DispatcherPriority.Normal);

      return _graticuleContextMenu;
    }


    internal override string Caption
    {
      get { return Resources.GraticuleOptions; }
    }

    ///<summary>
    /// This will only match properties which have been turned on/set in the CIMSymbol
    /// A user may have customized the chosen style reference using "Properties > Symbol"
    /// Note: Style only allowed for single graticule selection so won't break on multiple selection.
    ///</summary>
    internal override async Task Query()
    {
      // The style query runs even when no elements are selected.
      if (IsStyle)
        await QueryStyle();

      // With no selected elements, only the style query above runs and the base query is skipped.
      if (_elements == null || _elements.Length < 1)
        return;
      await base.Query();
    }


    internal override string GetScrollBarVisibility()
    {
      // A fixed string for the panel's scroll bar visibility; the graticule panel does not scroll.
      return "Disabled";
    }

    #endregion

    #region Style Parameters

    public bool IsDMS
    {
      // Derived from the single shared display type, so at most one of `IsDMS`, `IsDD` and `IsDDM`
      // reads true.
      get => LatLongControlEnvironment.Settings.DisplayType == DegreeDisplayType.DMS;
      set
      {
        // Assigning false leaves the setting unchanged and only raises a change notification. The
        // calls to the other two flags therefore just make them re-read the setting.
        if (value)
        {
          LatLongControlEnvironment.Settings.DisplayType = DegreeDisplayType.DMS;
          IsDD = false;
          NotifyPropertyChanged(() => IsDD);
          IsDDM = false;
          NotifyPropertyChanged(() => IsDDM);
        }
        NotifyPropertyChanged(() => IsDMS);
      }
    }

    public bool IsDD
    {
      get => LatLongControlEnvironment.Settings.DisplayType == DegreeDisplayType.DD;
      set
      {
        if (value)
        {
          LatLongControlEnvironment.Settings.DisplayType = DegreeDisplayType.DD;
          IsDDM = false;
          NotifyPropertyChanged(() => IsDDM);
          IsDMS = false;
          NotifyPropertyChanged(() => IsDMS);
        }
        NotifyPropertyChanged(() => IsDD);
      }
    }

    public bool IsDDM
    {
      get => LatLongControlEnvironment.Settings.DisplayType == DegreeDisplayType.DDM;
      set
      {
        if (value)
        {
          LatLongControlEnvironment.Settings.DisplayType = DegreeDisplayType.DDM;
          IsDD = false;
          NotifyPropertyChanged(() => IsDD);
          IsDMS = false;
          NotifyPropertyChanged(() => IsDMS);
        }
        NotifyPropertyChanged(() => IsDDM);
      }
    }

    public bool ShowCardinalDirection
    {
      get => LatLongControlEnvironment.Settings.ShowCardinalDirection;
      set 
      {
        // Written straight to the shared settings; "Settings" is raised as well as the property's
        // own name.
        LatLongControlEnvironment.Settings.ShowCardinalDirection = value;
        NotifyPropertyChanged("Settings");
        NotifyPropertyChanged(() => ShowCardinalDirection);
      }
    }

    /// <summary>
    /// To Read Graticule Auto Scale
    /// <br/><br/>This property is used for reading only
    /// </summary>
    public bool? AutoScale => (OptionsPanelModel as GraticuleOptionsPanelVM).AutoScale;

    #endregion
  }

}
