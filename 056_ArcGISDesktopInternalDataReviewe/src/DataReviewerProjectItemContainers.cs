using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  /// <summary>
  /// The project's containers of the reviewer's items: the reviewer results (key "DataReviewerResources")
  /// and the batch jobs (key "DataReviewerBatchJobs"), as the project's configuration registers them.
  /// </summary>
  public static class DataReviewerProjectItemContainerExtensions
  {
    /// <summary>Null when there is no project or the container is missing or of another type.</summary>
    public static DataReviewerResourcesContainer GetReviewerResources(this Project project) =>
      (project as IInternalProject)?.GetProjectItemContainer("DataReviewerResources") as DataReviewerResourcesContainer;

    /// <summary>Null when there is no project or the container is missing or of another type.</summary>
    public static DataReviewerBatchJobContainer GetReviewerBatchJobs(this Project project) =>
      (project as IInternalProject)?.GetProjectItemContainer(Constants.DataReviewerBatchJobContainerCategoryKey) as DataReviewerBatchJobContainer;

    /// <summary>The results item of the project (the one under the results name), or null.</summary>
    public static ReviewerResultsProjectItem GetReviewerResultProjectItem(this Project project) =>
      project.GetReviewerResources()?.FirstOrDefault(item =>
        Constants.ReviewResultsProjectItemName.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase));
  }

  /// <summary>The project's container of the reviewer results workspace.</summary>
  public sealed class DataReviewerResourcesContainer : ProjectItemContainer<ReviewerResultsProjectItem>
  {
    internal DataReviewerResourcesContainer() : base("DataReviewerResources") { }

    protected override string ContextMenuID
    {
      get => Constants.DataReviewerResourcesContainerMenuName;
      set => base.ContextMenuID = value;
    }

    /// <summary>Only results items go into the container; other items are returned without being added.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is ReviewerResultsProjectItem resultsItem)
        Add(resultsItem);
      return item;
    }

    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      var item = new ReviewerResultsProjectItem(new ItemInfoValue
      {
        name = name,
        catalogPath = path,
        type = "DataReviewerResources",
        typeID = "DataReviewerResources",
        isContainer = "true"
      });
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }

  /// <summary>The project's container of the reviewer batch jobs.</summary>
  public sealed class DataReviewerBatchJobContainer : ProjectItemContainer<ReviewerBatchJobProjectItem>
  {
    internal DataReviewerBatchJobContainer() : base(Constants.DataReviewerBatchJobContainerCategoryKey) { }

    protected override string ContextMenuID
    {
      get => Constants.DataReviewerBatchJobContainerMenuName;
      set => base.ContextMenuID = value;
    }

    /// <summary>Only batch job items go into the container; other items are returned without being added.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is ReviewerBatchJobProjectItem batchJobItem)
        Add(batchJobItem);
      return item;
    }

    /// <summary>The batch job's path is saved relative to the project (the item says so itself).</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data) =>
      new ReviewerBatchJobProjectItem(name, path, data);
  }
}
