/*
 * Ribbon button that opens the Extract Locations From Text tool dialog with its search options
 * preset. The locals are packed in tool order by MakeValueArray and passed to OpenToolDialog,
 * which places each value by position. The preset values match the document-extraction button;
 * only the first input and the tool name differ. Nothing is kept between clicks.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class ExtractLocationsFromTextButton : Button
    {
        protected override void OnClick()
        {

            // The text to scan, the output feature class and the anchor time start blank, leaving
            // those for the user to fill in.
            object inputText = "";            
            object outputFeatureClass = "";        
            object anchorTime = "";            
            object ddLatLon = "FIND_DD_LATLON";            
            object ddXyDeg = "FIND_DD_XYDEG";            
            object ddXyPlain = "FIND_DD_XYPLAIN";            
            object dmLatLon = "FIND_DM_LATLON";            
            object dmXyMin = "FIND_DM_XYMIN";            
            object dmsLatLon = "FIND_DMS_LATLON";            
            object dmsXySec = "FIND_DMS_XYSEC";            
            object dmsXySep = "FIND_DMS_XYSEP";            
            object utmMainWorld = "FIND_UTM_MAINWORLD";            
            // Of the coordinate patterns, only the north and south polar UTM and MGRS ones use
            // DONT_FIND_; all other patterns are searched for.
            object utmNorthPolar = "DONT_FIND_UTM_NORTHPOLAR";            
            object utmSouthPolar = "DONT_FIND_UTM_SOUTHPOLAR";            
            object mgrsMainWorld = "FIND_MGRS_MAINWORLD";            
            object mgrsNorthPolar = "DONT_FIND_MGRS_NORTHPOLAR";            
            object mgrsSouthPolar = "DONT_FIND_MGRS_SOUTHPOLAR";            
            object decimalMark = "USE_DOT_DECIMAL_MARK";            
            object coordinateOrder = "PREFER_LATLON";            
            // The spatial reference is one WKT-style string for GCS_WGS_1984 with its domain and
            // tolerance values appended, and it fills a single parameter slot.
            object spatialReference = "GEOGCS['GCS_WGS_1984',DATUM['D_WGS_1984',SPHEROID['WGS_1984',6378137.0,298.257223563]],PRIMEM['Greenwich',0.0],UNIT['Degree',0.0174532925199433]];-400 -400 11258999068426.2;-100000 10000;-100000 10000;8.98315284119521E-09;0.001;0.001;IsHighPrecision";            
            object customLocations = "";            
            object fuzzyMatching = "DONT_USE_FUZZY";            
            // Empty slots keep the positional layout intact; deleting or reordering them would put
            // later values such as the date options into the wrong fields.
            object optionalValue1 = "";            
            object optionalValue2 = "";            
            object dateMonthName = "FIND_DATE_MONTHNAME";            
            object dateMonthDayYear = "FIND_DATE_M_D_Y";            
            object dateYearMonthDay = "FIND_DATE_YYYYMMDD";            
            object dateShortYearMonthDay = "FIND_DATE_YYMMDD";            
            object dateYearJulianDay = "FIND_DATE_YYJJJ";           
            object optionalValue3 = "";            
            object optionalValue4 = "";            
            object optionalValue5 = "";            
            object optionalValue6 = "";            
            object optionalValue7 = "";            
            object optionalValue8 = "";            
            // Both text-length values are given as the string "254".
            object preTextLength = "254";            
            object postTextLength = "254";            
            object coordinateFormat = "STD_COORD_FMT_DD";    
                                  
            // The order here defines which dialog field gets which value, so any new parameter
            // must be inserted at its exact tool position.
            System.Collections.Generic.IReadOnlyList<String> parameters =
            Geoprocessing.MakeValueArray(inputText, outputFeatureClass, anchorTime, ddLatLon, ddXyDeg, ddXyPlain, dmLatLon, dmXyMin, 
            dmsLatLon, dmsXySec, dmsXySep, utmMainWorld, utmNorthPolar, utmSouthPolar, mgrsMainWorld, mgrsNorthPolar, mgrsSouthPolar, decimalMark, 
            coordinateOrder, spatialReference, customLocations, fuzzyMatching, optionalValue1, optionalValue2, dateMonthName, dateMonthDayYear, dateYearMonthDay, dateShortYearMonthDay, 
            dateYearJulianDay, optionalValue3, optionalValue4, optionalValue5, optionalValue6, optionalValue7, optionalValue8, preTextLength, postTextLength, coordinateFormat); 
            Geoprocessing.OpenToolDialog("conversion.ExtractLocationsText", parameters);
        }
    }
}
