using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>A domain of a field's values in the CIM schema's form.</summary>
  [XmlInclude(typeof(CodedValueDomain))]
  [XmlInclude(typeof(RangeDomain))]
  public abstract class Domain
  {
    /// <summary>The name of the domain.</summary>
    public string DomainName { get; set; }

    /// <summary>The description of the domain.</summary>
    public string Description { get; set; }

    /// <summary>The owner of the domain.</summary>
    public string Owner { get; set; }

    /// <summary>The type of the values of the domain.</summary>
    public ArcGIS.Core.CIM.esriFieldType FieldType { get; set; }
  }

  /// <summary>A domain of coded values, in their order.</summary>
  public sealed class CodedValueDomain : Domain
  {
    /// <summary>The codes and their names.</summary>
    public CodedValue[] CodedValues { get; set; }
  }

  /// <summary>A code of a coded value domain and its name.</summary>
  public sealed class CodedValue
  {
    /// <summary>The name of the code.</summary>
    public string Name { get; set; }

    /// <summary>The code.</summary>
    public object Code { get; set; }
  }

  /// <summary>A domain of the values between a minimum and a maximum.</summary>
  public sealed class RangeDomain : Domain
  {
    /// <summary>The least value.</summary>
    public object MinValue { get; set; }

    /// <summary>The greatest value.</summary>
    public object MaxValue { get; set; }
  }
}
