/*
 * Wraps a native PDF export library in a managed class that holds one native exporter handle and
 * forwards each instance call to the matching P/Invoke entry point, passing that handle as the
 * first argument. The handle is given to the protected constructor, so instances come from derived
 * types, and Dispose hands it to DeleteExporter. Font, colour and line width are set through calls
 * that carry no shape, so the wrapper itself keeps none of that state; the handle is the only
 * thing it stores. A few static imports take no handle and act on the library as a whole or
 * convert files directly.
 */
using dalraRa.ReportingCoreBase;
using System;
using System.Runtime.InteropServices;

namespace dalraRa.ReportingCore
{
    #region BeagleExporter
    /// <summary>
    /// Beagle PDF exporter wrapper
    /// </summary>
    internal class BeagleExporter : IDisposable
    {
        /// <summary>
        /// InitLib and TerminateLib take no handle and are public and static, so they apply to the
        /// library rather than to one exporter.
        /// </summary>
        [DllImport("BeaglePdfExporter", EntryPoint = "InitLib")]
        public static extern void InitLib();

        [DllImport("BeaglePdfExporter", EntryPoint = "TerminateLib")]
        public static extern void TerminateLib();

        /// <summary>
        /// CharSet.Unicode marshals both strings as UTF-16; ExactSpelling makes the runtime bind
        /// only to the entry point named StartReport, without trying a W-suffixed variant.
        /// </summary>
        [DllImport("BeaglePdfExporter", EntryPoint = "StartReport", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern void StartReport(nint exporter, string folderPath, string reportName);

        [DllImport("BeaglePdfExporter", EntryPoint = "EndReport")]
        private static extern void EndReport(nint exporter);

        [DllImport("BeaglePdfExporter", EntryPoint = "NewPage")]
        private static extern void NewPage(nint exporter, double pageWidth, double pageHeight);

        [DllImport("BeaglePdfExporter", EntryPoint = "DrawImage")]
        private static extern void DrawImage(nint exporter, int id, double x, double y, double width, double height);

        /// <summary>
        /// The two bool parameters use default marshalling, a 4-byte Win32 BOOL, so the native side
        /// must declare them that way.
        /// </summary>
        [DllImport("BeaglePdfExporter", EntryPoint = "SetFont", CharSet = CharSet.Unicode)]
        private static extern void SetFont(nint exporter, string fontName, bool bold, bool italic, double fontSize);

        [DllImport("BeaglePdfExporter", EntryPoint = "SetColor")]
        private static extern void SetColor(nint exporter, double r, double g, double b);

        [DllImport("BeaglePdfExporter", EntryPoint = "SetColorFill")]
        private static extern void SetColorFill(nint exporter, double r, double g, double b, double a);

        [DllImport("BeaglePdfExporter", EntryPoint = "DrawRectangle")]
        private static extern void DrawRectangle(nint exporter, double x, double y, double width, double height);

        [DllImport("BeaglePdfExporter", EntryPoint = "AddSegment")]
        private static extern void AddSegment(nint exporter, double x1, double y1, double x2, double y2);

        [DllImport("BeaglePdfExporter", EntryPoint = "LineWidth")]
        private static extern void LineWidth(nint exporter, double lineWidth);

        /// <summary>
        /// HAlign crosses as a raw uint; the public AddText overload maps TextAlignment to the
        /// numbers passed here.
        /// </summary>
        [DllImport("BeaglePdfExporter", EntryPoint = "AddText", CharSet = CharSet.Unicode)]
        private static extern void AddText(nint exporter, string text, uint HAlign, double x, double y, double width, double height, string hyperlinkURL);

        [DllImport("BeaglePdfExporter", EntryPoint = "BeginDrawPath")]
        private static extern void BeginDrawPath(nint exporter);

        [DllImport("BeaglePdfExporter", EntryPoint = "EndDrawPath")]
        private static extern void EndDrawPath(nint exporter);

        /// <summary>
        /// The size is passed separately rather than taken from buffer.Length, and the array is
        /// marshalled only for the duration of the call.
        /// </summary>
        [DllImport("BeaglePdfExporter", EntryPoint = "AddImageFromStream", CharSet = CharSet.Unicode)]
        private static extern int AddImageFromStream(nint exporter, byte[] buffer, long size, string imageType);

        [DllImport("BeaglePdfExporter", EntryPoint = "DeleteExporter")]
        private static extern void DeleteExporter(nint exporter);

        [DllImport("BeaglePdfExporter", EntryPoint = "GetReportFilesCount")]
        private static extern uint GetReportFilesCount(nint exporter);

        /// <summary>
        /// Only this import declares Cdecl; the others use the platform default, which differs from
        /// Cdecl only on 32-bit x86 Windows. It returns a raw pointer that the public
        /// GetReportFilePath turns into a string.
        /// </summary>
        [DllImport("BeaglePdfExporter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetReportFilePath")]
        private static extern nint GetReportFilePath(nint exporter, uint idx);

        [DllImport("BeaglePdfExporter", EntryPoint = "SetResolution")]
        private static extern void SetResolution(nint exporter, uint resX, uint resY);

        /// <summary>
        /// These two conversions take no exporter handle; their bool result uses the default 4-byte
        /// BOOL marshalling.
        /// </summary>
        [DllImport("BeaglePdfExporter", EntryPoint = "WebJson2Png", CharSet = CharSet.Unicode)]
        internal static extern bool WebJson2Png(string json, double width, double height, string pngPath);

        [DllImport("BeaglePdfExporter", EntryPoint = "Svg2Png", CharSet = CharSet.Unicode)]
        internal static extern bool Svg2Png(string svh, double width, double height, string pngPath);

        /// <summary>
        /// Protected, so only derived types can create a wrapper; the handle passed here is used
        /// unchanged by every later instance call.
        /// </summary>
        protected BeagleExporter(nint exporter)
        {
            exporter_ = exporter;
        }

        public void StartReport(string folderPath, string reportName)
        {
            StartReport(exporter_, folderPath, reportName);
        }

        public void EndReport()
        {
            EndReport(exporter_);
        }

        public void NewPage(double pageWidth, double pageHeight)
        {
            NewPage(exporter_, pageWidth, pageHeight);
        }

        public void DrawImage(int id, double x, double y, double width, double height)
        {
            DrawImage(exporter_, id, x, y, width, height);
        }

        public void SetFont(string fontName, bool bold, bool italic, double fontSize)
        {
            SetFont(exporter_, fontName, bold, italic, fontSize);
        }

        public void SetColor(double r, double g, double b)
        {
            SetColor(exporter_, r, g, b);
        }

        public void SetColorFill(double r, double g, double b, double a)
        {
            SetColorFill(exporter_, r, g, b, a);
        }

        public void DrawRectangle(double x, double y, double width, double height)
        {
            DrawRectangle(exporter_, x, y, width, height);
        }

        public void AddSegment(double x1, double y1, double x2, double y2)
        {
            AddSegment(exporter_, x1, y1, x2, y2);
        }

        public void LineWidth(double lineWidth)
        {
            LineWidth(exporter_, lineWidth);
        }

        public void AddText(string text, TextAlignment HAlign, double x, double y, double width, double height, string hyperlinkURL)
        {
            // Maps the managed alignment to the native code: Left_Top 0, Center_Center 1,
            // Right_Bottom 2, Left_Bottom 3. Any other value also yields 0, so a TextAlignment not
            // listed here is sent exactly as Left_Top would be.
            uint halign = HAlign switch
            {
                TextAlignment.Left_Top => 0,
                TextAlignment.Center_Center => 1,
                TextAlignment.Right_Bottom => 2,
                TextAlignment.Left_Bottom => 3,
                _ => 0,
            };

            AddText(exporter_, text, halign, x, y, width, height, hyperlinkURL);
        }

        public void BeginPath()
        {
            BeginDrawPath(exporter_);
        }

        public void EndPath()
        {
            EndDrawPath(exporter_);
        }

        public int AddImageFromStream(byte[] buffer, long size, string imageType)
        {
            return AddImageFromStream(exporter_, buffer, size, imageType);
        }

        /// <summary>
        /// Passes the handle to DeleteExporter; the field is not cleared, so the instance should
        /// not be used after disposing it.
        /// </summary>
        public void Dispose()
        {
            DeleteExporter(exporter_);
        }

        public uint GetReportFilesCount()
        {
            return GetReportFilesCount(exporter_);
        }

        /// <summary>
        /// Marshal.PtrToStringUni reads the pointer as a null-terminated UTF-16 string and returns
        /// null when the pointer is zero, hence the nullable result; the native memory is not
        /// released here.
        /// </summary>
        public string? GetReportFilePath(uint idx)
        {
            var ptr = GetReportFilePath(exporter_, idx);
            return Marshal.PtrToStringUni(ptr);
        }

        public void SetResolution(uint resX, uint resY)
        {
            SetResolution(exporter_, resX, resY);
        }

        #region Private members
        /// <summary>
        /// Native exporter handle; the default zero is overwritten by the constructor before any
        /// call uses it.
        /// </summary>
        private nint exporter_ = default;
        #endregion
    }
    #endregion
}
