using System.ComponentModel;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A Presentation Page transition type defines the second part of specifying how to transition from one Presentation Page to another; the first part is specified by the duration in the Presentation Transition.
  /// </summary>
  [DescriptionAttribute("A Presentation Page transition type defines the second part of specifying how to transition from one Presentation Page to another; the first part is specified by the duration in the Presentation Transition.")]
  public enum PresentationTransitionType
  {
    /// <summary>
    /// Indicates a Presentation Page transition instantly using no transition.
    /// </summary>
    [DescriptionAttribute("Indicates a Presentation Page transition instantly using no transition.")]
    None = 0,

    /// <summary>
    /// Indicates a Presentation Page transition by swiping from one Presentation page to the next. The presentation will take specified duration seconds to swipe from one page to the next.
    /// </summary>
    [DescriptionAttribute("Indicates a Presentation Page transition by swiping from one Presentation page to the next. The presentation will take specified duration seconds to swipe from one page to the next.")]
    Swipe = 1,

    /// <summary>
    /// Indicates a Presentation Page transition by fading from one Presentation page to the next. The presentation will take specified duration seconds to fade from one page to the next.
    /// </summary>
    [DescriptionAttribute("Indicates a Presentation Page transition by fading from one Presentation page to the next. The presentation will take specified duration seconds to fade from one page to the next.")]
    Fade = 2,

    /// <summary>
    /// Indicates a Presentation Page transition by flying the view from one Presentation page to the next, in the page transition's fly mode.
    /// </summary>
    Fly = 3,

    /// <summary>The transition a page is shown with where it can't take its own: the first page, or a Fly between pages of different maps.</summary>
    FromPrevious,

    /// <summary>No transition (the name the presentations' transition buttons read).</summary>
    NoTransition = None,

  }
}
