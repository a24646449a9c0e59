using System;
using System.Runtime.InteropServices;
using ArcGIS.Core;
using ArcGIS.Desktop.Aviation;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class ExceptionHandlerTests
  {
    // Rule: only an aborted native call becomes a cancellation (keeping the COM error inside); any other is fatal.
    [Fact]
    public void OnlyAbortedCallTranslatesToCancellation()
    {
      var aborted = new COMException("stop", unchecked((int)0x80004004));
      Assert.True(ExceptionHandler.CanTranslate(aborted));
      Assert.Same(aborted, Assert.IsType<OperationCanceledException>(ExceptionHandler.Translate(aborted)).InnerException);

      var failed = new COMException("fail", unchecked((int)0x80004005));
      Assert.False(ExceptionHandler.CanTranslate(failed));
      Assert.IsType<FatalArcGISException>(ExceptionHandler.Translate(failed));
    }
  }
}
