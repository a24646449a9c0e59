using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A domain that allows the values between a minimum and a maximum.
  /// </summary>
  public sealed class RangeDomain : Domain
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    internal RangeDomain(IntPtr rangeDomainHandle) : base(rangeDomainHandle)
    {
    }

    /// <summary>The smallest value the domain allows.</summary>
    public object GetMinValue()
    {
      ValidateCall();
      try
      {
        return Interop.RangeDomain.RangeDomain_GetMinValue(Handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The largest value the domain allows.</summary>
    public object GetMaxValue()
    {
      ValidateCall();
      try
      {
        return Interop.RangeDomain.RangeDomain_GetMaxValue(Handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
