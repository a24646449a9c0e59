/*
 * Shows the rule's candidate map layers and tables as a checkable list. When any of the three
 * Enable flags is set and exactly one member is checked, it disables other members against that
 * one: layers with an incompatible geometry type, the opposite kind of member (tables versus
 * feature layers), or layers whose datum name differs, each with a tooltip. Checkbox changes,
 * assignment of MapLayers and additions to it all lead to UpdateCollectionState, which reads the
 * single checked member and calls the disabling helpers in turn. When nothing is checked, every
 * member is enabled again. A row's query or info control publishes a page-change event carrying
 * that member, and a Ctrl+click copies one checkbox value to every enabled layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using CheckBox = System.Windows.Controls.CheckBox;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// Interaction logic for MapLayersView.xaml
  /// </summary>
  internal partial class MapLayersView : UserControl
  {
    /// <summary>
    /// Changing this property runs OnMapLayersChanged, which moves the CollectionChanged
    /// subscription from the old collection to the new one and then works out again which members
    /// are enabled.
    /// </summary>
    public static readonly DependencyProperty MapLayersProperty =
      DependencyProperty.Register("MapLayers", typeof(ObservableCollection<ReviewerMapMemberExtension>),
      typeof(MapLayersView), new PropertyMetadata(new ObservableCollection<ReviewerMapMemberExtension>(), OnMapLayersChanged));
    public ObservableCollection<ReviewerMapMemberExtension> MapLayers
    {
      get { return (ObservableCollection<ReviewerMapMemberExtension>)GetValue(MapLayersProperty); }
      set { SetValue(MapLayersProperty, value); }
    }

    /// <summary>
    /// Each Enable flag switches on one restriction rule; while all three are false, checkbox
    /// changes leave IsEnabled untouched and additions to MapLayers are not watched.
    /// </summary>
    public static readonly DependencyProperty EnableSimilarGeometriesProperty =
      DependencyProperty.Register("EnableSimilarGeometries", typeof(bool),
      typeof(MapLayersView), new PropertyMetadata(false));
    public bool EnableSimilarGeometries
    {
      get { return (bool)GetValue(EnableSimilarGeometriesProperty); }
      set { SetValue(EnableSimilarGeometriesProperty, value); }
    }

    public static readonly DependencyProperty EnableTablesOrLayersProperty =
      DependencyProperty.Register("EnableTablesOrLayers", typeof(bool),
      typeof(MapLayersView), new PropertyMetadata(false));
    public bool EnableTablesOrLayers
    {
      get { return (bool)GetValue(EnableTablesOrLayersProperty); }
      set { SetValue(EnableTablesOrLayersProperty, value); }
    }

    public static readonly DependencyProperty EnableLayersInSameDatumProperty =
      DependencyProperty.Register("EnableLayersInSameDatum", typeof(bool),
      typeof(MapLayersView), new PropertyMetadata(false));
    public bool EnableLayersInSameDatum
    {
      get { return (bool)GetValue(EnableLayersInSameDatumProperty); }
      set { SetValue(EnableLayersInSameDatumProperty, value); }
    }

    public MapLayersView()
    {
      InitializeComponent();
      // When users select different layers to edit, the datasource attribute in this view should change accordingly,
      // so we setup two-way data binding here.
      mapLayersFlatListBox.DataContext = this;
    }

    // Create event handler for setting current query control 
    private void openQueryControl_Click(object sender, RoutedEventArgs e)
    {
      ReviewerMapMemberExtension selectedReviewerMapMember = null;
      FrameworkElement element = sender as FrameworkElement;
      selectedReviewerMapMember = element?.DataContext as ReviewerMapMemberExtension;
      // An unchecked row doesn't open the query view, so the click is ignored.
      if (selectedReviewerMapMember == null || !selectedReviewerMapMember.IsChecked)
        return;
      // Open Query view
      var eventArgs = 
        new RulesPanePageIndexChangedEventArgs(1,
                                               selectedReviewerMapMember);
      // Page index 1 is published together with the member; the info button publishes the same
      // index.
      RulesPanePageIndexChangedEvent.Publish(eventArgs);
    }

    private void CheckBox_Changed(object sender, RoutedEventArgs e)
    {
      if (EnableSimilarGeometries || EnableTablesOrLayers || EnableLayersInSameDatum)
      {
        // Only the 0 and 1 cases act: one checked member restricts the others against it, none
        // re-enables every member, and two or more leave the current enabled states as they are.
        int activeLayerCount = MapLayers.Where(x => x.IsChecked).Count();
        if (activeLayerCount == 1)
          UpdateCollectionState();
        else if (activeLayerCount == 0)
        {
          foreach (ReviewerMapMemberExtension mapMember in MapLayers)
            mapMember.IsEnabled = true;
        }
      }

      // Holding Ctrl turns the change into a bulk action: the clicked checkbox's new value is
      // copied to every enabled member of the view model's MapLayers, so disabled members keep
      // their state.
      if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
      {
        var checkbox = sender as CheckBox;
        bool? userOverrideValue = checkbox.IsChecked;
        IReviewerValidationRuleVM dataContext = this.DataContext as IReviewerValidationRuleVM;
        if (dataContext == null)
          return;

        var safeMapLayers = dataContext.MapLayers;
        IEnumerable<ReviewerMapMemberExtension> validMapLayers = safeMapLayers.Where(x => x.IsEnabled);
        foreach (ReviewerMapMemberExtension mapLayer in validMapLayers)
        {
          mapLayer.IsChecked = userOverrideValue.Value;
        }
        
      }
    }

    /// <summary>
    /// Runs as async void, so callers don't wait for it. The geometry, table/layer and datum rules
    /// run in that order, and each one only disables members, never re-enables them. If nothing is
    /// checked, for example after an addition with no checked member, all members are enabled
    /// again.
    /// </summary>
    private async void UpdateCollectionState()
    {
      ReviewerMapMemberExtension mapMember = MapLayers.FirstOrDefault(x => x.IsChecked);
      if (mapMember != null)
      {
        if (EnableSimilarGeometries)
        {
          List<GeometryType> layersToDisable;
          // Example: if the checked member is a polygon layer, the list holds Point, Multipoint
          // and Polyline, so every enabled point, multipoint or line layer is disabled while
          // polygon layers stay available.
          var list = await GetGeometryTypes(mapMember.ReviewerMapMember);
          layersToDisable = list;
          if (layersToDisable != null)
            DisableUncommonGeometryLayers(layersToDisable);
        }

        if (EnableTablesOrLayers)
        {
          DisableTableOrLayers(mapMember);
        }

        if (EnableLayersInSameDatum)
        {
          // The checked member's datum name is read first, and every member, the checked one
          // included, is then compared against it.
          var layer = mapMember.ReviewerMapMember as Layer;
          string datumName = await ReviewerRulesUtilities.GetDatumName(layer);
          DisableLayersInDifferentDatum(datumName);
        }
      }
      else
      {
        foreach (ReviewerMapMemberExtension mapLayer in MapLayers)
        {
          mapLayer.IsEnabled = true;
        }
      }
    }

    private void DisableTableOrLayers(ReviewerMapMemberExtension mapMember)
    {
      // A checked standalone table disables every feature layer and gives it the layer tooltip;
      // any other checked member disables every standalone table and gives it the table tooltip.
      bool isStandaloneTable = mapMember.ReviewerMapMember is StandaloneTable;

      List<ReviewerMapMemberExtension> disableMapMembers = null;
      if (isStandaloneTable)
        disableMapMembers = MapLayers.Where(x => x.ReviewerMapMember is BasicFeatureLayer).ToList();
      else
        disableMapMembers = MapLayers.Where(x => x.ReviewerMapMember is StandaloneTable).ToList();

      if (disableMapMembers != null)
      {
        foreach (ReviewerMapMemberExtension disabledMember in disableMapMembers)
        {
          disabledMember.IsEnabled = false;
          if (isStandaloneTable)
            disabledMember.DisableTooltip = ReviewerRulesRes.LayerDisableText;
          else
            disabledMember.DisableTooltip = ReviewerRulesRes.TableDisableText;
        }
      }
    }

    private async void DisableUncommonGeometryLayers(List<GeometryType> geometryToDisable)
    {
      try
      {
        // The members are copied into a list before QueuedTask.Run, so the loop inside that task
        // walks a fixed snapshot instead of the bound collection.
        List<ReviewerMapMemberExtension> mapLayers = MapLayers.ToList();
        await (QueuedTask.Run(() =>
        {
          foreach (ReviewerMapMemberExtension mapLayer in mapLayers)
          {
            GeometryType geoType = ReviewerUtils.GetShapeTypeFromObject(mapLayer.ReviewerMapMember);
            // Match the geometry type with all existed layers and disable uncommon layers
            if (geometryToDisable.Contains(geoType) && mapLayer.IsEnabled)
            {
              // Only members that are still enabled are touched, so a member disabled earlier
              // keeps the tooltip it already has.
              mapLayer.IsEnabled = false;
              mapLayer.DisableTooltip = ReviewerRulesRes.DisableTooltipUncommonGeometry;
            }
          }
        }));
      }
      catch (Exception ex)
      {
        // Any failure while reading shape types or updating members is shown in a modal dialog
        // with the exception message; an async void method has no caller that could receive it.
        new ErrorMessageDialog(LocalResources.DataReviewerRes.DataReviewer, ex.Message,
          MessageType.OK).ShowDialog();
      }
    }

    private async void DisableLayersInDifferentDatum(string datumName)
    {
      try
      {
        string layerDatumName = string.Empty;
        List<ReviewerMapMemberExtension> mapLayers = MapLayers.ToList();
        
        // Datum names are awaited one member at a time. Unlike the geometry rule, this loop
        // doesn't check IsEnabled first, so any member with a different name is disabled and gets
        // this tooltip even if it was already disabled.
        foreach (ReviewerMapMemberExtension mapLayer in mapLayers)
        {
          var layer = mapLayer.ReviewerMapMember as Layer;
          string datumNameLayer = await ReviewerRulesUtilities.GetDatumName(layer);
          layerDatumName = datumNameLayer;

          if (layerDatumName != datumName)
          {
            mapLayer.IsEnabled = false;
            mapLayer.DisableTooltip = ReviewerRulesRes.DisableTooltipUncommonGeometry;
          }
        }
      }
      catch (Exception ex)
      {
        new ErrorMessageDialog(LocalResources.DataReviewerRes.DataReviewer, ex.Message,
          MessageType.OK).ShowDialog();
      }
    }

    private async Task<List<GeometryType>> GetGeometryTypes(MapMember layer)
    {
      // The list is filled inside QueuedTask.Run and returned only after that task finishes; any
      // shape type not handled below leaves it empty, so no member is disabled.
      List<GeometryType> geometryToDisable = new List<GeometryType>();
      await (QueuedTask.Run(() =>
      {
        GeometryType layerGeoType = ReviewerUtils.GetShapeTypeFromObject(layer);
        if (layerGeoType == GeometryType.Polygon)
        {
          // Disable line and point layers
          geometryToDisable.Add(GeometryType.Point);
          geometryToDisable.Add(GeometryType.Multipoint);
          geometryToDisable.Add(GeometryType.Polyline);
        }
        else if (layerGeoType == GeometryType.Point || layerGeoType == GeometryType.Multipoint)
        {
          // Disable line and polygon layers
          geometryToDisable.Add(GeometryType.Polyline);
          geometryToDisable.Add(GeometryType.Polygon);
        }
        else if (layerGeoType == GeometryType.Polyline)
        {
          // Disable polygon and point layers
          geometryToDisable.Add(GeometryType.Polygon);
          geometryToDisable.Add(GeometryType.Point);
          geometryToDisable.Add(GeometryType.Multipoint);
        }

      }));
      return geometryToDisable;
    }

    private static void OnMapLayersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MapLayersView view = d as MapLayersView;
      // Both the unsubscribe and the subscribe depend on the Enable flags at the moment MapLayers
      // is assigned, so those flags need to be set before the collection is bound if additions are
      // to be tracked.
      if (e.OldValue != null)
      {
        var sourceObs = (INotifyCollectionChanged)e.OldValue;
        if (view.EnableSimilarGeometries || view.EnableTablesOrLayers || view.EnableLayersInSameDatum)
          sourceObs.CollectionChanged -= view.UpdateNewLayers;
      }

      if (e.NewValue != null)
      {
        var sourceObs = (ObservableCollection<ReviewerMapMemberExtension>)e.NewValue;
        if (view.EnableSimilarGeometries || view.EnableTablesOrLayers || view.EnableLayersInSameDatum)
          sourceObs.CollectionChanged += view.UpdateNewLayers;
      }

      // The state is worked out right away for the new collection, so a member already checked in
      // it restricts the others without waiting for a click.
      if (view.EnableSimilarGeometries || view.EnableTablesOrLayers || view.EnableLayersInSameDatum)
        view.UpdateCollectionState();
    }

    private void UpdateNewLayers(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only additions run the rules again, so newly added members are disabled if they clash with
      // the checked one; removals and resets leave the enabled states as they are.
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        UpdateCollectionState();
      }
    }

    private void InfoIconButton_Click(object sender, RoutedEventArgs e)
    {
      ReviewerMapMemberExtension selectedReviewerMapMember = null;
      FrameworkElement element = sender as FrameworkElement;
      selectedReviewerMapMember = element?.DataContext as ReviewerMapMemberExtension;

      // Unlike the query button, this ignores IsChecked and opens page 1 only for members that
      // have additional properties.
      if(selectedReviewerMapMember != null && selectedReviewerMapMember.HasAdditionalProperties)
      { 
        // Open Info view
        var eventArgs =
          new RulesPanePageIndexChangedEventArgs(1,
                                                 selectedReviewerMapMember);
        RulesPanePageIndexChangedEvent.Publish(eventArgs);
      }
    }
  }
}
