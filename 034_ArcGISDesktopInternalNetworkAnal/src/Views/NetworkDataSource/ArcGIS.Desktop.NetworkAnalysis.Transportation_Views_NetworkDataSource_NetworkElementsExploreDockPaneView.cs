namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource
{
  internal sealed class NetworkElementsExploreDockPaneView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
  {
    internal System.Windows.Controls.Grid universeGrid;
    internal System.Windows.FrameworkElement proxyBindingElement;
    internal ArcGIS.Desktop.Internal.Framework.Controls.MessageLabel generalMessageLabel;
    internal System.Windows.Controls.TreeView primaryNetworkElementsTree;
    internal System.Windows.Controls.GridSplitter primaryDetailsSplitter;
    internal System.Windows.Controls.Grid networkQueryDetailsGrid;
    internal System.Windows.Controls.TextBlock activeNetworkElementIndicatorTextBlock;
    internal System.Windows.Controls.TabControl elementDetailsPrimaryTabControl;
    internal System.Windows.Controls.TabItem travelAttributesTabItem;
    internal System.Windows.Controls.TabControl elementDetailsTravelAttributesSubTabControl;
    internal System.Windows.Controls.TabItem travelAttributesValuesSubTabItem;
    internal System.Windows.Controls.Grid travelAttributesValuesSubTabItemGrid;
    internal ArcGIS.Desktop.Internal.Framework.Controls.MessageLabel travelAttributesMessageLabel;
    internal QuaneniaSoftware.Windows.Controls.DataGrid.ThemedDataGrid travelAttributesDataGrid;
    internal System.Windows.Controls.TabItem travelAttributesSettingsSubTabItem;
    internal System.Windows.Controls.ScrollViewer networkQueryDetails_TravelAttributesSettingsScrollViewer;
    internal System.Windows.Controls.RadioButton networkDatasetActiveTravelModeSourceTypeRadioButton;
    internal System.Windows.Controls.RadioButton layerActiveTravelModeSourceTypeRadioButton;
    internal System.Windows.Controls.RadioButton customActiveTravelModeSourceTypeRadioButton;
    internal System.Windows.Controls.RadioButton noneActiveTravelModeSourceTypeRadioButton;
    internal System.Windows.Controls.Button networkQuery_tm_sourceLayersRefresh_Button;
    internal System.Windows.Controls.Label networkQuery_tm_sourceLayers_Label;
    internal ArcGIS.Desktop.Internal.Framework.Controls.ComboBox networkQuery_tm_sourceLayers_ComboBox;
    internal System.Windows.Controls.Label networkQuery_tm_name_Label;
    internal ArcGIS.Desktop.Internal.Framework.Controls.ComboBox networkQuery_tm_name_networkSourced_ComboBox;
    internal System.Windows.Controls.TextBox networkQuery_tm_name_layerSourced_TextBox;
    internal System.Windows.Controls.TextBox networkQuery_tm_name_customSourced_TextBox;
    internal System.Windows.Controls.CheckBox networkQuery_temporal_UseSourceLayerSettings_CheckBox;
    internal System.Windows.Controls.Label networkQuery_temporal_TimeUsage_Label;
    internal ArcGIS.Desktop.Internal.Framework.Controls.ComboBox networkQuery_temporal_TimeUsage_ComboBox;
    internal System.Windows.Controls.Label networkQuery_temporal_TimeOfDay_Label;
    internal QuaneniaSoftware.Windows.Controls.Editors.TimeEditBox networkQuery_temporal_TimeOfDay_EditBox;
    internal System.Windows.Controls.Label networkQuery_temporal_CalendarDate_Label;
    internal QuaneniaSoftware.Windows.Controls.Editors.DateEditBox networkQuery_temporal_CalendarDate_EditBox;
    internal System.Windows.Controls.Label networkQuery_temporal_DayOfWeek_Label;
    internal ArcGIS.Desktop.Internal.Framework.Controls.ComboBox networkQuery_temporal_DayOfWeek_ComboBox;
    internal System.Windows.Controls.Label networkQuery_temporal_TimeReferenceUsage_Label;
    internal ArcGIS.Desktop.Internal.Framework.Controls.ComboBox networkQuery_temporal_TimeReferenceUsage_ComboBox;
    internal System.Windows.Controls.Button networkQuery_values_Refresh_Button;
    internal System.Windows.Controls.Button networkQuery_values_tmFilter_ToggleButton;
    internal System.Windows.Controls.TabItem adjacenciesTabItem;
    internal System.Windows.Controls.TreeView adjacenciesNetworkElementsTree;
    public static readonly System.Windows.RoutedEvent RefreshIndicatorAnimationRequestedRoutedEvent = System.Windows.EventManager.RegisterRoutedEvent("RefreshIndicatorAnimationRequested", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource.NetworkElementsExploreDockPaneView));
    private bool _contentLoaded;
    private System.Collections.Specialized.INotifyCollectionChanged _observedItemsSource;

    public event System.Windows.RoutedEventHandler RefreshIndicatorAnimationRequested
    {
      add
      {
        this.AddHandler(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource.NetworkElementsExploreDockPaneView.RefreshIndicatorAnimationRequestedRoutedEvent, (System.Delegate) value);
      }
      remove
      {
        this.RemoveHandler(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource.NetworkElementsExploreDockPaneView.RefreshIndicatorAnimationRequestedRoutedEvent, (System.Delegate) value);
      }
    }

    public NetworkElementsExploreDockPaneView()
    {
      this.InitializeComponent();
      System.ComponentModel.DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.ItemsControl.ItemsSourceProperty, typeof (System.Windows.Controls.DataGrid))?.AddValueChanged((object) this.travelAttributesDataGrid, new System.EventHandler(this.ItemsSourcePropertyChanged));
    }

    private void Naxplore_DataContextChanged(
      object sender,
      System.Windows.DependencyPropertyChangedEventArgs e)
    {
      object oldValue = e.OldValue;
      object newValue = e.NewValue;
      if (oldValue == newValue)
        return;
      if (oldValue is ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource.NetworkElementsExploreDockPaneViewModel analysisNdsViewModel1)
        analysisNdsViewModel1.RefreshQueryValuesCommandExecuted -= new System.EventHandler(this.TriggerRefreshIndicatorAnimation);
      if (!(newValue is ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource.NetworkElementsExploreDockPaneViewModel analysisNdsViewModel2))
        return;
      analysisNdsViewModel2.RefreshQueryValuesCommandExecuted += new System.EventHandler(this.TriggerRefreshIndicatorAnimation);
    }

    private void TriggerRefreshIndicatorAnimation(object sender, System.EventArgs e)
    {
      this.RaiseEvent(new System.Windows.RoutedEventArgs(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource.NetworkElementsExploreDockPaneView.RefreshIndicatorAnimationRequestedRoutedEvent, (object) this));
    }

    private void ItemsSourcePropertyChanged(object sender, System.EventArgs e)
    {
      if (!(sender is System.Windows.Controls.ItemsControl itemsControl) || itemsControl != this.travelAttributesDataGrid)
        return;
      if (this._observedItemsSource != null)
        this._observedItemsSource.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.Notify_CollectionChanged);
      this._observedItemsSource = null;
      if (!(itemsControl.ItemsSource is System.Collections.Specialized.INotifyCollectionChanged itemsSource))
        return;
      itemsSource.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.Notify_CollectionChanged);
      this._observedItemsSource = itemsSource;
    }

    private void Notify_CollectionChanged(
      object sender,
      System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset || sender != this.travelAttributesDataGrid.ItemsSource)
        return;
      this.RefreshTravelAttributesDataGridColumns();
    }

    private void TravelAttributesDataGrid_IsVisibleChanged(
      object sender,
      System.Windows.DependencyPropertyChangedEventArgs e)
    {
      this.RefreshTravelAttributesDataGridColumns();
    }

    private void TravelAttributesDataGrid_DataContextChanged(
      object sender,
      System.Windows.DependencyPropertyChangedEventArgs e)
    {
      this.RefreshTravelAttributesDataGridColumns();
    }

    private void RefreshTravelAttributesDataGridColumns()
    {
      System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn> columns = this.travelAttributesDataGrid.Columns;
      if (columns == null)
        return;
      int visibleColumnCount = 0;
      foreach (System.Windows.Controls.DataGridColumn dataGridColumn in (System.Collections.Generic.IEnumerable<System.Windows.Controls.DataGridColumn>) columns)
      {
        dataGridColumn.Width = new System.Windows.Controls.DataGridLength(0.0);
        if (dataGridColumn.Visibility == System.Windows.Visibility.Visible)
          ++visibleColumnCount;
      }
      this.travelAttributesDataGrid.UpdateLayout();
      bool isFirstColumn = true;
      foreach (System.Windows.Controls.DataGridColumn dataGridColumn in (System.Collections.Generic.IEnumerable<System.Windows.Controls.DataGridColumn>) columns)
      {
        double starWeight = 1.0;
        if (isFirstColumn && visibleColumnCount == 3)
          starWeight = 2.0;
        dataGridColumn.Width = new System.Windows.Controls.DataGridLength(starWeight, System.Windows.Controls.DataGridLengthUnitType.Star);
        isFirstColumn = false;
      }
    }

    private void ElementDetailsTravelAttributesSubTabControl_SelectionChanged(
      object sender,
      System.Windows.Controls.SelectionChangedEventArgs e)
    {
      if (!(e.OriginalSource is System.Windows.Controls.TabControl originalSource) || originalSource != this.elementDetailsTravelAttributesSubTabControl)
        return;
      if (e.RemovedItems.Count == 1 && e.RemovedItems[0] == this.travelAttributesSettingsSubTabItem)
      {
        this.networkQuery_temporal_TimeOfDay_EditBox.CommitText();
        this.networkQuery_temporal_CalendarDate_EditBox.CommitText();
        (originalSource.DataContext as ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource.NetworkElementsExploreDockPaneViewModel)?.ApplyUpdatedQueryPropsCmd.Execute((object) false);
      }
      e.Handled = true;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
        return;
      this._contentLoaded = true;
      System.Windows.Application.LoadComponent((object) this, new System.Uri("/ArcGIS.Desktop.NetworkAnalysis.Transportation;component/views/networkdatasource/networkelementsexploredockpaneview.xaml", System.UriKind.Relative));
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    internal System.Delegate _CreateDelegate(
      System.Type delegateType,
      string handler)
    {
      return System.Delegate.CreateDelegate(delegateType, (object) this, handler);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
      switch (connectionId)
      {
        case 1:
          ((ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.NetworkDataSource.NetworkElementsExploreDockPaneView) target).DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.Naxplore_DataContextChanged);
          break;
        case 2:
          this.universeGrid = (System.Windows.Controls.Grid) target;
          break;
        case 3:
          this.proxyBindingElement = (System.Windows.FrameworkElement) target;
          break;
        case 4:
          this.generalMessageLabel = (ArcGIS.Desktop.Internal.Framework.Controls.MessageLabel) target;
          break;
        case 5:
          this.primaryNetworkElementsTree = (System.Windows.Controls.TreeView) target;
          break;
        case 6:
          this.primaryDetailsSplitter = (System.Windows.Controls.GridSplitter) target;
          break;
        case 7:
          this.networkQueryDetailsGrid = (System.Windows.Controls.Grid) target;
          break;
        case 8:
          this.activeNetworkElementIndicatorTextBlock = (System.Windows.Controls.TextBlock) target;
          break;
        case 9:
          this.elementDetailsPrimaryTabControl = (System.Windows.Controls.TabControl) target;
          break;
        case 10:
          this.travelAttributesTabItem = (System.Windows.Controls.TabItem) target;
          break;
        case 11:
          this.elementDetailsTravelAttributesSubTabControl = (System.Windows.Controls.TabControl) target;
          this.elementDetailsTravelAttributesSubTabControl.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ElementDetailsTravelAttributesSubTabControl_SelectionChanged);
          break;
        case 12:
          this.travelAttributesValuesSubTabItem = (System.Windows.Controls.TabItem) target;
          break;
        case 13:
          this.travelAttributesValuesSubTabItemGrid = (System.Windows.Controls.Grid) target;
          break;
        case 14:
          this.travelAttributesMessageLabel = (ArcGIS.Desktop.Internal.Framework.Controls.MessageLabel) target;
          break;
        case 15:
          this.travelAttributesDataGrid = (QuaneniaSoftware.Windows.Controls.DataGrid.ThemedDataGrid) target;
          break;
        case 16:
          this.travelAttributesSettingsSubTabItem = (System.Windows.Controls.TabItem) target;
          break;
        case 17:
          this.networkQueryDetails_TravelAttributesSettingsScrollViewer = (System.Windows.Controls.ScrollViewer) target;
          break;
        case 18:
          this.networkDatasetActiveTravelModeSourceTypeRadioButton = (System.Windows.Controls.RadioButton) target;
          break;
        case 19:
          this.layerActiveTravelModeSourceTypeRadioButton = (System.Windows.Controls.RadioButton) target;
          break;
        case 20:
          this.customActiveTravelModeSourceTypeRadioButton = (System.Windows.Controls.RadioButton) target;
          break;
        case 21:
          this.noneActiveTravelModeSourceTypeRadioButton = (System.Windows.Controls.RadioButton) target;
          break;
        case 22:
          this.networkQuery_tm_sourceLayersRefresh_Button = (System.Windows.Controls.Button) target;
          break;
        case 23:
          this.networkQuery_tm_sourceLayers_Label = (System.Windows.Controls.Label) target;
          break;
        case 24:
          this.networkQuery_tm_sourceLayers_ComboBox = (ArcGIS.Desktop.Internal.Framework.Controls.ComboBox) target;
          break;
        case 25:
          this.networkQuery_tm_name_Label = (System.Windows.Controls.Label) target;
          break;
        case 26:
          this.networkQuery_tm_name_networkSourced_ComboBox = (ArcGIS.Desktop.Internal.Framework.Controls.ComboBox) target;
          break;
        case 27:
          this.networkQuery_tm_name_layerSourced_TextBox = (System.Windows.Controls.TextBox) target;
          break;
        case 28:
          this.networkQuery_tm_name_customSourced_TextBox = (System.Windows.Controls.TextBox) target;
          break;
        case 29:
          this.networkQuery_temporal_UseSourceLayerSettings_CheckBox = (System.Windows.Controls.CheckBox) target;
          break;
        case 30:
          this.networkQuery_temporal_TimeUsage_Label = (System.Windows.Controls.Label) target;
          break;
        case 31:
          this.networkQuery_temporal_TimeUsage_ComboBox = (ArcGIS.Desktop.Internal.Framework.Controls.ComboBox) target;
          break;
        case 32:
          this.networkQuery_temporal_TimeOfDay_Label = (System.Windows.Controls.Label) target;
          break;
        case 33:
          this.networkQuery_temporal_TimeOfDay_EditBox = (QuaneniaSoftware.Windows.Controls.Editors.TimeEditBox) target;
          break;
        case 34:
          this.networkQuery_temporal_CalendarDate_Label = (System.Windows.Controls.Label) target;
          break;
        case 35:
          this.networkQuery_temporal_CalendarDate_EditBox = (QuaneniaSoftware.Windows.Controls.Editors.DateEditBox) target;
          break;
        case 36:
          this.networkQuery_temporal_DayOfWeek_Label = (System.Windows.Controls.Label) target;
          break;
        case 37:
          this.networkQuery_temporal_DayOfWeek_ComboBox = (ArcGIS.Desktop.Internal.Framework.Controls.ComboBox) target;
          break;
        case 38:
          this.networkQuery_temporal_TimeReferenceUsage_Label = (System.Windows.Controls.Label) target;
          break;
        case 39:
          this.networkQuery_temporal_TimeReferenceUsage_ComboBox = (ArcGIS.Desktop.Internal.Framework.Controls.ComboBox) target;
          break;
        case 40:
          this.networkQuery_values_Refresh_Button = (System.Windows.Controls.Button) target;
          break;
        case 41:
          this.networkQuery_values_tmFilter_ToggleButton = (System.Windows.Controls.Button) target;
          break;
        case 42:
          this.adjacenciesTabItem = (System.Windows.Controls.TabItem) target;
          break;
        case 43:
          this.adjacenciesNetworkElementsTree = (System.Windows.Controls.TreeView) target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }
  }
}
