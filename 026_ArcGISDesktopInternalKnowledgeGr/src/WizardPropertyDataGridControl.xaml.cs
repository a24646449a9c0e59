// To learn more about WPF, visit https://go.microsoft.com/fwlink/?LinkID=266793

#nullable disable

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// User control to display the property grid in manage aliases
  /// </summary>
  public partial class WizardPropertyDataGridControl : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WizardPropertyDataGridControl"/> class.
    /// </summary>
    public WizardPropertyDataGridControl()
    {
      InitializeComponent();
    }

    #region Dependency Properties

    /// <summary>
    /// Identifies the <see cref="PropertyManager"/> DependencyProperty. 
    /// </summary>
    public static readonly DependencyProperty PropertyManagerProperty =
        DependencyProperty.Register("PropertyManager", typeof(IPropertyManagerUIHelper), typeof(WizardPropertyDataGridControl), new PropertyMetadata(null, new PropertyChangedCallback(PropertyManagerPropertyChanged)));

    /// <summary>
    /// DependencyProperty to work with MVVC pattern. 
    /// Indicates the property manager
    /// </summary> 
    public IPropertyManagerUIHelper PropertyManager
    {
      get { return (IPropertyManagerUIHelper)GetValue(PropertyManagerProperty); }
      set { SetValue(PropertyManagerProperty, value); }
    }

    /// <summary>
    /// Static callback shared by all instances; dp is the control whose value changed.
    /// </summary>
    private static void PropertyManagerPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      var propertyGridControl = dp as WizardPropertyDataGridControl;
      // A document or provenance manager already set as DataContext is kept, so the grid keeps
      // showing it and the new PropertyManager is not displayed.
      if (propertyGridControl != null && propertyGridControl.DataContext is not DocumentOrProvenancePropertyManager)
      {
        // Runs on every change, so clearing PropertyManager to null also clears the DataContext.
        propertyGridControl.DataContext = propertyGridControl.PropertyManager;
      }
    }
    #endregion
  }
}
