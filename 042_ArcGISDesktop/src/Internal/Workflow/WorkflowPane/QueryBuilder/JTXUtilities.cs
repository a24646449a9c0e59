using System;
using System.Windows;
using System.Globalization;
using System.Windows.Forms;
using ArcGIS.Desktop.Internal.Workflow.Models;
using esriConnectionDBMS = ArcGIS.Desktop.Internal.Catalog.PropertyPages.ProjectItemPropertyPage.esriConnectionDBMS;


namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// Writes and reads DBMS-specific date literals; a negative connection type means no DBMS is
    /// known.
    /// </summary>
    internal static class JTXUtilities
    {
        #region public methods
        /// <summary>
        /// Formats as MM-dd-yyyy HH:mm:ss, e.g. 1 February 2020 13:05 gives 02-01-2020 13:05:00;
        /// the colon is always a colon, whatever the culture. With no DBMS the value's own ToString text
        /// comes back unquoted.
        /// </summary>
        public static string GenerateDBMSDate(int connectionType, DateTime dtValue)
        {
            // If DBMS isn't available, then just send back what was sent in
            if (connectionType < 0)
                return dtValue.ToString();


            String strDateString = dtValue.ToString("MM-dd-yyyy");
            String strTimeString = dtValue.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

            return GenerateDBMSDate(connectionType, strDateString + " " + strTimeString);

        }

        /// <summary>
        /// Oracle gets TO_DATE('…', 'MM-DD-YYYY HH24:MI:SS'), Informix and DB2 get date('…'), and
        /// every other type plain quotes.
        /// </summary>
        public static string GenerateDBMSDate(int connectionType, string strDateTime)
        {
            // If DBMS isn't available, then just send back what was sent in
            if (connectionType < 0)
                return strDateTime;

            //
            // Generated the DBMS specific date type
            //
            esriConnectionDBMS DBMSType = (esriConnectionDBMS)connectionType;
            string strDBMSDateType = "";

            switch (DBMSType)
            {
                case esriConnectionDBMS.esriDBMS_Oracle:
                    strDBMSDateType = String.Format("TO_DATE('{0}', 'MM-DD-YYYY HH24:MI:SS')", strDateTime);
                    break;
                case esriConnectionDBMS.esriDBMS_Informix:
                case esriConnectionDBMS.esriDBMS_DB2:
                    strDBMSDateType = String.Format("date('{0}')", strDateTime);
                    break;
                case esriConnectionDBMS.esriDBMS_SQLServer:
                case esriConnectionDBMS.esriDBMS_PostgreSQL:	// postgres is weird  in that the datetime format itself is the same for all databases
                case esriConnectionDBMS.esriDBMS_Unknown:
                default:
                    strDBMSDateType = String.Format("'{0}'", strDateTime);
                    break;
            }

            return strDBMSDateType;
        }

        /// <summary>
        /// Reverses GenerateDBMSDate. The offset skips the wrapper: 9 for TO_DATE(', 6 for date(',
        /// 1 for the opening quote; 19 is the length of MM-dd-yyyy HH:mm:ss. Shorter input makes
        /// Substring throw outside the try, so the exception reaches the caller.
        /// </summary>
        public static DateTime GenerateDateString(int connectionType, string strDBMSDateTime, bool bFullFormat)
        {
            // If DBMS isn't available, then just send back what was sent in
            if (connectionType < 0)
            {
                // With no DBMS any text .NET can parse is accepted; anything else becomes the
                // current time instead of failing.
                try
                {
                    // I'm doing this because the date might not be in the right format that .NET is looking for.
                    // Don't blow up the loading since it is simply a convenience thing.
                    return DateTime.Parse(strDBMSDateTime);
                }
                catch (Exception)
                {
                    return DateTime.Now;
                }
            }

            //
            // Strip off the quote and remove the DBMS-specific function.
            //	Assumption: despite of DBMS conversion, the standard fmt of 
            //	SQL is 'MM-DD-YYYY HH:mm:ss' including the quotes on the start 
            //	and the end.
            //
            string strCleanDateTimeStr = "";
            if (bFullFormat)
            {
                switch ((esriConnectionDBMS)connectionType)
                {
                    case esriConnectionDBMS.esriDBMS_Oracle:
                        strCleanDateTimeStr = strDBMSDateTime.Substring(9, 19);
                        break;
                    case esriConnectionDBMS.esriDBMS_Informix:
                    case esriConnectionDBMS.esriDBMS_DB2:
                        strCleanDateTimeStr = strDBMSDateTime.Substring(6, 19);
                        break;
                    case esriConnectionDBMS.esriDBMS_SQLServer:
                    case esriConnectionDBMS.esriDBMS_PostgreSQL:
                    case esriConnectionDBMS.esriDBMS_Unknown:
                    default:
                        strCleanDateTimeStr = strDBMSDateTime.Substring(1, 19);
                        break;
                }
            }
            else
            {
                strCleanDateTimeStr = strDBMSDateTime.Substring(1, 19);
            }

            //
            //	Once DBMS key words are removed we create the DateTimeFormatInfo
            //	so that the date is parsed correctly in .Net format
            //
            try
            {
                // The patterns put month before day regardless of the current culture; text that
                // still fails to parse becomes the current time.
                System.Globalization.DateTimeFormatInfo dateInfo = new DateTimeFormatInfo();
                dateInfo.ShortDatePattern = "MM-dd-yyyy";
                dateInfo.ShortTimePattern = "HH:mm:ss";

                return DateTime.Parse(strCleanDateTimeStr, dateInfo);
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }

        #endregion
    }
}
