/*
 * Defines typed exceptions for reviewer workspace and batch job failures, along with a translator
 * that turns low-level errors into them. TranslateReviewerException looks at a COMException's
 * HResult and, when it equals a known reviewerErrors code that has a case, wraps the original in a
 * matching typed exception with a localized message, keeping the original as the inner exception.
 * An AggregateException is flattened instead. Anything else is returned as is, including COM
 * errors with unmapped codes and a null input. Callers throw whatever comes back.
 */
using System;
using DataReviewerRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.DataReviewerRes;

namespace ArcGIS.Desktop.DataReviewer.Exceptions
{
  /// <summary>
  /// The exception that is thrown when a reviewer dataset is invalid.
  /// </summary>
  [System.Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/")]
  public sealed class InvalidReviewerDatasetException : Exception
  {
    /// <summary>
    /// Only the three-argument constructor assigns this. With the other constructors, ReviewerError
    /// keeps the enum's default value.
    /// </summary>
    private ServiceContracts.reviewerErrors _revError;
    internal InvalidReviewerDatasetException(string message)
      : base(message)
    {
    }

    internal InvalidReviewerDatasetException(string message, Exception inner)
      : base(message, inner)
    {
    }

    /// <summary>
    /// Records the reviewer error code but has no inner exception. The translator below uses the
    /// two-argument constructor instead, so translated exceptions do not carry a code here.
    /// </summary>
    internal InvalidReviewerDatasetException(string message, ServiceContracts.reviewerErrors error)
      : base(message)
    {
      ReviewerError = error;
    }

    internal ServiceContracts.reviewerErrors ReviewerError
    {
      get { return _revError; }
      set { _revError = value; }
    }
  }

  /// <summary>
  /// The exception that is thrown when a batch job is invalid.
  /// </summary>
  [System.Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/")]
  public sealed class InvalidBatchJobException : Exception
  {
    private string _batchjobFile;
    /// <summary>
    /// The batch job value is stored exactly as given and exposed read-only through
    /// InvalidBatchJob.
    /// </summary>
    internal InvalidBatchJobException(string message, string batchjob)
      : base(message)
    {
      _batchjobFile = batchjob;
    }

    /// <summary>
    /// Gets the batch job that is invalid.
    /// </summary>
    [System.Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/")]
    public string InvalidBatchJob
    {
      get { return _batchjobFile; }
    }
  }

  internal sealed class MissingReviewerField : Exception
  {
    internal MissingReviewerField(string message, Exception inner)
      : base(message, inner)
    {
    }
  }

  internal sealed class InvalidFeatureExtent : Exception
  {
    internal InvalidFeatureExtent(string message, Exception inner)
      : base(message, inner)
    {
    }
  }

  internal sealed class ExceptionHandler
  {
    public static Exception TranslateReviewerException(Exception e)
    {
      // COM errors and aggregate errors are the only kinds that get reshaped.
      if (e is System.Runtime.InteropServices.COMException)
      {
        // Only HRESULTs that equal a named reviewerErrors value reach the switch. Other COM errors
        // fall through to the final return unchanged.
        if (Enum.IsDefined(typeof(ServiceContracts.reviewerErrors), e.HResult))
        {
          switch ((ServiceContracts.reviewerErrors)e.HResult)
          {
            // Missing tables and an invalid workspace both map to the same invalid-workspace
            // message, so callers cannot tell the two apart except through the inner exception's
            // HResult.
            case ServiceContracts.reviewerErrors.E_REV_MISSINGTABLES:
            case ServiceContracts.reviewerErrors.E_REV_INVALIDWORKSPACE:
              {
                return new InvalidReviewerDatasetException(DataReviewerRes.InvalidReviewerWorkspace, e);
              }
            // An out-of-date workspace gets its own message but the same public exception type as
            // an invalid one.
            case ServiceContracts.reviewerErrors.E_REV_OUTOFDATEWORKSPACE:
              {
                return new InvalidReviewerDatasetException(DataReviewerRes.OutOfDateReviewerWorkspace, e);
              }
            // The missing-field and missing-extent cases produce internal exception types, which
            // code outside this assembly can only catch as Exception.
            case ServiceContracts.reviewerErrors.E_REV_MISSINGSESSIONFIELD:
              {
                return new MissingReviewerField(DataReviewerRes.MissingFieldInSessionTable, e);
              }
            case ServiceContracts.reviewerErrors.E_REV_NOFEATUREEXTENT:
              {
                return new InvalidFeatureExtent(DataReviewerRes.UnableToGetGeometryExtent, e);
              }
            // Defined codes without a case, like undefined ones, end at the final return with the
            // original exception.
            default:
              break;
          }
        }
      }
      else if (e is AggregateException)
      {
        // Flatten returns a new AggregateException whose inner exceptions contain no nested
        // AggregateExceptions.
        return (e as AggregateException).Flatten();
      }

      return e;
    }
  }
}
