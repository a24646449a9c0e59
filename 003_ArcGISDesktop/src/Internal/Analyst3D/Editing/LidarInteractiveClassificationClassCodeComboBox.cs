/*
 * Combo box for choosing the class code that interactive LAS editing assigns, written to
 * Analyst3DModule.NewClassCode on each selection. Items are built from the schema of the single
 * selected LAS dataset layer. They are rebuilt when the layer selection, the active map view or
 * that provider's schema changes. Index 0 is a no-change entry meaning -1, and indices 1 to 256
 * hold codes 0 to 255.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Analyst3D.Editing
{
  internal class LidarInteractiveClassificationClassCodeComboBox : ComboBox
  {
    /// <summary>
    /// Provider whose schema the items show; while null, schema update events are ignored.
    /// </summary>
    private LasSchemaProvider _currentProvider;

    public LidarInteractiveClassificationClassCodeComboBox()
    {
      // Force a default value to be selected when the ComboBox is loaded
      this.SelectedIndex = 0;
      // Not awaited, so items may appear after construction; the subscriptions below keep them
      // current afterwards.
      LoadSchemaForSelectedLayer();
      LasSchemaUpdatedEvent.Subscribe(OnLasSchemaUpdated);
      TOCSelectionChangedEvent.Subscribe(OnTocSelectionChanged);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
    }

    private async Task LoadSchemaForSelectedLayer()
    {
      // Goes on only when exactly one layer is selected and it is a LAS dataset layer; no layer,
      // several layers or another type leave the items unchanged.
      if (MapView.Active?.GetSelectedLayers() is not [LasDatasetLayer selectedLasLayer])
        return;

      var newProvider = await LasSchemaService.Manager.GetSchemaProviderForLasLayerAsync(selectedLasLayer);
      // A null provider or the one already loaded causes no rebuild.
      if (newProvider == null || newProvider == _currentProvider)
        return;
      
      _currentProvider = newProvider;
      
      await LoadLasSchemaAndApplyToItems();
    }

    private async Task LoadLasSchemaAndApplyToItems()
    {
      if (_currentProvider == null)
        return;

      // Items sit at fixed positions, so restoring the index keeps the same class code selected
      // after its label changes.
      var currentSelection = this.SelectedIndex;
      CreateComboBoxItems(await _currentProvider.LoadSchemaAsync(false));
      this.SelectedIndex = currentSelection;
    }

    private void CreateComboBoxItems(LasSchema lasSchema)
    {
      // Without a schema the label set is empty, yet every code still gets an item.
      var labelSet = lasSchema?.GetLabelSetAsDictionary() ?? new Dictionary<int, ClassLabel>();
      // 257 items: the no-change entry plus codes 0 through 255.
      var comboBoxItems = new List<ComboBoxItem>(257);

      // Insert special val -1 at index 0
      IPlugInWrapper noChangeClassFlagButtonWrapper = FrameworkApplication.GetPlugInWrapper("esri_analyst3D_LasClassFlagModelKeyNoChangeButton", true);
      comboBoxItems.Add(new ComboBoxItem(noChangeClassFlagButtonWrapper.Caption));

      // A ushort counter lets the loop pass 255 and stop; a byte would wrap to 0 and never end.
      for (ushort classId = 0; classId <= 255; classId++)
      {
        var classLabel = SurfaceLayerUtils.GetLasClassLabel(labelSet, classId);
        var item = new LidarInteractiveClassificationClassCodeComboBox.ClassComboBoxItem(classId, $"{classId} {classLabel}");

        comboBoxItems.Add(item);
      }

      CopyFrom(comboBoxItems);
    }

    private static DrawingImage CreateColorIcon(System.Drawing.Color color)
    {
      var colorBrush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));

      var rectangleGeometry = new RectangleGeometry(new Rect(0, 0, 16, 16));
      var drawing = new GeometryDrawing(colorBrush, new Pen(Brushes.Black, 1), rectangleGeometry);

      var drawingImage = new DrawingImage(drawing);
      drawingImage.Freeze();

      return drawingImage;
    }

    protected override void OnSelectionChange(ComboBoxItem item)
    {
      var classComboBoxItem = item as LidarInteractiveClassificationClassCodeComboBox.ClassComboBoxItem;
      // Index 0 or null yields -1; for example, index 4 holds class 3 and yields 3.
      Analyst3DModule.NewClassCode = classComboBoxItem == null ? -1 : classComboBoxItem.ClassId;
    }

    private void OnTocSelectionChanged(MapViewEventArgs args)
    {
      if (args.MapView?.GetSelectedLayers() is [LasDatasetLayer _])
        Util.NonAwaitCall(LoadSchemaForSelectedLayer());
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      if (args.IncomingView?.GetSelectedLayers() is [LasDatasetLayer _])
        Util.NonAwaitCall(LoadSchemaForSelectedLayer());
    }

    private void OnLasSchemaUpdated(LasSchemaUpdatedEventArgs args)
    {
      // Reference comparison, so only updates to the provider shown here trigger a reload.
      if (ReferenceEquals(_currentProvider, args.UpdatedProvider))
        Util.NonAwaitCall(LoadLasSchemaAndApplyToItems());
    }

    /// <summary>
    /// Item that carries its numeric class code along with the display text.
    /// </summary>
    internal class ClassComboBoxItem : ComboBoxItem
    {
      public ClassComboBoxItem(ushort classId, string text)
          : base(text)
      {
        ClassId = classId;
      }
      public ushort ClassId { get; }
    }
  }
}
