/*
 * Shows one variable category, identified by a collections group id, as a browser page whose
 * children are sub-category pages. InitializeAsync sets placeholder count texts and starts
 * UpdateVariableCount, which reads the group's data collection headers on a background task and
 * then asks the data provider for the variable and new-and-notable counts that SetVariableInfo
 * turns into display text. GetChildrenAsync reads the same headers, puts a page of popular
 * variables first when there are any, and then adds each sub-category that has variables.
 * SearchAsync opens a search results page whose loader, GetVariables, searches only this group's
 * collections on the queued task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
// CollectionsGroup is a class, not a namespace: its members are imported statically.
using static ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common.CollectionsGroup;
using ArcGIS.Desktop.BusinessAnalyst.Images;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.DataBrowser;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;


namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  /// <summary>
  /// Represents a data category page.
  /// </summary>
  internal class CategoryPageViewModel : PageViewModelBase
  {
    #region Fields

    /// <summary>
    /// The variable category for this page.
    /// </summary>
    protected readonly ICollectionsGroupID _groupId;

    private string _variableCountText;
    private string _newAndNoticableText;
    private bool _variableCountLoaded;

    /// <summary>
    /// Read by CanRefresh; GetChildrenAsync clears it while children load and sets it again in its
    /// finally block.
    /// </summary>
    protected bool _canRefresh = true;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CategoryPageViewModel" /> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="name">The name of the page.</param>
    /// <param name="groupId">The group id.</param>
    public CategoryPageViewModel(PageViewModelBase parent, string name, string groupId)
      : base(parent, name)
    {
      // The raw string id is wrapped so that every later provider call gets an
      // ICollectionsGroupID, whichever constructor was used.
      _groupId = new CollectionsGroupID(groupId);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CategoryPageViewModel" /> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="model">The model.</param>
    public CategoryPageViewModel(PageViewModelBase parent, ICollectionsGroup model)
      : base(parent, model.Alias)
    {
      _groupId = model.GroupID;
    }

    #endregion Constructors

    /// <summary>
    /// Gets a localized string of "Common" variables.
    /// </summary>
    public string CommonVariablesLabel
    {
      // Puts this page's DisplayName into the localized format, so the common page's label names
      // its category.
      get { return String.Format(CategoryPageRes.CommonVariablesLabel, this.DisplayName); }
    }

    /// <summary>
    /// The image source associated with this page.
    /// </summary>
    public override ImageSource ItemImageSource
    {
      get
      {
        // The group id's string value is used as the image lookup key, and the image is created at
        // 32 pixels.
        return ResourceImages.DataBrowser.GetImageByCategoryKey(_groupId.Value).CreateImageSource32();
      }
    }

    /// <summary>
    /// Resets the child pages.
    /// </summary>
    internal override void ResetChildren()
    {
      base.ResetChildren();
    }

    /// <summary>
    /// Updates the variable count.
    /// </summary>
    /// <returns></returns>
    protected async Task UpdateVariableCount()
    {
      // The root model may resolve to null; the null-conditional in the next call then makes the
      // background lambda return null, and the counts are never set.
      var model = await RootViewModel.RootModel.ValueAsync;
      var dataCollections = await BackgroundTask.Run(() => model?.DataProvider.GetDataCollectionsHeaders(_groupId).ToArray(),
                                                     BackgroundProgressor.None);
      if (dataCollections != null)
      {
        // Select is deferred, so each of the two queued calls below enumerates the header array
        // again.
        var colectionIds = dataCollections.Select(sCategory => sCategory.DataCollectionID);
        // The two counts are requested one after the other on the queued task, and SetVariableInfo
        // runs only after both are known.
        var varCount = await QueuedTask.Run(() => model.DataProvider.GetVariableCount(colectionIds));
        var newAndNotable = await QueuedTask.Run(() => model.DataProvider.GetNewAndNotableCount(colectionIds));

        SetVariableInfo(varCount, newAndNotable);
      }
    }

    /// <summary>
    /// Gets the display or user name of the item.
    /// </summary>
    public string Name
    {
      get { return DisplayName; }
    }

    /// <summary>
    /// Performs the predefined key function.
    /// </summary>
    /// <param name="args">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
    public override void KeyDown(KeyEventArgs args)
    {
      base.KeyDown(args);

      if (args.Handled)
        return;

      // Escape is acted on only when the base handler left the key unhandled, and it passes this
      // page to the parent's OpenCommand.
      if (args.Key == Key.Escape)
      {
        this.ParentPage.OpenCommand.Execute(this);
      }
    }

    /// <summary>
    /// Subclasses override this to build a different sub-category page; by default each
    /// sub-category is given this category's image.
    /// </summary>
    protected virtual SubCategoryPageViewModel ToSubCategoryPage(IDataCollectionHeader subCategoryModel)
    {
      return new SubCategoryPageViewModel(this, this.ItemImageSource, subCategoryModel);
    }

    protected virtual async Task<bool> IsValidCategoryAsync(SubCategoryPageViewModel subCategoryViewModel)
    {
      // Awaiting GroupVariables loads the sub-category's variables, so a sub-category is kept only
      // if that list has at least one item.
      var variables = await subCategoryViewModel.GroupVariables.ValueAsync;
      return variables.Any();
    }

    /// <summary>
    /// Gets the common group variables.
    /// </summary>
    /// <param name="colectionIds">The data collection IDs.</param>
    /// <returns></returns>
    protected virtual async Task<IGroupVariableViewModel> GetCommonGroupVariables(IEnumerable<ICollectionID> colectionIds)
    {
      var model = await RootViewModel.RootModel.ValueAsync;
      var variableModels = await model.QueuedTaskRun(() => 
                                     model.DataProvider.GetPopularVariables(colectionIds).ToArray());
      // The popular variable models are mapped through the shared VariablesManager rather than
      // wrapped here, and the results are grouped under CommonVariablesLabel.
      var variables = RootViewModel.VariablesManager.GetVariableViewModels(variableModels);

      return new GroupVariableViewModel(RootViewModel, CommonVariablesLabel, variables);
    }

    public override bool CanRefresh
    {
      get { return _canRefresh; }
    }
    public string VariableCountText
    {
      get
      {
        return _variableCountText;
      }
      set
      {
        SetProperty(ref _variableCountText, value, nameof(VariableCountText));
      }
    }

    public string NewAndNotableText
    {
      get
      {
        return _newAndNoticableText;
      }
      set
      {
        SetProperty(ref _newAndNoticableText, value, nameof(NewAndNotableText)) ;
      }
    }

    public bool VariableCountLoaded
    {
      get
      {
        return _variableCountLoaded;
      }
      set
      {
        SetProperty(ref _variableCountLoaded, value, nameof(VariableCountLoaded));
      }
    }

    #region SubCategory Management

    /// <summary>
    /// Gets the collection of child sub category pages.
    /// </summary>
    /// <returns></returns>
    protected override async Task<IEnumerable<PageViewModelBase>> GetChildrenAsync()
    {
      _canRefresh = false;
      try
      {
        var result = new List<SubCategoryPageViewModelBase>();
        var model = await RootViewModel.RootModel.ValueAsync;
        var subCategoryModels = await BackgroundTask.Run(() => model?.DataProvider.GetDataCollectionsHeaders(_groupId).ToArray(),
                                                        BackgroundProgressor.None);
        if (subCategoryModels != null)
        {
          var commonSubCategory = await GetCommonGroupVariables(subCategoryModels.Select(sCategory => sCategory.DataCollectionID));
          // The common page is added only when the popular group has children, and it is added
          // before the loop so that it is always listed first.
          if (commonSubCategory != null && commonSubCategory.Children.Any())
          {
            var commonSubCategoryPage = new CommonSubCategoryPageViewModel(this, CommonVariablesLabel, new[] { commonSubCategory });
            result.Add(commonSubCategoryPage);
          }

          foreach (var subCategoryModel in subCategoryModels)
          {
            var subCategoryViewModel = ToSubCategoryPage(subCategoryModel);
            // Each check is awaited in turn, so sub-categories are validated one at a time and
            // keep the order of the headers.
            if (await IsValidCategoryAsync(subCategoryViewModel))
              result.Add(subCategoryViewModel);
          }
        }

        return result;
      }
      finally
      {
        // The finally block restores refreshing even when loading the headers or a sub-category
        // throws.
        _canRefresh = true;
      }
    }

    #endregion SubCategory Management

    #region Search

    public override async Task SearchAsync(string text, CancellationToken cancellationToken)
    {
      // The search page gets a loader that runs GetVariables with the same text and token, and it
      // also gets this method so it can start a new search itself.
      var page = new SearchVariablesCollectionPageViewModel(ParentPage, this, text, async () => await GetVariables(text, cancellationToken), SearchAsync);

      await RunInUiThreadAsync(() => 
                                     {
                                       // The check runs on the UI thread just before opening, so a
                                       // search cancelled while the page was being built never
                                       // opens it.
                                       if (cancellationToken.IsCancellationRequested)
                                         return;

                                       page.Open();
                                     });
    }

    private async Task<IEnumerable<IVariableViewModel>> GetVariables(string text, CancellationToken cancellationToken)
    {
      // Semantic search gets the text without quote marks or spaces at either end; for example,
      // "income" typed with double quotes becomes income.
      if (UseSemanticSearch)
        text = text.Trim(new[] {'\'', '"', ' '});

      var model = await RootViewModel.RootModel.ValueAsync;
      var variables = new List<IVariableViewModel>();
      await model.QueuedTaskRun(() =>
      {
        var headerCollection = model.DataProvider.GetDataCollectionsHeaders(_groupId);

        // A cancelled token makes the queued lambda return early, and the method still returns
        // whatever variables were collected up to that point, possibly none.
        if (cancellationToken.IsCancellationRequested)
          return;

        var colectionIds = headerCollection.Select(h => h.DataCollectionID);
        if (cancellationToken.IsCancellationRequested)
          return;

        var items = model.DataProvider.Search(text, UseSemanticSearch, colectionIds);
        foreach (var item in items)
        {
          if (cancellationToken.IsCancellationRequested)
            return;

          variables.Add(RootViewModel.VariablesManager.GetVariableViewModel(item));
        }
      });

      // The same variable can come back more than once from the search, so duplicates are removed
      // with VariableViewModelComparer.
      return variables.Distinct(new VariableViewModelComparer());
    }
    #endregion

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    internal override Task InitializeAsync()
    {
      // The placeholder texts and the false loaded flag stay in place until UpdateVariableCount
      // finishes.
      this.VariableCountText = CategoryPageRes.VariableCountIncomplete;
      this.NewAndNotableText = string.Empty;
      this.VariableCountLoaded = false;

      // The count update is not awaited here, so base initialization goes ahead without waiting
      // for the provider.
      Util.NonAwaitCall(() => UpdateVariableCount());

      return base.InitializeAsync();
    }

    /// <summary>
    /// Sets the variable information.
    /// </summary>
    /// <param name="varCount">Count of variables.</param>
    /// <param name="newAndNotable">Count of new and/or notable variables.</param>
    protected void SetVariableInfo(int varCount, int newAndNotable)
    {
      this.VariableCountText = String.Format(CategoryPageRes.VariableCountFormat, varCount);

      // A zero or negative count clears the text; for example, 120 variables with 0 new or notable
      // gives a formatted count of 120 and an empty new-and-notable text.
      if (newAndNotable > 0)
      {
        this.NewAndNotableText = String.Format(CategoryPageRes.NewAndNotableCountFormat, newAndNotable);
      }
      else
      {
        this.NewAndNotableText = string.Empty;
      }

      // The loaded flag is set last, after both texts have their final values.
      VariableCountLoaded = true;
    }

    /// <inheritdoc/>
    protected override bool CanWriteDetailedEUEILog { get { return true; } }

    /// <inheritdoc/>
    protected override string PageName { get { return "category_page"; } }
  }
}
