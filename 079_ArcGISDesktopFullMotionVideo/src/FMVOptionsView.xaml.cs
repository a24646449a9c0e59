using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.FullMotionVideo
{
  [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "XAML generated")]
  [SuppressMessage("Style", "CA1707:Identifiers should not contain underscores", Justification = "XAML generated")]
  ///   <summary>
  ///     Interaction logic for FMVOptionsView.xaml
  ///   </summary>
  internal partial class FMVOptionsView : UserControl
  {
    ///   <summary>
    ///     Initializes a new instance of the <see cref="FMVOptionsView" /> class.
    ///     Constructor needed for Design-Time Support!
    ///   </summary>
    public FMVOptionsView()
    {
      // Only loads the XAML layout. The parameterless constructor is required so the designer can
      // create this options page at design time.
      InitializeComponent();
    }
  }
}
