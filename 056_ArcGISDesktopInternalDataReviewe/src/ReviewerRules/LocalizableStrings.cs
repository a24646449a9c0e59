/*
 * Holds fourteen fixed English labels for comparison operators: null and empty tests, equality,
 * ordering, and between tests. Because they are const fields, their text is copied into each
 * caller at compile time.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>The names the evaluate checks show for their comparison operators.</summary>
  internal static class LocalizableStrings
  {
    public const string IsNull = "Is null";
    public const string IsNotNull = "Is not null";
    public const string IsEmpty = "Is empty";
    public const string IsNotEmpty = "Is not empty";
    public const string IsEqualTo = "Is equal to";
    public const string IsNotEqualTo = "Is not equal to";
    public const string IsLessThan = "Is less than";
    public const string IsLessThanOrEqualTo = "Is less than or equal to";
    public const string IsGreaterThan = "Is greater than";
    public const string IsGreaterThanOrEqualTo = "Is greater than or equal to";
    /// <summary>
    /// The between labels come in four forms: inside or outside the range, each with the bounds
    /// either included or excluded.
    /// </summary>
    public const string IsBetweenIncludingBounds = "Is between (including bounds)";
    public const string IsBetweenExcludingBounds = "Is between (excluding bounds)";
    public const string IsNotBetweenIncludingBounds = "Is not between (including bounds)";
    public const string IsNotBetweenExcludingBounds = "Is not between (excluding bounds)";
  }
}
