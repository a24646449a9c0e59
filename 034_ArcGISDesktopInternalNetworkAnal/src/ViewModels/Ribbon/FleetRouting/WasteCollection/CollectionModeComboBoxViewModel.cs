using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ComboBox = ArcGIS.Desktop.Framework.Contracts.ComboBox;
using ComboBoxItem = ArcGIS.Desktop.Framework.Contracts.ComboBoxItem;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Framework;
using Application = System.Windows.Application;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting.WasteCollection
{
  // ReSharper disable once UnusedType.Global
  internal sealed class CollectionModeComboBoxViewModel : ComboBox, IDisposable
  {
    #region Private Members

    private bool _disposed = false;
    private bool _initialized = false;
    private string _refreshingItemText = string.Empty;
    #endregion

    #region Constructor

    private CollectionModeComboBoxViewModel() : base()
    {
    }

    #endregion

    #region IDisposable Members

    ~CollectionModeComboBoxViewModel()
    {
      if (!_disposed)
        this.Dispose();
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;

        if (_initialized)
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= this.AnalysisContext_PropertyChanged;
      }
    }

    #endregion

    #region Internal Members

    internal void Initialize()
    {
      // Items must exist before RefreshProperties can select the current mode.
      Refill();
      RefreshProperties();

      // Hook up event
      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

      _initialized = true;
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Based on the value of <paramref name="e"/>, refresh the view model properties.
    /// </summary>
    /// <param name="sender"> </param>
    /// <param name="e"> The event args to compare with known property names. </param>
    private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!FrameworkApplication.TestMode)
      {
        if (!Application.Current.Dispatcher.CheckAccess())
        {
          // background thread - try again on gui thread
          System.Windows.Application.Current.Dispatcher.Invoke(() => AnalysisContext_PropertyChanged(sender, e), System.Windows.Threading.DispatcherPriority.Normal);
          return;
        }
      }

      switch (e.PropertyName)
      {
        case nameof(AnalysisContext.ActiveNDXSchemaProperties):
          // A schema change rebuilds the items and then reselects the current collection mode.
          Refill();
          RefreshProperties();
          break;

        case nameof(AnalysisContext.NAWasteCollectionProperties):
          RefreshProperties();
          break;
      }
    }

    // Set the collection mode when the text changes
    protected override void OnSelectionChange(ComboBoxItem item)
    {
      base.OnSelectionChange(item);

      var currentEntryText = string.Empty;
      if (!string.IsNullOrEmpty(item?.Text))
        currentEntryText = item.Text;

      // Don't allow a change if the value was just changed by solver property or the texts are the same
      bool textChanged = currentEntryText != _refreshingItemText;
      _refreshingItemText = string.Empty;
      if (!textChanged)
        return;

      if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
      {
        string enumDescription = currentEntryText;
        if (!string.IsNullOrEmpty(enumDescription))
        {
          NAWasteCollectionModeType collectionModeValue = NAEnumConverter.ParseWasteCollectionModeEnumValue(enumDescription);
          // Text that does not parse to a real mode is not written to the solver.
          if (collectionModeValue == NAWasteCollectionModeType.Undefined)
            return;

          AnalysisContext.SetSolverPropertyNotify(NAPropertyType.WasteCollection_CollectionMode, collectionModeValue);
        }
      }
    }

    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      // We actually override the Enabled state in the OnUpdate implementation
      // base.OnUpdate will set the disabled ToolTip if Enabled is false
      base.Enabled = true;
      base.OnUpdate();
    }

    private void RefreshProperties()
    {
      // The selection is matched by display text, so this string must equal the text made by
      // CollectionModeEnumValueVMFactory.
      string collectionModeName = NAEnumConverter.WasteCollectionModeTypeToString((NetworkAnalysisTransportationModule.AnalysisContext.NAWasteCollectionProperties).CollectionMode);

      RefreshSelectedItem(collectionModeName);
    }

    private void RefreshSelectedItem(string itemText)
    {
      // if null or empty than clear the ComboBox
      if (string.IsNullOrEmpty(itemText))
        itemText = string.Empty;

      _refreshingItemText = itemText;

      // find a ComboBoxItem with the specified Item

      object newItem = null;
      if (!string.IsNullOrEmpty(itemText))
      {
        foreach (var cboItem in this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
        {
          newItem = cboItem;
          break;
        }
      }

      base.SelectedItem = newItem;
    }

    private void ClearSelectedItem()
    {
      RefreshSelectedItem(string.Empty);
    }

    private void Refill()
    {
      this._refreshingItemText = string.Empty;

      this.Clear();

      foreach (ComboBoxItem comboBoxContentItem in Enum.GetValues(typeof(NAWasteCollectionModeType))
                                              .Cast<NAWasteCollectionModeType>()
                                              // Disable Undefined because it shouldn't appear in the UI, but because it's an enum type, we can't just delete it.
                                              .Where(enumValue => enumValue != NAWasteCollectionModeType.Undefined)
                                              .Select(CollectionModeEnumValueVMFactory)
                                              .Where(cbi => cbi != null))
      {
        this.Add(comboBoxContentItem);
      }

      this.ClearSelectedItem();
    }

    private static ComboBoxItem CollectionModeEnumValueVMFactory(NAWasteCollectionModeType enumValue)
    {
      string text = NAEnumConverter.WasteCollectionModeTypeToString(enumValue);
      // The image is requested at size 32.
      ImageSource image = NAEnumConverter.WasteCollectionModeTypeToImage(enumValue, 32);
      string toolTip = NAEnumConverter.WasteCollectionModeTypeToDescription(enumValue);
      return new ComboBoxItem(text, image, toolTip);
    }
    #endregion
  }
}
