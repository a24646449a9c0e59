/*
 * Backs a panel for editing legend options on the selected layout elements. Query copies the
 * current values into the backing fields and raises change notifications, then runs the base
 * query. Each boolean option's setter, when the value changes, writes it under its key and commits
 * with the update-legends operation text. Edits to the title only mark it as changed, and the
 * write waits until TitleCmd runs. ShowItemOptionsCmd selects legend items in the parent layout,
 * and only when exactly one element is selected.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class LegendPanelVM : MapSurroundPanelVM
  {
    #region Fields

    /// <summary>
    /// The nullable option fields hold whatever Query loaded, including null, and a null is never
    /// written back because each Commit method returns on null.
    /// </summary>
    private Boolean? _showTitle = false;

    /// <summary>
    /// Any edit to Title sets this, and CommitTitle clears it, so it marks a typed title that has
    /// not been written yet.
    /// </summary>
    private bool _hasTitleChanged = false;

    private string _title;

    private Boolean? _autoFonts = false;

    private Boolean? _autoVisibility = false;

    private Boolean? _autoAdd = false;
    
    private Boolean? _autoReorder = false;

    private Boolean? _scaleSymbols = false;

    private bool _isShowItemOptionsEnabled = false;

    #endregion

    #region Create/Dispose

    /// <summary>
    /// Both commands are created after the base setup, and Dispose disconnects and clears them
    /// before the base teardown runs.
    /// </summary>
    internal override void Create()
    {
      base.Create();
      this.TitleCmd = new RelayCommand(() => this.OnTitleEnter(), true);
      this.ShowItemOptionsCmd = new RelayCommand(() => this.OnShowItemOptions(), true);
    }

    internal override void Dispose()
    {
      // The null checks make a second Dispose call skip the commands that were already cleared.
      if (this.TitleCmd != null)
      {
        this.TitleCmd.Disconnect();
        this.TitleCmd = null;
      }
      if (this.ShowItemOptionsCmd != null)
      {
        this.ShowItemOptionsCmd.Disconnect();
        this.ShowItemOptionsCmd = null;
      }

      base.Dispose();
    }

    /// <summary>
    /// Query assigns the backing fields directly instead of using the property setters, so loading
    /// values raises notifications without starting any Commit write.
    /// </summary>
    internal override async Task Query()
    {
      // With no elements there is nothing to read, so every field keeps its previous value and
      // base.Query is skipped too.
      if (_elements == null || _elements.Length < 1)
        return;

      // Item options work on a single legend. For example, one selected element gives true and two
      // give false.
      IsShowItemOptionsEnabled = (_elements.Length == 1);

      this._showTitle = this.InitialValue<Boolean?>("ShowTitle", null);
      this.NotifyPropertyChanged("ShowTitle");

      this._title = this.InitialValue<string>("Title", null);
      this.NotifyPropertyChanged("Title");

      this._autoFonts = this.InitialValue<Boolean?>("AutoFonts", null);
      this.NotifyPropertyChanged("AutoFonts");

      this._autoVisibility = this.InitialValue<Boolean?>("AutoVisibility", null);
      this.NotifyPropertyChanged("AutoVisibility");

      this._autoAdd = this.InitialValue<Boolean?>("AutoAdd", null);
      this.NotifyPropertyChanged("AutoAdd");

      this._autoReorder = this.InitialValue<Boolean?>("AutoReorder", null);
      this.NotifyPropertyChanged("AutoReorder");

      this._scaleSymbols = this.InitialValue<Boolean?>("ScaleSymbols", null);
      this.NotifyPropertyChanged("ScaleSymbols");

      await base.Query();
    }

    internal override string Caption
    {
      get { return Resources.LegendOptions; }
    }

    #endregion

    #region Commands

    #region ShowTitle

    /// <summary>
    /// A null value is ignored; any other value is stored under the ShowTitle key and committed.
    /// The other Commit methods below follow the same pattern.
    /// </summary>
    internal async void CommitShowTitle(Boolean? bShow)
    {
      if (bShow == null)
        return;

      this.WriteValue<Boolean?>("ShowTitle", bShow);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #endregion

    public Boolean? ShowTitle
    {
      get { return _showTitle; }
      set
      {
        // The commit runs only when SetProperty returns true, so assigning the current value again
        // writes nothing.
        if (SetProperty(ref _showTitle, value, () => ShowTitle))
          CommitShowTitle(value);
      }
    }

    #region Title

    public bool HasTitleChanged
    {
      get { return _hasTitleChanged; }
      set { SetProperty(ref _hasTitleChanged, value, () => HasTitleChanged); }
    }

    public RelayCommand TitleCmd { get; private set; }

    public string Title
    {
      get { return _title; }
      // Unlike the boolean options, editing the title does not commit; it only raises the flag
      // until TitleCmd runs OnTitleEnter.
      set
      {
        if (SetProperty(ref _title, value, () => Title))
          this.HasTitleChanged = true;
      }
    }

    #endregion

    internal void OnTitleEnter()
    {
      this.CommitTitle(_title);
    }

    internal async void CommitTitle(string title)
    {
      // The flag is cleared before the write and the await, so it is already false while the
      // commit is still running.
      this.HasTitleChanged = false;
      this.WriteValue<string>("Title", title);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #region CIMLegend GriItemOptions

    public bool IsShowItemOptionsEnabled
    {
      get { return _isShowItemOptionsEnabled; }
      set
      {
        SetProperty(ref _isShowItemOptionsEnabled, value, () => IsShowItemOptionsEnabled);
      }
    }

    public RelayCommand ShowItemOptionsCmd { get; private set; }

    internal void OnShowItemOptions()
    {
      // This needs exactly one element whose CIM definition is a CIMLegend; any other selection
      // returns without selecting anything.
      if (_elements is null || _elements.Length != 1)
        return;

      if (!(_elements[0].CIMElement is CIMLegend legend))
        return;

      List<CIMLegendItem> items = [];//supply either entire collection of items, or the specific one, since the user selected the UI to invoke this action
      // All items are passed when the legend has any. Otherwise only the default item is passed,
      // and if neither exists an empty array still goes to SelectElementParts.
      if (legend.Items?.Any() == true)
        items.AddRange(legend.Items);
      else if (legend.DefaultLegendItem is not null)
        items.Add(legend.DefaultLegendItem);

      // The selection is made through the parent layout, so an element inside any other kind of
      // container gets nothing selected.
      if (!(_container is Layout parentLayout))
        return;

      parentLayout.SelectElementParts(_elements[0], [.. items], true, true);
    }


    #endregion

    #region AutoFonts

    public Boolean? AutoFonts
    {
      get { return _autoFonts; }
      set
      {
        if (SetProperty(ref _autoFonts, value, () => AutoFonts))
          CommitAutoFonts(value);
      }
    }

    internal async void CommitAutoFonts(Boolean? bShow)
    {
      if (bShow == null)
        return;

      this.WriteValue<Boolean?>("AutoFonts", bShow);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #endregion

    #region AutoVisibility

    public Boolean? AutoVisibility
    {
      get { return _autoVisibility; }
      set
      {
        if (SetProperty(ref _autoVisibility, value, () => AutoVisibility))
          CommitAutoVisibility(value);
      }
    }

    internal async void CommitAutoVisibility(Boolean? bShow)
    {
      if (bShow == null)
        return;

      this.WriteValue<Boolean?>("AutoVisibility", bShow);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #endregion

    #region AutoAdd

    public Boolean? AutoAdd
    {
      get { return _autoAdd; }
      set
      {
        if (SetProperty(ref _autoAdd, value, () => AutoAdd))
          CommitAutoAdd(value);
      }
    }

    internal async void CommitAutoAdd(Boolean? bShow)
    {
      if (bShow == null)
        return;

      this.WriteValue<Boolean?>("AutoAdd", bShow);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #endregion

    #region AutoReorder

    public Boolean? AutoReorder
    {
      get { return _autoReorder; }
      set
      {
        if (SetProperty(ref _autoReorder, value, () => AutoReorder))
          CommitAutoReorder(value);
      }
    }

    internal async void CommitAutoReorder(Boolean? bShow)
    {
      if (bShow == null)
        return;

      this.WriteValue<Boolean?>("AutoReorder", bShow);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #endregion

    #region ScaleSymbols

    public Boolean? ScaleSymbols
    {
      get { return _scaleSymbols; }
      set
      {
        if (SetProperty(ref _scaleSymbols, value, () => ScaleSymbols))
          CommitScaleSymbols(value);
      }
    }

    internal async void CommitScaleSymbols(Boolean? bShow)
    {
      if (bShow == null)
        return;

      this.WriteValue<Boolean?>("ScaleSymbols", bShow);
      await CommitAsync(Resources.OperationUpdateLegends, false);
    }

    #endregion

    #endregion

    #region Helper Methods

    /// <summary>
    /// Returns true only for a Legend whose current sub-element part is one of five text parts. The
    /// comparisons are exact and case-sensitive, so "labeltext" gives true, while "LabelText" or a
    /// null or empty part gives false.
    /// </summary>
    internal static bool SubElementIsParagraph(Element e)
    {
      if (!(e is Legend))
        return false;

      string part = LayoutsModule.SubElement?.Part;
      if (string.IsNullOrEmpty(part))
        return false;

      if (part == "grouplayernametext")
        return true;
      if (part == "layernametext")
        return true;
      if (part == "headingtext")
        return true;
      if (part == "labeltext")
        return true;
      if (part == "descriptiontext")
        return true;

      return false;
    }
    #endregion
  }
}
