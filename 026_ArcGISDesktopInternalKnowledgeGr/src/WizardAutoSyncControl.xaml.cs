// To learn more about WPF, visit https://go.microsoft.com/fwlink/?LinkID=266793

#nullable disable

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// User control to configure auto sync
  /// </summary>
  public partial class WizardAutoSyncControl : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WizardAutoSyncControl"/> class.
    /// </summary>
    public WizardAutoSyncControl()
    {
      // Loads the check box whose IsChecked binds two-way to IsAutoSync, so ticking it writes back
      // through any binding on this property.
      InitializeComponent();
    }

    #region Dependency Properties

    /// <summary>
    /// Identifies the <see cref="IsAutoSync"/> DependencyProperty. 
    /// </summary>
    public static readonly DependencyProperty IsAutoSyncProperty =
        DependencyProperty.Register("IsAutoSync", typeof(bool), typeof(WizardAutoSyncControl), new PropertyMetadata(false));

    /// <summary>
    /// Identifies the <see cref="AutoSyncInterval"/> DependencyProperty. 
    /// </summary>
    public static readonly DependencyProperty AutoSyncIntervalProperty =
        DependencyProperty.Register("AutoSyncInterval", typeof(double), typeof(WizardAutoSyncControl), new PropertyMetadata(1d));

    /// <summary>
    /// DependencyProperty to work with MVVC pattern. 
    /// Indicates whether autoSync is activated
    /// </summary> 
    public bool IsAutoSync
    {
      get { return (bool)GetValue(IsAutoSyncProperty); }
      set { SetValue(IsAutoSyncProperty, value); }
    }

    /// <summary>
    /// DependencyProperty to work with MVVC pattern. 
    /// Indicates the interval for syncing in minutes
    /// </summary> 
    public double AutoSyncInterval
    {
      get { return (double)GetValue(AutoSyncIntervalProperty); }
      // Bindings set this through SetValue and bypass the setter. The registered 1d default must
      // stay a double literal, since a default of another type fails registration.
      set { SetValue(AutoSyncIntervalProperty, value); }
    }
    #endregion
  }
}
