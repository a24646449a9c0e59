using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer.Exceptions;
using ESRI.ArcGIS.ItemIndex;
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.IO;
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.DataReviewer
{
  [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/data-management/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/data-management/migrating-to-attribute-rules/")]
  public static class ReviewerUtil
  {
    /// <summary>
    /// Create a Data Reviewer results <see cref="IProjectItem"/>.
    /// </summary>
    /// <param name="itemPath">A path to a Data Reviewer results geodatabase.</param>
    /// <returns>A Data Reviewer results <see cref="IProjectItem"/> which can be added to a <see cref="MapView"/></returns>
    /// <exception cref="ArgumentNullException"><paramref name="itemPath"/> cannot be null or empty.</exception>
    /// <exception cref="InvalidReviewerDatasetException">The provided <paramref name="itemPath"/> is not a valid Reviewer workspace.</exception>
    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/data-management/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/data-management/migrating-to-attribute-rules/")]
    public static IProjectItem CreateResultsProjectItem(string itemPath)
    {
      // Null and empty are rejected alike with ArgumentNullException, which carries no parameter
      // name.
      if (String.IsNullOrEmpty(itemPath))
        throw new ArgumentNullException();

      // Validation runs before any project item is built, so an invalid path throws
      // InvalidReviewerDatasetException and no item is ever created for it.
      var validationResult = DataReviewerModule.ReviewerWorkspaceManager.ValidateReviewerWorkspace(itemPath);
      if (!validationResult.IsValid)
        throw new InvalidReviewerDatasetException(validationResult.ValidationErrorMessage);

      // Every results item gets the same fixed display name, not one taken from the path, so two
      // results databases added to a project show the same name and differ only by catalogPath.
      ItemInfoValue iiv = new ItemInfoValue
      {
        name = Constants.ReviewResultsProjectItemName,
        catalogPath = itemPath,
        typeID = "SessionResults",
        @type = "DataReviewerResources",
        isContainer = "true"
      };

      // The caller owns the returned item; nothing here adds it to the project.
      IProjectItem pItem = new ReviewerResultsProjectItem(iiv);
      return pItem;
    }

    /// <summary>
    /// Create a Data Reviewer batch job<see cref="IProjectItem"/>.
    /// </summary>
    /// <param name="itemPath">A path to a Data Reviewer batch job file (".rbj").</param>
    /// <returns>A Data Reviewer batch job<see cref="IProjectItem"/> which can be added to a <see cref="MapView"/></returns>
    /// <exception cref="ArgumentNullException"><paramref name="itemPath"/> cannot be null or empty.</exception>
    /// <exception cref="FileNotFoundException">The provided <paramref name="itemPath"/> does not exist.</exception>
    /// <exception cref="InvalidBatchJobException">The provided <paramref name="itemPath"/> is not a valid Reviewer batch job file.</exception>
    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/data-management/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/data-management/migrating-to-attribute-rules/")]
    public static IProjectItem CreateBatchJobProjectItem(string itemPath)
    {
      if (String.IsNullOrEmpty(itemPath))
        throw new ArgumentNullException();

      // The existence check comes before format validation so that a missing file surfaces as
      // FileNotFoundException rather than InvalidBatchJobException.
      if (!System.IO.File.Exists(itemPath))
        throw new FileNotFoundException(itemPath);

      // The batch job API takes a list of paths, so the single path is wrapped in a one-element
      // array; the result's IsValid covers only this file.
      var validationResult = DataReviewerModule.BatchJobManager.GetSupportedBatchJobs(new string[] { itemPath });
      if (!validationResult.IsValid)
        throw new InvalidBatchJobException(DataReviewerRes.InvalidBatchJob, itemPath);

      // The display name is the file name with its extension, e.g. "C:\jobs\roads.rbj" gives
      // "roads.rbj".
      var name = System.IO.Path.GetFileName(itemPath);
      ItemInfoValue iiv = new ItemInfoValue
      {
        name = name,
        catalogPath = itemPath,
        typeID = "file_datareviewer_batchjob",
        @type = "DataReviewerBatchJobs",
        isContainer = "false",
        guid = "DRBatchJobProjectItem"
      };

      IProjectItem pItem = new ReviewerBatchJobProjectItem(iiv);
      return pItem;
    }

    /// <summary>
    /// Checks whether the dataset is a valid Reviewer Workspace.
    /// </summary>
    /// <param name="geodatabasePath">Path to geodatabase containing reviewer workspace.</param>
    /// <returns>True if geodatabase is a valid Reviewer Workspace</returns>
    /// <exception cref="ArgumentNullException"><paramref name="geodatabasePath"/> cannot be null or empty.</exception>
    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/data-management/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/data-management/migrating-to-attribute-rules/")]
    public static bool HasValidReviewerDataset(string geodatabasePath)
    {
      // Unlike the create methods, an invalid workspace here returns false instead of throwing;
      // only a null or empty path throws.
      if (String.IsNullOrEmpty(geodatabasePath))
        throw new ArgumentNullException();

      var validationResult = DataReviewerModule.ReviewerWorkspaceManager.ValidateReviewerWorkspace(geodatabasePath);
      return validationResult.IsValid;
    }
  }
}
