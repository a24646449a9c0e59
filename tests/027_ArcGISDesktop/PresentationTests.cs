using System;
using System.Reflection;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Presentations;
using Xunit;

namespace Tests.Layouts
{
  // A presentation's aspect ratio made from its page size when the definition holds no ratio of its own: a page with
  // fractional sides keeps the page's proportions.
  public class PresentationTests
  {
    [Fact]
    public void RatioOfAFractionalPageSizeFollowsThePage()
    {
      var presentation = (Presentation)Activator.CreateInstance(typeof(Presentation), true);
      typeof(Presentation).GetProperty("Definition", BindingFlags.Instance | BindingFlags.NonPublic)
        .SetValue(presentation, new CIMPresentation { PageSettings = new CIMPage { Width = 13.33, Height = 7.5 } });

      var ratio = presentation.AspectRatio;

      Assert.InRange(ratio.Width / ratio.Height, 13.33 / 7.5 - 0.01, 13.33 / 7.5 + 0.01);
    }
  }
}
