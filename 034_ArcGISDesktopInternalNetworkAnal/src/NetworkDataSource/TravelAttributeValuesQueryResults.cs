namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  /// <summary>
  ///  Query Results Structure for aggregate travel attribute values.
  /// </summary>
  public sealed class TravelAttributeValuesQueryResults
  {
    #region Public Constructors
    /// <summary>
    ///  Instantiate a new empty query results instance.
    /// </summary>
    public TravelAttributeValuesQueryResults()
    {
      Initialize();
    }
    #endregion Public Constructors

    #region Internal Members
    /// <summary>
    /// Both arrays may be null, as the parameterless constructor leaves them; callers must check
    /// before reading.
    /// </summary>
    internal void Initialize(string[] standardItemValues = null, string[] oppositeItemValues = null)
    {
      StandardItemValues = standardItemValues;
      OppositeItemValues = oppositeItemValues;
    }

    internal TravelAttributeValuesQueryResults Clone()
    {
      // The arrays are copied so the clone and the source do not share them; the strings in them
      // are immutable, so a shallow copy is enough.
      var taValuesQueryResultsClone = new TravelAttributeValuesQueryResults();
      taValuesQueryResultsClone.Initialize(
        StandardItemValues?.Clone() as string[]
      , OppositeItemValues?.Clone() as string[]
      );
      return taValuesQueryResultsClone;
    }
    #endregion Internal Members

    #region Public Properties
    /// <summary>
    ///  The Logical Sum of Values, over all network sources, of each corresponding item.
    /// </summary>
    public string[] StandardItemValues { get; private set; }

    /// <summary>
    ///  The Logical Sum of Values, over all network sources, of each corresponding item.
    /// </summary>
    /// <remarks>
    ///  Only defined when queried by elements/locations along directed edge network sources.
    /// </remarks>
    public string[] OppositeItemValues { get; private set; }
    #endregion Public Properties
  }
}
