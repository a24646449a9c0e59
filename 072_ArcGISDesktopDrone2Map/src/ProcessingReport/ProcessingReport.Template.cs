/*
 * Renders the report contents as one HTML page and returns it as a string. TransformText clears
 * the GenerationEnvironment buffer, picks the page direction from the settings, writes the head,
 * then makes a fixed sequence of WriteSection and WriteFigure calls, so the order of headings on
 * the page is the order of those calls. Each of those helpers writes nothing when its input is
 * empty. Field values go through FormatValue, which encodes text through Encode but passes through
 * images and descriptions as raw HTML.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Internal.Drone2Map;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// The report's text template: one HTML page with a section for each part of the report
    /// contents, each a table of the section's fields, and the report's images.
    /// </summary>
    public partial class ProcessingReport
    {
        public virtual string TransformText()
        {
            // Clearing the buffer keeps text from an earlier call out of this page.
            GenerationEnvironment = null;
            var contents = ReportContents;
            var settings = contents.Settings as ObservableDynamicObject;
            // The page is right-to-left only when the settings are a dynamic object with an IsRTL
            // member holding the boolean true. A missing member, other settings types, or a string
            // such as "true" all give ltr.
            bool isRTL = settings != null && settings.HasDynamicMember("IsRTL") && settings["IsRTL"] is true;

            WriteLine("<!DOCTYPE html>");
            WriteLine($"<html dir=\"{(isRTL ? "rtl" : "ltr")}\">");
            WriteLine("<head><meta charset=\"utf-8\" />");
            WriteLine($"<title>{Encode(ProcessingReportStrings.ProcessingReport)}</title>");
            WriteLine("<style>body{font-family:Segoe UI,Arial,sans-serif;margin:24px;} table{border-collapse:collapse;margin-bottom:16px;} " +
                "td,th{border:1px solid #ccc;padding:4px 8px;text-align:start;} img.flag{width:16px;height:16px;} img.figure{max-width:100%;}</style>");
            WriteLine("</head><body>");
            WriteLine($"<h1>{Encode(ProcessingReportStrings.ProcessingReport)}</h1>");

            WriteSection(ProcessingReportStrings.ProjectSummary, contents.SummaryInfo);
            WriteSection(ProcessingReportStrings.CloserLook, contents.CloserLookInfo);
            WriteSection(ProcessingReportStrings.ImageAdjustment, contents.AdjustImagesStepInfo);
            WriteSection(ProcessingReportStrings.TiePoints, contents.TiePointInfo);
            WriteSection(ProcessingReportStrings.NumberOfTiePoints, contents.FoldsInfo);
            WriteFigure(ProcessingReportStrings.TiePointReprojectionError, contents.TiePointErrorSVG, null);
            // Each camera gets its own table under the same heading. An empty collection writes no
            // camera sections.
            foreach (var camera in contents.OptimizedCameraCalibrationInfo)
                WriteSection(ProcessingReportStrings.OptimizedCameraParameters, camera);
            WriteSection(ProcessingReportStrings.ImagePositioningDeviations, contents.ImagePositioningDeviations);
            WriteSection(ProcessingReportStrings.StandardDeviation, contents.ImagePositionStandardDeviation);
            WriteSection(ProcessingReportStrings.StandardDevExterior, contents.ExteriorPositionStandardDeviation);
            WriteFigure(ProcessingReportStrings.AdjustedImagePositions, contents.PositionsImageHTML, null);
            WriteFigure(ProcessingReportStrings.CrossMatches, contents.MatchesImageHTML, contents.MatchesLegendImageHTML);
            WriteFigure(ProcessingReportStrings.ImageOverlap, contents.OverlapMapImageHTML, contents.OverlapMapLegendImageHTML);
            WriteSection(ProcessingReportStrings.GeolocationDetails, contents.ControlPointInfo);
            WriteSection(ProcessingReportStrings.GroundControlPoints, contents.ControlInfo);
            WriteSection(ProcessingReportStrings.Checkpoints, contents.CheckPointInfo);
            WriteSection(ProcessingReportStrings.DenseMatching, contents.DensificationInfo);
            WriteSection(ProcessingReportStrings.SystemInformation, contents.SystemInformation);
            WriteSection(ProcessingReportStrings.CoordinateInfo, contents.CoordinateSystemInformation);
            WriteSection(ProcessingReportStrings.ProductOptions2D, contents.ProductSettings2D);
            WriteSection(ProcessingReportStrings.ProductOptions3D, contents.ProductSettings3D);
            WriteSection(ProcessingReportStrings.ProjectSettings, contents.ProjectInfo);

            WriteLine("</body></html>");
            return GenerationEnvironment.ToString();
        }

        /// <summary>
        /// Writes a section as a table of its fields in the order they were set. A section that is
        /// not a dynamic object or has no fields is left out.
        /// </summary>
        private void WriteSection(string title, object section)
        {
            // A null section fails this pattern as well, so it is skipped the same way as an empty
            // one.
            if (section is not ObservableDynamicObject info || info.DynamicMemberNames.Count == 0)
                return;
            WriteLine($"<h2>{Encode(title)}</h2>");
            WriteLine("<table>");
            foreach (var name in info.DynamicMemberNames)
                WriteLine($"<tr><th>{Encode(name)}</th><td>{FormatValue(name, info[name])}</td></tr>");
            WriteLine("</table>");
        }

        /// <summary>
        /// The legend is only written after an image, and a legend without an image is dropped.
        /// Both strings go into src without encoding.
        /// </summary>
        private void WriteFigure(string title, string image, string legend)
        {
            if (string.IsNullOrEmpty(image))
                return;
            WriteLine($"<h2>{Encode(title)}</h2>");
            WriteLine($"<img class=\"figure\" src=\"{image}\" />");
            if (!string.IsNullOrEmpty(legend))
                WriteLine($"<img class=\"figure\" src=\"{legend}\" />");
        }

        /// <summary>
        /// Images (data URIs and links, as the report's flags are) become img tags; descriptions,
        /// which the contents build as HTML with help links, are written as they are; lists are
        /// joined; everything else is encoded text.
        /// </summary>
        internal static string FormatValue(string name, object value)
        {
            // Case order decides the result. The image test comes before the description test, so
            // a description field whose text starts with "http" becomes an img tag. All string
            // cases come before IEnumerable, because a string is itself enumerable and would
            // otherwise be split into characters joined by commas.
            switch (value)
            {
                case null:
                    return string.Empty;
                case string text when text.StartsWith("data:", StringComparison.OrdinalIgnoreCase)
                    || text.StartsWith("http", StringComparison.OrdinalIgnoreCase):
                    return $"<img class=\"flag\" src=\"{text}\" />";
                case string text when name.EndsWith("Desc", StringComparison.Ordinal) || name.EndsWith("Description", StringComparison.Ordinal):
                    return text;
                case string text:
                    return Encode(text);
                case bool flag:
                    return Encode(flag ? ProcessingReportStrings.Yes : ProcessingReportStrings.No);
                // Items are formatted recursively under the same field name, so a list of true and
                // false reads "Yes, No", and nested lists are flattened into one comma-separated
                // run.
                case IEnumerable items:
                    return string.Join(", ", items.Cast<object>().Select(x => FormatValue(name, x)));
                default:
                    // Numbers use the current culture, so 1.5 may appear as "1,5" on a machine
                    // with a comma decimal separator.
                    return Encode(Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// A null string is encoded as empty text rather than passed to HtmlEncode.
        /// </summary>
        private static string Encode(string text) => WebUtility.HtmlEncode(text ?? string.Empty);
    }
}
