/*
 * Two independent two-bit groups flag local or UTC time, one for general time inputs and one for
 * independent date-time fields.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [Flags]
  public enum NATimeReferenceUsageFlag
  {
    Undefined = 0x0000,
    None = Undefined,
    GeneralTimeInputsAreLocal = 0x0001,
    GeneralTimeInputsAreUTC = 0x0002,
    /// <summary>
    /// Masking 0x0006 with this 0x3 mask leaves 0x2, which is UTC.
    /// </summary>
    GeneralTimeInputsBitMask = GeneralTimeInputsAreLocal | GeneralTimeInputsAreUTC,
    IndependentInputDateTimeFieldsAreLocal = 0x0004,
    IndependentInputDateTimeFieldsAreUTC = 0x0008,
    IndependentInputDateTimeFieldsBitMask = IndependentInputDateTimeFieldsAreLocal | IndependentInputDateTimeFieldsAreUTC
  }
}
