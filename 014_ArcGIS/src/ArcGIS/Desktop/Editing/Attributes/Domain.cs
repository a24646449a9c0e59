using System.Collections.Generic;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>
  /// A domain that the desktop keeps for values that live outside a geodatabase (for example a
  /// workflow job's extended properties): its name and description, and in subclasses the values
  /// it allows.
  /// </summary>
  public abstract class Domain
  {
    internal Domain(string name, string description)
    {
      Name = name;
      Description = description;
    }

    public string Name { get; }

    public string Description { get; }
  }

  /// <summary>A domain whose values are a fixed list of codes, each with a name; kept in the order given.</summary>
  public class CodedValueDomain : Domain
  {
    /// <summary>One allowed value: the code stored and the name shown.</summary>
    public class CodedValue
    {
      internal CodedValue(string name, object code)
      {
        Name = name;
        Code = code;
      }

      public string Name { get; }

      public object Code { get; }
    }

    internal CodedValueDomain(string name, string description, IEnumerable<CodedValue> codedValues) : base(name, description)
    {
      CodedValues = new List<CodedValue>(codedValues ?? new CodedValue[0]);
    }

    public IReadOnlyList<CodedValue> CodedValues { get; }
  }
}
