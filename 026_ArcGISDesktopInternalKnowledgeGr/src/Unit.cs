/*
 * Units with localized captions, converted through LocalizedEnumTypeConverter, where every member
 * except Unknown carries an explicit integer code.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum Unit
  {
    /// <summary>
    /// Unknown is first with no explicit value, so it is 0 and is what a default-initialized Unit
    /// holds.
    /// </summary>
    [LocalizedCaption(Token = "Ltp_UnitUnknown")]
    Unknown,
    /// <summary>
    /// Codes are set explicitly and are not in size order; for example, Meters is 9001 and
    /// Kilometers is 9036, but Decimeters is 109005. Do not compare or sort units by numeric value,
    /// and keep existing codes unchanged.
    /// </summary>
    [LocalizedCaption(Token = "Ltp_UnitKilometers")]
    Kilometers = 9036,
    [LocalizedCaption(Token = "Ltp_UnitMeters")]
    Meters = 9001,
    [LocalizedCaption(Token = "Ltp_UnitDecimeters")]
    Decimeters = 109005,
    [LocalizedCaption(Token = "Ltp_UnitCentimeters")]
    Centimeters = 1033,
    [LocalizedCaption(Token = "Ltp_UnitMillimeters")]
    Millimeters = 1025,
    [LocalizedCaption(Token = "Ltp_UnitInternationalNauticalMiles")]
    InternationalNauticalMiles = 9030,
    [LocalizedCaption(Token = "Ltp_UnitStatuteMiles")]
    StatuteMiles = 9093,
    [LocalizedCaption(Token = "Ltp_UnitInternationalYards")]
    InternationalYards = 9096,
    [LocalizedCaption(Token = "Ltp_UnitInternationalFeet")]
    InternationalFeet = 9002,
    [LocalizedCaption(Token = "Ltp_UnitInternationalInches")]
    InternationalInches = 109008,
    [LocalizedCaption(Token = "Ltp_UnitUsSurveyNauticalMiles")]
    UsSurveyNauticalMiles = 109012,
    [LocalizedCaption(Token = "Ltp_UnitUsSurveyMiles")]
    UsSurveyMiles = 9035,
    [LocalizedCaption(Token = "Ltp_UnitUsSurveyYards")]
    UsSurveyYards = 109002,
    [LocalizedCaption(Token = "Ltp_UnitUsSurveyFeet")]
    UsSurveyFeet = 9003,
    [LocalizedCaption(Token = "Ltp_UnitUsSurveyInches")]
    UsSurveyInches = 109009,
    [LocalizedCaption(Token = "Ltp_UnitDecimalDegrees")]
    DecimalDegrees = 9102,
  }
}
