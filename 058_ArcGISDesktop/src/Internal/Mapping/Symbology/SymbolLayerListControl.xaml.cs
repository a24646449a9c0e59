/*
 * Shows the layers of a multilayer symbol in a list and publishes the user's layer selection as a
 * bindable property. The constructor creates a private SymbolLayerListViewModel and exposes it
 * through ControlDataContext for the XAML. Setting Symbol reloads that view model. When the view
 * model reports a new SelectedSymbolLayers, the control copies it into its own dependency
 * property, so outer bindings receive the selection.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public partial class SymbolLayerListControl : UserControl
  {
    public static readonly DependencyProperty ControlDataContextProperty = DependencyProperty.Register("ControlDataContext", typeof(SymbolLayerListViewModel), typeof(SymbolLayerListControl));

    // view model related code

    private SymbolLayerListViewModel _symbolLayerListControlVM;

    /// <summary>
    /// Internal wrapper over a public dependency property; it always holds the view model created
    /// in the constructor.
    /// </summary>
    internal SymbolLayerListViewModel ControlDataContext
    {
      get => (SymbolLayerListViewModel)GetValue(ControlDataContextProperty);
      set => SetValue(ControlDataContextProperty, value);
    }

    /// <summary>
    /// The change callback reloads the list each time a different symbol is assigned.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol", typeof(CIMMultiLayerSymbol), typeof(SymbolLayerListControl), new PropertyMetadata(OnSymbolChanged));
    public CIMMultiLayerSymbol Symbol
    {
      get => GetValue(SymbolProperty) as CIMMultiLayerSymbol;
      set => SetValue(SymbolProperty, value);
    }

    /// <summary>
    /// DependencyProperty change callback for <see cref="SymbolLayerListControl.Symbol"/>
    /// </summary>
    private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      SymbolLayerListControl slc = d as SymbolLayerListControl;
      if (slc == null)
        return;

      // Passing null or a non-multilayer value clears the list, because the view model empties
      // itself before it checks its input.
      slc._symbolLayerListControlVM.LoadSymbolLayers(e.NewValue as CIMMultiLayerSymbol);
    }

    public static readonly DependencyProperty SelectedSymbolLayersProperty
       = DependencyProperty.Register("SelectedSymbolLayers", typeof(IEnumerable<CIMSymbolLayer>), typeof(SymbolLayerListControl),
         new PropertyMetadata());

    public IEnumerable<CIMSymbolLayer> SelectedSymbolLayers
    {
      get => GetValue(SelectedSymbolLayersProperty) as IEnumerable<CIMSymbolLayer>;
      set => SetValue(SelectedSymbolLayersProperty, value);
    }

    public SymbolLayerListControl()
    {
      // Created before InitializeComponent so a Symbol value applied while the XAML loads already
      // has a view model to load into.
      _symbolLayerListControlVM = new SymbolLayerListViewModel();
      _symbolLayerListControlVM.PropertyChanged += SymbolLayerListControlVM_PropertyChanged;

      InitializeComponent();

      ControlDataContext = _symbolLayerListControlVM;
    }

    private void SymbolLayerListControlVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Case-insensitive match; changes to any other view model property are ignored.
      if (string.Compare(e.PropertyName, "SelectedSymbolLayers", true) != 0)
        return;

      var vm = sender as SymbolLayerListViewModel;
      if (vm == null)
        return;

      // This one-way copy is the only route from the view model to the property; values set on the
      // property from outside do not flow back.
      SelectedSymbolLayers = vm.SelectedSymbolLayers;
    }
  }
}
