using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using Xunit;

namespace Tests.ArcGISCore
{
  // A native data store error reaches callers as an exception that carries the store's message.
  public class DataStoreErrorTests
  {
    // The data store's own codes come under the interface facility: 0x80040202 is code 514.
    private const int IndexOutOfRange = unchecked((int)0x80040202);

    [Fact]
    public void StoreErrorBecomesGeodatabaseExceptionWithItsMessage()
    {
      var native = new COMException("native text", IndexOutOfRange);

      GeodatabaseException translated = GeodatabaseExceptionUtil.TranslateException(native);

      Assert.Equal("The index passed was not within the valid range.", translated.Message);
      Assert.Same(native, translated.InnerException);
    }

    // A system HRESULT keeps its own message even when its low bits match a store code.
    [Fact]
    public void SystemErrorKeepsTheNativeMessage()
    {
      var native = new COMException("native text", unchecked((int)0x80070202));

      GeodatabaseException translated = GeodatabaseExceptionUtil.TranslateException(native);

      Assert.Equal("native text", translated.Message);
    }

    // A web service error becomes a ServiceException with the service's message; a store error
    // passed to the same translator goes on to the geodatabase translation.
    [Fact]
    public void ServiceErrorsAreToldFromStoreErrors()
    {
      var cancelled = new COMException("native text", unchecked((int)0x80040901));
      var featureClassNotFound = new COMException("native text", unchecked((int)0x80040401));

      var service = Assert.IsType<ServiceException>(ServiceExceptionUtil.TranslateException(cancelled));
      Assert.Equal("AGS Connection Dialog Cancelled.", service.Message);
      var store = Assert.IsType<GeodatabaseException>(ServiceExceptionUtil.TranslateException(featureClassNotFound));
      Assert.Equal("The feature class was not found.", store.Message);
    }

    [Fact]
    public void UnknownStoreCodeIsNamedInTheDetailedError()
    {
      Assert.Equal("The index passed was not within the valid range.", GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(514));
      Assert.Contains("65000", GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(65000));
    }
  }
}
