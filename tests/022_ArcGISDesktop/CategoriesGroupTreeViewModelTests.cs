using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Indoors;
using Xunit;

namespace Tests.ArcGISDesktop.Indoors
{
  public class CategoriesGroupTreeViewModelTests
  {
    // Copying "Office" when its copies "Office (1)" to "Office (10)" are in the tree gives copy number 11;
    // "Back Office (12)" is no copy of it.
    [Fact]
    public void GetCategoryNameIndex_ReadsTheWholeCopyNumberOfThisName()
    {
      // The tree is made without its constructor, which subscribes to the framework's events and starts a WPF timer (not run here).
      var tree = (CategoriesGroupTreeViewModel)RuntimeHelpers.GetUninitializedObject(typeof(CategoriesGroupTreeViewModel));
      GC.SuppressFinalize(tree); // its finalizer unsubscribes from WPF events
      var root = new CategoryGroupViewModel(tree, "Categories", "", null);
      root.Children.Clear();
      tree.IndoorsGroups = new ObservableCollection<CategoryGroupViewModel> { root };
      root.Children.Add(new CategoryViewModel(tree, new IndoorsCategory { Name = "Office" }, "", root));
      for (int i = 1; i <= 10; i++)
        root.Children.Add(new CategoryViewModel(tree, new IndoorsCategory { Name = $"Office ({i})" }, "", root));
      root.Children.Add(new CategoryViewModel(tree, new IndoorsCategory { Name = "Back Office (12)" }, "", root));

      var index = typeof(CategoriesGroupTreeViewModel).GetMethod("GetCategoryNameIndex", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(tree, new object[] { "Office" });

      Assert.Equal(11, index);
    }
  }
}
