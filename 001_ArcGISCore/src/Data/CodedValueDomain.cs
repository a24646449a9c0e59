using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A domain that lists the allowed codes, each with its name.
  /// </summary>
  public sealed class CodedValueDomain : Domain
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    internal CodedValueDomain(IntPtr codedValueDomainHandle) : base(codedValueDomainHandle)
    {
    }

    /// <summary>
    /// The codes and their names, sorted by code.
    /// </summary>
    public SortedList<object, string> GetCodedValuePairs()
    {
      ValidateCall();
      try
      {
        string[] names;
        object[] codes = Interop.CodedValueDomain.CodedValueDomain_GetCodesAndNames(Handle, out names);
        var pairs = new SortedList<object, string>(codes?.Length ?? 0);
        for (int i = 0; codes != null && i < codes.Length; i++)
          pairs.Add(codes[i], names[i]);
        return pairs;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The name of a code, or null when the domain has no such code.</summary>
    public string GetName(object value)
    {
      ValidateCall();
      try
      {
        return Interop.CodedValueDomain.CodedValueDomain_GetName(Handle, value);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The code of a name, or null when the domain has no such name.</summary>
    public object GetCodedValue(string name)
    {
      ValidateCall();
      try
      {
        return Interop.CodedValueDomain.CodedValueDomain_GetValue(Handle, name);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
