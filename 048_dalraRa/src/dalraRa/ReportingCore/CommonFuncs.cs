/*
 * Holds two helpers around the Renderer. One sets or clears the static report date
 * Renderer.CurrentDate from a string, and the other returns the format names a caller can request.
 */
using System;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    public class CommonFuncs
    {
        /// <summary>
        /// Null, empty or unparsable text clears Renderer.CurrentDate to null instead of throwing.
        /// DateTime.Parse reads the text with the current culture, so the same string can parse
        /// differently on machines with different regional settings.
        /// </summary>
        public void SetCurrentDate(String strDate)
        {
            if (strDate == null || strDate.Length == 0)
            {
                Renderer.CurrentDate = null;
            }
            else
            {
                try
                {
                    Renderer.CurrentDate = DateTime.Parse(strDate);
                }
                catch (System.Exception)
                {
                    Renderer.CurrentDate = null;
                }
            }
        }

        /// <summary>
        /// Returns a new array on each call, so callers may change it freely. "excel" and "xlsx"
        /// both reach the same Excel writer in Renderer.CreateReport.
        /// </summary>
        public String[] GetSupportedReportFormats()
        {
            String[] formats = { Renderer.PdfFormat, 
                                 Renderer.ExcelFormat2, 
                                 Renderer.ExcelFormat, 
                                 Renderer.HtmlFormat,
                                 Renderer.ZipFormat,
                                 Renderer.CsvFormat,
                                 Renderer.XmlFormat,
                                 Renderer.SimplifiedXmlFormat,
                                 Renderer.StrippedExcelFormat,
                                 Renderer.PagxFormat
                               };

            return formats;
        }
    }

}
