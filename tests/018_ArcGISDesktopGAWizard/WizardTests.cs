using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.GAWizard;
using Xunit;

namespace Tests.ArcGISDesktopGAWizard
{
  // The wizard's preview zooms about the point under the mouse: that point stays where it is.
  public class WizardTests
  {
    [Fact]
    public void ZoomingKeepsThePointUnderTheMouseInPlace()
    {
      Matrix m = GAViewSync.zoomM(Matrix.Identity, new Point(10, 0), 1);

      Assert.Equal(2, m.M11);
      Assert.Equal(2, m.M22);
      Assert.Equal(-10, m.OffsetX);
      Assert.Equal(10, m.Transform(new Point(10, 0)).X);
    }
  }
}
