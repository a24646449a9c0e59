/*
 * Wraps each (name, code) pair in a CodedValueDomain.CodedValue, keeping the pairs' order, and
 * builds the domain from them with its name and description.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Editing.Attributes;

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
  /// <summary>Makes coded value domains for callers outside the editing assembly.</summary>
  public static class CodedValueDomainUtil
  {
    public static CodedValueDomain CreateCodedValueDomain(string name, string description, IEnumerable<(string name, object code)> codedValues)
    {
      // A null codedValues sequence is passed on as null, not as an empty sequence.
      return new CodedValueDomain(name, description, codedValues?.Select(cv => new CodedValueDomain.CodedValue(cv.name, cv.code)));
    }
  }
}
