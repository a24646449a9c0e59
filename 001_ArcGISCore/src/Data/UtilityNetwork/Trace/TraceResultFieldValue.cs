namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// A field value returned in a trace result, including an optional domain description.
  /// </summary>
  public sealed class TraceResultFieldValue : FieldValue
  {
    /// <summary>
    /// The base class holds name, type and value; only the domain description is added here, and it
    /// may be null when the field has no coded value domain.
    /// </summary>
    internal TraceResultFieldValue(string fieldName, FieldType fieldType, object value, string codedValueDomainDescription) : base(fieldName, fieldType, value)
    {
      CodedValueDomainDescription = codedValueDomainDescription;
    }

    /// <summary>
    /// If this value is part of a Coded Value Domain, the domain description to the value is here.
    /// </summary>
    public string CodedValueDomainDescription { get; }
  }
}
