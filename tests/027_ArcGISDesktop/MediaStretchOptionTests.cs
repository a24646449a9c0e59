using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Presentations;
using Xunit;

namespace Tests.Layouts
{
  // The page property pane's media stretch choice: a page's fit type shows as Fill or, for any other type, as Fit
  // (the aspect ratio kept, the content whole within the page); an index out of the list gives no option.
  public class MediaStretchOptionTests
  {
    [Fact]
    public void PageFitTypeShowsAsFillOrFit()
    {
      Assert.Equal(PresentationMediaContentFitType.Fill, MediaStretchOption.GetOption(PresentationMediaContentFitType.Fill).MediaStretchType);
      Assert.Equal(PresentationMediaContentFitType.Fit, MediaStretchOption.GetOption(PresentationMediaContentFitType.StretchToFill).MediaStretchType);
      Assert.Same(MediaStretchOption.GetOption(PresentationMediaContentFitType.Center), MediaStretchOption.GetOption(0));
      Assert.Null(MediaStretchOption.GetOption(2));
    }
  }
}
