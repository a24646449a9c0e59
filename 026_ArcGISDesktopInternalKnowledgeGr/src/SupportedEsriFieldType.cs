namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Field types a graph property may take. The numbers are the field type codes, since
    /// callers cast a field type straight to this enum.
    /// </summary>
    public enum SupportedEsriFieldType
    {
        SmallInteger = 0,
        Integer = 1,
        Single = 2,
        Double = 3,
        String = 4,
        Date = 5,
        eSupportedFieldTypeGeometry = 7,
        Guid = 10,
        GlobalID = 11,
        BigInteger = 13,
        DateOnly = 14,
        TimeOnly = 15,
        TimestampOffset = 16
    }
}
