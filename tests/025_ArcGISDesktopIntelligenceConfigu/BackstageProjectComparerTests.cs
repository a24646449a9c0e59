/*
 * Sorts a mixed list through BackstageProjectComparer in both alphabetical directions, using a
 * small project subclass that only sets a name and a pin state.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Common.Comparers;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence.Configuration
{
  public class BackstageProjectComparerTests
  {
    /// <summary>
    /// Gives the comparer real BackstageProject instances; Open answers a null project without
    /// opening anything.
    /// </summary>
    private sealed class StartPageProject : BackstageProject
    {
      internal StartPageProject(string name, bool pinned = false)
      {
        Name = name;
        IsPinned = pinned;
      }

      internal override Task<Project> Open() => Task.FromResult<Project>(null);
    }

    /// <summary>
    /// ArrayList lets non-project items sit beside projects; each result is the project's name, or
    /// a dash for anything else.
    /// </summary>
    private static string[] Sort(ProjectCategorySort sort, params object[] items)
    {
      var list = new ArrayList(items);
      list.Sort(new BackstageProjectComparer(sort));
      return list.Cast<object>().Select(o => (o as BackstageProject)?.Name ?? "-").ToArray();
    }

    // Pinned projects come first; the rest follow by name with numbers ordered by value, and
    // anything that is not a project goes last.
    [Fact]
    public void Compare_PinnedFirstThenNaturalNameOrder()
    {
      var items = new object[] { "not a project", new StartPageProject("Survey 10"), new StartPageProject("Zones", pinned: true), new StartPageProject("survey 2") };

      // Case is ignored and numbers compare by value, so 2 comes before 10. Descending reverses
      // only the unpinned names; the pinned project stays first and the non-project stays last.
      Assert.Equal(new[] { "Zones", "survey 2", "Survey 10", "-" }, Sort(ProjectCategorySort.AlphaAsc, items));
      Assert.Equal(new[] { "Zones", "Survey 10", "survey 2", "-" }, Sort(ProjectCategorySort.AlphaDesc, items));
    }
  }
}
