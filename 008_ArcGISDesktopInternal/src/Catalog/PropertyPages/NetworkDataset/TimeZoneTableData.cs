/*
 * Row model for a time-zone table, with Decode building an entry from an encoded string. The
 * encoded form is a positive OID, optionally followed by the data link escape character and a
 * search key. Blank input yields the assumed-UTC entry with OID 0, which is the fallback.
 * Malformed input yields null. The static filters accept valid entries, and the second one also
 * accepts the fallback.
 */
using System;
using System.Globalization;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  public sealed class TimeZoneTableData {
    static char DataLinkEscapeParsingToken = '\u0010';//data link escape

    static TimeZoneTableData() {
      OrderedFilterPropertyNames = new[] { "WindowsId" };
    }

    internal TimeZoneTableData() {
      OID = 0;
      SearchKey = string.Empty;
      WindowsId = string.Empty;
      DisplayName = string.Empty;
    }

    public string WindowsId { get; set; }
    public string SearchKey { get; set; }
    public int OID { get; set; }
    public string DisplayName { get; set; }
    public string VerboseDisplayName {
      // For example, OID 5 with a non-blank SearchKey and DisplayName "Pacific" gives "5 -
      // Pacific".
      get {
        if (String.IsNullOrWhiteSpace(DisplayName)) {
          return String.Empty;
        }
        if (string.IsNullOrWhiteSpace(SearchKey)) {
          return DisplayName;
        }
        return $"{OID} - {DisplayName}";
      }
    }

    internal bool IsValid { get { return !String.IsNullOrWhiteSpace(WindowsId); } }
    /// <summary>
    /// Decode rejects parsed OIDs that are zero or less, so OID 0 comes only from the default
    /// constructor, such as the UTC entry.
    /// </summary>
    internal bool IsFallback { get { return (OID == 0); } }

    internal static string[] OrderedFilterPropertyNames { get; set; }

    internal static TimeZoneTableData Decode(string encodedString = null) {
      var thisIsTheZonePresentation = false;
      var shouldBeInvalid = false;

      var strOID = string.Empty;
      var strName = string.Empty;

      if (string.IsNullOrWhiteSpace(encodedString)) {
	thisIsTheZonePresentation = true;
      } else {
	string[] tokens = encodedString.Split(DataLinkEscapeParsingToken);
	switch (tokens.Length) {
	  case 1:
	    strOID = tokens[0];
	    strName = string.Empty;
	    break;
	  case 2:
	    strOID = tokens[0];
	    strName = tokens[1];
	    // A blank key after the separator is rejected, although a single token is accepted with an
	    // empty key.
	    if (String.IsNullOrWhiteSpace(strName)) {
	      shouldBeInvalid = true;
	    }
	    break;
	  default:
	    shouldBeInvalid = true;
	    break;
	}
      }

      var oid = 0;
      if (!shouldBeInvalid) {
	if (String.IsNullOrWhiteSpace(strOID)) {
	  shouldBeInvalid = true;
	} else {
	  // None rejects signs, whitespace and separators, so "+12" and " 12" fail, while "0" parses
	  // but is then rejected as not positive.
	  var parsingStyles = NumberStyles.None;
	  if (!int.TryParse(strOID, parsingStyles, CultureInfo.InvariantCulture, out var tmpOID)) {
	    shouldBeInvalid = true;
	  } else {
	    oid = tmpOID;
	    shouldBeInvalid = (oid <= 0);
	  }
	}
      }

      TimeZoneTableData tzi = null;

      if (thisIsTheZonePresentation) {
	tzi = new TimeZoneTableData() {
	  DisplayName = TravelAttributesPropertyPageViewRes.AssumedUTCTimeZoneDisplayValue
	};
      } else if (!shouldBeInvalid) {
	// Decoded entries have an empty WindowsId, so IsValid stays false until WindowsId is assigned.
	tzi = new TimeZoneTableData() {
	  OID = oid,
	  SearchKey = strName
	};
      }

      return tzi;
    }

    internal static bool IsValid_Item_Filter(object item) {
      if (!(item is TimeZoneTableData tzi)) {
	return false;
      }

      return tzi.IsValid;
    }

    internal static bool IsValid_Or_Fallback_Item_Filter(object item) {
      if (!(item is TimeZoneTableData tzi)) {
	return false;
      }

      // Same result as IsValid || IsFallback.
      return tzi.IsValid || tzi.OID == 0;
    }
  }
}
