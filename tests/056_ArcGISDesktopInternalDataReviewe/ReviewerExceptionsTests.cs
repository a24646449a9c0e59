/*
 * Checks that TranslateReviewerException maps a COMException whose HResult is a reviewer error
 * code with its own exception type to that exception, carrying the resource message and keeping
 * the original error. Any other error comes back as the same instance, and nested aggregate
 * exceptions are flattened.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.DataReviewer.Exceptions;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using Xunit;

#pragma warning disable ELRAVO40

namespace Tests.ArcGISDesktopDataReviewer
{
  // The reviewer workspace and table calls hand the engine's COM errors through the exception
  // handler, which turns the reviewer's own error codes into the reviewer exceptions.
  public class ReviewerExceptionsTests
  {
    [Fact]
    public void ReviewerErrorCodesBecomeReviewerExceptionsKeepingTheEngineError()
    {
      // The HResult is the reviewer error code cast from the enum, which is what the handler
      // matches on.
      var invalid = new COMException("engine", (int)ServiceContracts.reviewerErrors.E_REV_INVALIDWORKSPACE);
      var translated = ExceptionHandler.TranslateReviewerException(invalid);
      var dataset = Assert.IsType<InvalidReviewerDatasetException>(translated);
      Assert.Equal(DataReviewerRes.InvalidReviewerWorkspace, dataset.Message);
      // The original COM error remains as InnerException, so the engine's own message is kept.
      Assert.Same(invalid, dataset.InnerException);

      var outOfDate = new COMException("engine", (int)ServiceContracts.reviewerErrors.E_REV_OUTOFDATEWORKSPACE);
      Assert.Equal(DataReviewerRes.OutOfDateReviewerWorkspace, ExceptionHandler.TranslateReviewerException(outOfDate).Message);

      var noExtent = new COMException("engine", (int)ServiceContracts.reviewerErrors.E_REV_NOFEATUREEXTENT);
      Assert.IsType<InvalidFeatureExtent>(ExceptionHandler.TranslateReviewerException(noExtent));
    }

    [Fact]
    public void OtherErrorsComeBackAsTheyWere()
    {
      // A reviewer code without its own exception, and a COM error of another source.
      var missingWorkspace = new COMException("engine", (int)ServiceContracts.reviewerErrors.E_REV_MISSINGWORKSPACE);
      // The same instance comes back, not a wrapper.
      Assert.Same(missingWorkspace, ExceptionHandler.TranslateReviewerException(missingWorkspace));
      var other = new COMException("engine", unchecked((int)0x80004005));
      Assert.Same(other, ExceptionHandler.TranslateReviewerException(other));

      // The outer aggregate holds an inner aggregate plus an ArgumentException; flattening leaves
      // the two leaf exceptions.
      var nested = new AggregateException(new AggregateException(new InvalidOperationException("a")), new ArgumentException("b"));
      var flattened = Assert.IsType<AggregateException>(ExceptionHandler.TranslateReviewerException(nested));
      Assert.Equal(2, flattened.InnerExceptions.Count);
      Assert.DoesNotContain(flattened.InnerExceptions, e => e is AggregateException);
    }
  }
}
