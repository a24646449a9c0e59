/*
 * Base class for undoable rule operations in the Data Reviewer category. It keeps the display
 * name, an async flag and a progressor for subclasses, and reports that undo and redo are always
 * possible.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal abstract class ReviewerRuleOperation : Operation
  {
    protected bool _disposed;
    protected string _operationName;
    protected ArcGIS.Desktop.Framework.Threading.Tasks.Progressor _progressor;
    protected bool _isAsync;

    public ReviewerRuleOperation(string operationName, bool isAsync, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor)
    {
      _operationName = operationName;
      _isAsync = isAsync;
      _progressor = progressor;
    }

    public override void Dispose()
    {
      base.Dispose();

      if (!_disposed)
      {
        // The flag is set once after the base class has been disposed; repeated calls still reach
        // base.Dispose.
        _disposed = true;
      }
    }

    #region Operation implementation

    /// <summary>
    /// Returns the name of the operation.
    /// </summary>
    public override string Name
    {
      get
      {
        // Formatting with no arguments returns the name text itself, provided it has no brace
        // placeholders. Subclasses may replace _operationName after construction, and the current
        // value is read here.
        return string.Format(_operationName);
      }
    }

    /// <summary>
    /// Determines whether we can undo this operation.
    /// </summary>
    public override bool CanUndo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    /// <summary>
    /// Determines whether we can redo this operation.
    /// </summary>
    public override bool CanRedo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    private bool IsOperationStillValid
    {
      get
      {
        return true;
      }
    }

    public override string Category
    {
      get { return DataReviewerRes.DataReviewer; }
    }

    #endregion Operation implementation
  }
}
