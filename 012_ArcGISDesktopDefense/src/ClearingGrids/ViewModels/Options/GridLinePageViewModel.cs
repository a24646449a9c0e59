/*
 * Options page for the grid line symbol: it holds the chosen style item, its color, its size and a
 * preview image, and writes them back to the shared clearing-grid options on commit. Loading runs
 * on the queued task, fills the fields directly and raises notifications at the end. It falls back
 * to the style's own symbol size and color when no color is stored. Picking a symbol opens a
 * dialog, resolves the style item and copies its size and color through the setters, while
 * isProgrammaticallySet holds back preview generation so one preview is built afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Common.ViewModel;
using ArcGIS.Desktop.Defense.Common.Views;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;

internal class GridLinePageViewModel : Page
{
    /// <summary>
    /// While true, UpdateSymbolPreviewImageAsync generates nothing, so setter-triggered preview
    /// builds are held back during bulk assignments.
    /// </summary>
    internal bool isProgrammaticallySet = false;
    [SuppressMessage("Critical Code Smell", "S2933:Fields that are only assigned in the constructor should be \"readonly\"", Justification = "Contradicting warning")]
    private StyleItem _gridSymbolStyleItem;
    [SuppressMessage("Critical Code Smell", "S2933:Fields that are only assigned in the constructor should be \"readonly\"", Justification = "Contradicting warning")]
    private CIMColor _gridSymbolColor;
    [SuppressMessage("Critical Code Smell", "S2933:Fields that are only assigned in the constructor should be \"readonly\"", Justification = "Contradicting warning")]
    private double _gridSymbolSize;
    [SuppressMessage("Critical Code Smell", "S2933:Fields that are only assigned in the constructor should be \"readonly\"", Justification = "Contradicting warning")]
    private ImageSource _previewImage;
    public GridLinePageViewModel()
    {
        OpenSymbolPicker = new RelayCommand(() => OpenSymbolPickerAsync(), () => true);

        ReinitializeAsync();
    }

    public RelayCommand OpenSymbolPicker { get; set; }

    public StyleItem GridSymbolStyleItem
    {
        get
        {
            return _gridSymbolStyleItem;
        }
        set
        {
            // Changing the style alone does not mark the page modified; the callers set IsModified
            // themselves.
            SetProperty(ref _gridSymbolStyleItem, value, () => GridSymbolStyleItem);
        }
    }

    public CIMColor GridSymbolColor
    {
        get
        {
            return _gridSymbolColor;
        }
        set
        {
            // Null colors are ignored, leaving the current color, preview and modified state
            // untouched.
            if (value == null)
            {
                return;
            }

            SetProperty(ref _gridSymbolColor, value, () => GridSymbolColor);
            // Each accepted color rebuilds the preview unless isProgrammaticallySet is raised.
            UpdateSymbolPreviewImageAsync();
            IsModified = true;
        }
    }

    public double GridSymbolSize
    {
        get
        {
            return _gridSymbolSize;
        }
        set
        {
            // Sizes of 0.1 or below are dropped silently, so 0.1 is rejected and 0.11 is accepted.
            if (value <= 0.1)
            {
                return;
            }

            SetProperty(ref _gridSymbolSize, value, () => GridSymbolSize);
            IsModified = true;
        }
    }

    public ImageSource SymbolPreviewImage
    {
        get
        {
            return _previewImage;
        }
        set
        {
            SetProperty(ref _previewImage, value, () => SymbolPreviewImage);
        }
    }

    protected override Task CommitAsync()
    {
        ClearingGridsOptionsModel OldOptions = DefenseModule.ClearingGridsOptions.Clone();

        // Color is stored as an ARGB hex string, and a missing style stores null for both path and
        // key.
        DefenseModule.ClearingGridsOptions.GridSymbolColor = FontControlHelper.CIMColorToARGBHex(GridSymbolColor);
        DefenseModule.ClearingGridsOptions.GridSymbolStylePath = GridSymbolStyleItem?.StylePath;
        DefenseModule.ClearingGridsOptions.GridSymbolStyleKey = GridSymbolStyleItem?.Key;
        DefenseModule.ClearingGridsOptions.GridSymbolSize = GridSymbolSize;
        MapToolMediator.Notify("OnClearingGridsOptionsChanged", OldOptions);

        //Set dirty flag
        Project.Current?.SetDirty(true);

        return Task.FromResult(0);
    }
    protected override Task ReinitializeAsync()
    {
        // The load is started on the queued task and not awaited, so base.ReinitializeAsync
        // returns before the fields are filled. The notifications at the end tell the bindings
        // once the fields are set.
        _ = QueuedTask.Run(async () =>
        {
            StyleItem style = await QueuedTask.Run(() =>
            {
                return SymbolHelper.GetStyleItem(DefenseModule.ClearingGridsOptions.GridSymbolStylePath, DefenseModule.ClearingGridsOptions.GridSymbolStyleKey);
            });
            // The style must be assigned before the preview update below, because that update
            // checks and reads GridSymbolStyleItem.
            _gridSymbolStyleItem = style;
            _gridSymbolSize = DefenseModule.ClearingGridsOptions.GridSymbolSize;

            // A non-null color is written to the field and triggers a preview update without
            // marking the page modified.
            CIMColor storedColor = FontControlHelper.HexToCIMColor(DefenseModule.ClearingGridsOptions.GridSymbolColor);
            if (storedColor != null)
            {
                _gridSymbolColor = storedColor;
                UpdateSymbolPreviewImageAsync();
            }

            // With no stored color, the symbol's own size and color replace the loaded values and
            // its stock preview is used. All of these are written to fields, so the page stays
            // unmodified.
            if (string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.GridSymbolColor))
            {
                if (_gridSymbolStyleItem?.GetObject() is CIMSymbol symbol && symbol != null)
                {
                    isProgrammaticallySet = true;
                    _gridSymbolSize = symbol.GetSize();
                    _gridSymbolColor = symbol.GetColor();
                    _previewImage = _gridSymbolStyleItem?.PreviewImage;
                    isProgrammaticallySet = false;
                }
            }

            NotifyPropertyChanged("GridSymbolStyleItem");
            NotifyPropertyChanged("GridSymbolSize");
            NotifyPropertyChanged("GridSymbolColor");
            NotifyPropertyChanged("SymbolPreviewImage");
        });
        return base.ReinitializeAsync();
    }

    private async void OpenSymbolPickerAsync()
    {
        try
        {
            SymbolPickerControlViewModel viewModel = new()
            {
                SearchFilterType = StyleItemType.LineSymbol,
                Title = Resources.SelectSymbolLabel
            };
            SymbolPickerControl symbolPickerControl = new()
            {
                DataContext = viewModel
            };
            // Nothing changes when the dialog is cancelled.
            if (symbolPickerControl.ShowDialog() == true)
            {
                await QueuedTask.Run(async () =>
                {
                    StyleItem style = await SymbolHelper.GetStyleItem(viewModel.SelectedPickerStyleItem.StylePath, viewModel.SelectedPickerStyleItem.Key);
                    GridSymbolStyleItem = style;
                });

                if (GridSymbolStyleItem != null)
                {
                    if (await QueuedTask.Run(() => GridSymbolStyleItem.GetObject()) is CIMSymbol symbol && symbol != null)
                    {
                        // Raising the flag keeps the color setter from building a preview
                        // mid-copy. The call after the flag is cleared builds it once, with the
                        // final color and style.
                        isProgrammaticallySet = true;
                        GridSymbolSize = symbol.GetSize();
                        GridSymbolColor = symbol.GetColor();
                        SymbolPreviewImage = GridSymbolStyleItem?.PreviewImage;
                        isProgrammaticallySet = false;
                    }
                }

                // The page is marked modified even when the style could not be resolved or is not
                // a symbol.
                IsModified = true;
                UpdateSymbolPreviewImageAsync();
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged; the page keeps whatever values were already set.
            EventLog.Write(EventLog.EventType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Draws the current style in the current color at the style's patch height and width; if that
    /// throws, the style's stock preview is used instead. The SymbolPreviewImage notification is
    /// raised in every case, including when generation is skipped.
    /// </summary>
    private async void UpdateSymbolPreviewImageAsync()
    {
        try
        {
            if (GridSymbolStyleItem != null && !isProgrammaticallySet)
            {
                await QueuedTask.Run(() =>
                {
                    SymbolPreviewImage = StyleItem.GenerateSymbolPreview(GridSymbolStyleItem, GridSymbolColor, GridSymbolStyleItem.PatchHeight, GridSymbolStyleItem.PatchWidth);
                });
            }
        }
        catch
        {
            SymbolPreviewImage = GridSymbolStyleItem?.PreviewImage;
        }

        NotifyPropertyChanged("SymbolPreviewImage");
    }
}
