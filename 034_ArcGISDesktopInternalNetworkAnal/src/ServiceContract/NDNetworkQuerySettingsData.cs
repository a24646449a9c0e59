/*
 * Carries network query settings across COM: the travel mode source type, its name or context XML,
 * a temporal flag, and a date-time, along with the fields named Out. The flags are 16-bit shorts,
 * not bools, and the text is marshalled as a BSTR.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NDNetworkQuerySettingsData
  {
    #region members for esriNetworkAnalysis.INDNetworkQuerySettingsData
    [MarshalAs(UnmanagedType.I4)]
    public int TravelModeContextSourceType;
    [MarshalAs(UnmanagedType.BStr)]
    public string TravelModeNameOrContextXML;
    [MarshalAs(UnmanagedType.I2)]
    public short IsTemporalQueryFlag;
    public DateTime ExtendedDateTime;
    [MarshalAs(UnmanagedType.I2)]
    public short HintIsGeoLocalQueryFlag;
    [MarshalAs(UnmanagedType.I2)]
    public short HasQueryResultsTimeStampDataFlag;
    [MarshalAs(UnmanagedType.I2)]
    public short OutIsGeoLocalQueryFlag;
    public DateTime OutQueryCalendarDateTime;
    public DateTime OutTimeStampOfQuery;
    #endregion
  }
}
