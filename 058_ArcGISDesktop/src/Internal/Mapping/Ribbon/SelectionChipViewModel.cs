/*
 * Backs the selection chip, which lists the features a point selection hit as one flat list: each
 * layer's header row, with OID -1, is followed by its feature rows. SetSelectionSetOnChip stores
 * the point and map selections and starts a rebuild of the list without awaiting it; the rebuild
 * fetches icons and names on the QueuedTask, then marks the first row already in the map
 * selection. Keyboard cycling through CurrentItemIndex and mouse picks on rows both flash the
 * feature. Both also ask the parent SelectionChip to update the map selection using
 * CombinationMethod, and the selection it returns is stored. CanRemoveChip and SelectFromChip
 * record which of these two paths made the last pick.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class SelectionChipViewModel : ViewModelBase
  {
    private double _top;
    private double _left;
    private FrameworkElement _control;

    private ObservableCollection<SelectedItemViewModel> _selectedItemsList = new ObservableCollection<SelectedItemViewModel>();

    private ICommand _selectNextFeatureCommand;
    private bool _selectFromChip;

    internal SelectionChipViewModel(SelectionChip parent, double left, double top)
    {
      this.Left = left;
      this.Top = top;
      this.Parent = parent;
    }

    internal void SetSelectionSetOnChip(SelectionSetInternal pointSelection, SelectionSetInternal mapSelection)
    {
      // The index is reset before the rebuild starts, so cycling begins again from the top.
      this.CurrentItemIndex = -1;
      this.CurrentPointSelection = pointSelection;
      this.CurrentMapSelection = mapSelection;
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall((Func<Task>) (() => this.CreateItemsList()), nameof (SetSelectionSetOnChip));
    }

    internal SelectionChip Parent { get; }

    internal SelectionCombinationMethod CombinationMethod { get; set; }

    private SelectionSetInternal CurrentPointSelection { get; set; }

    private SelectionSetInternal CurrentMapSelection { get; set; }

    public int CurrentItemIndex { get; set; }

    public double Top
    {
      get => this._top;
      set => this.SetProperty<double>(ref this._top, value, nameof (Top));
    }

    public double Left
    {
      get => this._left;
      set => this.SetProperty<double>(ref this._left, value, nameof (Left));
    }

    private async Task CreateItemsList()
    {
      this.SelectedItemsList = await this.SelectedItems();
      ObservableCollection<SelectedItemViewModel> collection = this.SelectedItemsList;
      // Only the first row found in the current map selection is marked; when no row matches,
      // nothing is marked.
      SelectedItemViewModel selectedItemViewModel = collection == null
        ? (SelectedItemViewModel) null
        : Enumerable.FirstOrDefault<SelectedItemViewModel>((IEnumerable<SelectedItemViewModel>) collection, (Func<SelectedItemViewModel, bool>) (selItem => this.CurrentMapSelection.Contains((MapMember) selItem.Layer, selItem.OID)));
      if (selectedItemViewModel == null)
        return;
      selectedItemViewModel.IsSelected = true;
    }

    private Task<ObservableCollection<SelectedItemViewModel>> SelectedItems()
    {
      return QueuedTask.Run<ObservableCollection<SelectedItemViewModel>>((Func<Task<ObservableCollection<SelectedItemViewModel>>>) (async () =>
      {
        List<Tuple<int, int>> list = new List<Tuple<int, int>>();
        ObservableCollection<SelectedItemViewModel> tempList = new ObservableCollection<SelectedItemViewModel>();
        // Entries whose layer or ID list is null are skipped. Each remaining layer adds one header
        // row and then one row per object ID.
        foreach ((Layer layer, IEnumerable<long> oiDs) in 
          Enumerable.Where<ValueTuple<Layer, IEnumerable<long>>>(this.CurrentPointSelection.GetLayerSelection(), (Func<ValueTuple<Layer, IEnumerable<long>>, bool>) (layerSel => (object) layerSel.Item1 != null && layerSel.Item2 != null)))
        {
          tempList.Add(new SelectedItemViewModel(this, layer, -1L, true));
          foreach (long oid in oiDs)
          {
            tempList.Add(new SelectedItemViewModel(this, layer, oid, false));
            list.Add(Tuple.Create<int, int>(((IInternalMapMember) layer).ID, (int) oid));
          }
        }
        // -1 makes the next forward step land on index 1, the first feature row, since index 0 is
        // always a header when the list is not empty.
        this.CurrentItemIndex = -1;
        // One 16 by 16 template icon query covers the whole point selection. Header rows are
        // skipped, and rows the query does not answer keep a null name and image. An empty name
        // falls back to the object ID as text.
        Func<Layer, long, Tuple<ImageSource, string>> func = await Editor.QueryTemplateIconFeatures(this.CurrentPointSelection, 16, 16);
        foreach (SelectedItemViewModel selectedItemViewModel in tempList)
        {
          if (selectedItemViewModel.OID != -1L)
          {
            Tuple<ImageSource, string> tuple = func != null ? func(selectedItemViewModel.Layer, selectedItemViewModel.OID) : (Tuple<ImageSource, string>) null;
            if (tuple != null)
            {
              selectedItemViewModel.ImageSource = tuple.Item1;
              selectedItemViewModel.DisplayName = string.IsNullOrEmpty(tuple.Item2) ? selectedItemViewModel.OID.ToString() : tuple.Item2;
            }
          }
        }
        return (ObservableCollection<SelectedItemViewModel>) tempList;
      }));
    }

    public ObservableCollection<SelectedItemViewModel> SelectedItemsList
    {
      get => this._selectedItemsList;
      private set
      {
        this.SetProperty<ObservableCollection<SelectedItemViewModel>>(ref this._selectedItemsList, value, nameof (SelectedItemsList));
      }
    }

    public void FlashFeature(object dataContext)
    {
      SelectedItemViewModel selectedItemViewModel = dataContext as SelectedItemViewModel;
      MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
      // A header row, a missing view or disabled flash effects each make this a no-op.
      if (selectedItemViewModel?.Layer == null || selectedItemViewModel.IsLayer || mapView == null || FrameworkApplication.ApplicationProperties.FlashEffectsDisabled)
        return;
      mapView.FlashFeature(((IInternalMapMember) selectedItemViewModel.Layer).ID, selectedItemViewModel.OID, new bool?(), true);
    }

    public FrameworkElement Control
    {
      get => this._control;
      set
      {
        this.SetProperty<FrameworkElement>(ref this._control, value, nameof (Control));
      }
    }

    public ICommand SelectNextFeatureCommand
    {
      get
      {
        // Created on first use and cached. It can always execute and runs SelectNextItem.
        return this._selectNextFeatureCommand ?? (this._selectNextFeatureCommand = (ICommand) new RelayCommand((Func<Task>) (() => this.SelectNextItem()), (Func<bool>) (() => true), true, true));
      }
    }

    public SelectedItemViewModel PreviewPreviousItem()
    {
      // Steps backwards with wraparound, skipping one header row. For [header A, a1, a2, header B,
      // b1], from 1 the step reaches 0, which wraps to 4 (b1). From 4 it hits header B at 3 and
      // moves on to 2 (a2), and -1 also wraps to 4.
      if (this.SelectedItemsList.Count == 0)
        return (SelectedItemViewModel) null;
      int currentItemIndex = this.CurrentItemIndex;
      this.CurrentItemIndex = currentItemIndex - 1;
      if (currentItemIndex - 1 <= 0)
        this.CurrentItemIndex = this.SelectedItemsList.Count - 1;
      SelectedItemViewModel selectedItemViewModel = this.SelectedItemsList[this.CurrentItemIndex];
      if (selectedItemViewModel.IsLayer)
        selectedItemViewModel = this.SelectedItemsList[--this.CurrentItemIndex];
      this.FlashFeature((object) selectedItemViewModel);
      this.NotifyPropertyChanged("CurrentItemIndex");
      return selectedItemViewModel;
    }

    public SelectedItemViewModel PreviewNextItem()
    {
      // Steps forwards with wraparound, skipping one header row. With the same list, -1 becomes 0
      // and then 1 (a1). From 2 the step hits header B at 3 and lands on 4 (b1). From 4 it passes
      // the end, wraps to the header at 0 and lands on 1.
      if (this.SelectedItemsList.Count == 0)
        return (SelectedItemViewModel) null;
      if (this.CurrentItemIndex == -1)
        this.CurrentItemIndex = 0;
      int currentItemIndex = this.CurrentItemIndex + 1;
      this.CurrentItemIndex = currentItemIndex;
      if (currentItemIndex >= this.SelectedItemsList.Count)
        this.CurrentItemIndex = 0;
      SelectedItemViewModel nextItem = this.SelectedItemsList[this.CurrentItemIndex];
      if (nextItem.IsLayer)
      {
        currentItemIndex = this.CurrentItemIndex + 1;
        this.CurrentItemIndex = currentItemIndex;
        nextItem = this.SelectedItemsList[currentItemIndex];
      }
      this.FlashFeature((object) nextItem);
      this.NotifyPropertyChanged("CurrentItemIndex");
      return nextItem;
    }

    private async Task UpdateSelection(Layer layer, long oid)
    {
      // The parent receives the combination method, both stored selections and the picked feature.
      // The selection it returns replaces CurrentMapSelection for the next pick.
      this.CurrentMapSelection = await this.Parent.UpdateSelection(this.CombinationMethod, this.CurrentMapSelection, this.CurrentPointSelection, layer, oid);
    }

    public Task SelectNextItem()
    {
      SelectedItemViewModel selectedItemViewModel = this.PreviewNextItem();
      if (selectedItemViewModel == null)
        return Task.CompletedTask;
      // Keyboard cycling keeps the chip open and flags the pick as made from the chip. A row pick
      // in PerformSelection sets both flags the other way.
      this.CanRemoveChip = false;
      this.SelectFromChip = true;
      return this.UpdateSelection(selectedItemViewModel.Layer, selectedItemViewModel.OID);
    }

    private bool _canRemoveChip = true;

    public bool CanRemoveChip
    {
      get => this._canRemoveChip;
      set => this.SetProperty<bool>(ref this._canRemoveChip, value, nameof (CanRemoveChip));
    }

    public bool SelectFromChip
    {
      get => this._selectFromChip;
      set => this.SetProperty<bool>(ref this._selectFromChip, value, nameof (SelectFromChip));
    }

    public bool Contains(SelectionSetInternal selection)
    {
      // Returns true only when every object ID of every map member in the selection has a matching
      // feature row here. An empty selection returns true.
      foreach ((MapMember mapMember, IEnumerable<long> source) in selection.GetSelection())
      {
        foreach (long oid in source)
        {
          if (!Enumerable.Any<SelectedItemViewModel>((IEnumerable<SelectedItemViewModel>) this.SelectedItemsList, (Func<SelectedItemViewModel, bool>) (item => item.Layer == mapMember && (long) item.OID == oid)))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// One chip row: a layer header when isLayer is set (built with OID -1), otherwise one feature
    /// of Layer with the given OID.
    /// </summary>
    public sealed class SelectedItemViewModel : ViewModelBase
    {
      private readonly SelectionChipViewModel _parent;
      private readonly long _oid;
      private readonly Layer _layer;
      private readonly bool _isLayer;
      private bool _isSelected;
      private bool _mouseOver;
      private string _displayName;
      private ImageSource _imageSource;

      public SelectedItemViewModel(SelectionChipViewModel parent, Layer layer, long oid, bool isLayer)
      {
        this._oid = oid;
        this._layer = layer;
        this._isLayer = isLayer;
        this.IsSelected = false;
        this._parent = parent;
      }

      public long OID => this._oid;

      public Layer Layer => this._layer;

      public bool IsLayer => this._isLayer;

      public bool IsSelected
      {
        get => this._isSelected;
        set => this.SetProperty<bool>(ref this._isSelected, value, nameof (IsSelected));
      }

      public bool MouseOver
      {
        get => this._mouseOver;
        set
        {
          // Flashes only when MouseOver actually changes to true on a feature row, so repeated
          // sets and header rows do nothing.
          if (!this.SetProperty<bool>(ref this._mouseOver, value, nameof (MouseOver)) || !value || this._isLayer)
            return;
          this._parent.FlashFeature((object) this);
        }
      }

      public string DisplayName
      {
        get => this._displayName;
        set => this.SetProperty<string>(ref this._displayName, value, nameof (DisplayName));
      }

      public ImageSource ImageSource
      {
        get => this._imageSource;
        set => this.SetProperty<ImageSource>(ref this._imageSource, value, nameof (ImageSource));
      }

      /// <summary>
      /// Headers show the layer name. Feature rows show DisplayName, which stays null when the
      /// template query returned nothing for the row.
      /// </summary>
      public string DisplayItem => !this._isLayer ? this.DisplayName : this._layer.Name;

      internal void PerformSelection(bool fromKeyboard)
      {
        // A row is picked only from the keyboard or while the mouse is over it, and header rows
        // are never picked. The selection update runs without being awaited, and the feature
        // flashes straight away.
        if (!this.MouseOver && !fromKeyboard || this._oid == -1L)
          return;
        this._parent.CanRemoveChip = true;
        this._parent.SelectFromChip = false;
        this._parent.UpdateSelection(this._layer, this._oid);
        this._parent.FlashFeature((object) this);
      }
    }
  }
}
