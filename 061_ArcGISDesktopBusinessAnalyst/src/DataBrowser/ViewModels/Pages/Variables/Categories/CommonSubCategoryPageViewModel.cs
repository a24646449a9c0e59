using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.Images;


namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  /// <summary>
  /// Represents a common sub category page.
  /// </summary>
  internal class CommonSubCategoryPageViewModel : SubCategoryPageViewModelBase
  {
    #region Fields

    /// <summary>
    /// The groups are fixed when the page is built; the counts below are worked out from them again
    /// on every call.
    /// </summary>
    private readonly IEnumerable<IGroupVariableViewModel> _groups;
    private readonly ImageSource _image;

    #endregion Fields

    public CommonSubCategoryPageViewModel(PageViewModelBase parent, string alias, IEnumerable<IGroupVariableViewModel> groups)
      : base(parent, alias)
    {
      _groups = groups;
      // The image comes from the parent page, and the Custom icon is used when the parent has
      // none.
      _image = parent.ItemImageSource;
      if (_image == null)
        _image = ResourceImages.DataBrowser.Custom.CreateImageSource32();
    }

    /// <summary>
    /// Gets the collection group variables on this page.
    /// </summary>
    protected override async Task<IEnumerable<IGroupVariableViewModel>> GetGroupVariablesAsync()
    {
      return await _groups.AsTask();
    }

    /// <summary>
    /// Get the total number of variables into this dynamic sub category.
    /// </summary>
    protected override Task<int> GetVariableCount()
    {
      var count = 0;
      // This is the sum of the children in each group; for example, groups holding 3 and 5
      // variables give 8.
      foreach (var group in _groups)
      {
        count += group.Children.Count();
      }


      return Task.FromResult(count);
    }

    /// <summary>
    /// Get the total number of new and/or notable variables into this dynamic sub category.
    /// </summary>
    protected override Task<int> GetNewAndNotableCount()
    {
      var newAndNotableCount = 0;
      foreach (var group in _groups)
      {
        foreach (var variable in group.Children)
        {
          // Only variables flagged NewAndNotable are counted, across all groups.
          if (variable.Item.NewAndNotable)
            newAndNotableCount++;
        }
      }


      return Task.FromResult(newAndNotableCount);
    }

    /// <summary>
    /// Gets the associated image for the sub-category.
    /// </summary>
    public override ImageSource ItemImageSource
    {
      get { return _image; }
    }

    #region SearchableViewModelBase Members

    /// <inheritdoc/>
    protected override bool CanWriteDetailedEUEILog { get { return false; } }

    /// <inheritdoc/>
    protected override string PageName { get { return "common_subcategory_page"; } }

    #endregion
  }
}
