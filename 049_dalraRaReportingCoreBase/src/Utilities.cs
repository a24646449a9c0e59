/*
 * Provides invariant-culture number parsing, derived text for location fields of a data record, a
 * per-user registry switch for PDF output, and the screen's horizontal DPI. The DPI is read
 * through Win32 and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace dalraRa.ReportingCoreBase
{
	public static class Utilities
	{
		public static class Consts
		{
			public const string PdfFormat = "pdf";

			public const string ExcelFormat = "xlsx";
		}

		[DllImport("GDI32.dll")]
		private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
		[DllImport("User32.dll")]
		private static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		// specifying the logical size or pixels per inch along the x-axis
		private const int LOGPIXELSX = 88;

		private static int s_screenResolution = 0;
		/// <summary>
		/// Float style with the invariant culture accepts "1.5" and "1e3" but not "1,5".
		/// </summary>
		public static bool TryParse(string s, out float result)
		{
			return float.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result);
		}

		public static bool TryParse(string s, out double result)
		{
			return double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result);
		}

		/// <summary>
		/// Returns null for fields it does not handle. Latitude and longitude get a label from the
		/// LatitudeLabel or LongitudeLabel variable, used as a format with the value in {0}, or a
		/// fixed English label when that variable is missing or empty. For SITE_NAME, STORE_ADDR
		/// and AREA_DESC2, non-empty values are shifted up so the three fields show them in order
		/// without gaps.
		/// </summary>
		public static string GetStandardFieldValue(DataRecord row, FieldReference field, IDictionary<String, String> variables)
		{
			if (field.Name == "STORE_LAT")
			{
				var lat = (string)row.GetValue(field) ?? "";
				if (lat.Length == 0) return "";
				string labelFormat;
				if (variables == null || !variables.TryGetValue("LatitudeLabel", out labelFormat)) labelFormat = "";
				return String.IsNullOrEmpty(labelFormat) ? "Latitude: " + lat : String.Format(labelFormat, lat);
			}
			else if (field.Name == "STORE_LONG")
			{
				var lon = (string)row.GetValue(field) ?? "";
				if (lon.Length == 0) return "";
				string labelFormat;
				if (variables == null || !variables.TryGetValue("LongitudeLabel", out labelFormat)) labelFormat = "";
				return String.IsNullOrEmpty(labelFormat) ? "Longitude: " + lon : String.Format(labelFormat, lon);
			}
			else if (field.Name != "SITE_NAME" && field.Name != "STORE_ADDR" && field.Name != "AREA_DESC2")
			{
				return null;
			}

			var siteNameRef = new FieldReference(field.Table, "SITE_NAME");
			var storeAddrRef = new FieldReference(field.Table, "STORE_ADDR");
			var areaDesc2Ref = new FieldReference(field.Table, "AREA_DESC2");

			String siteName = row.HasColumn(siteNameRef) ? (string)row.GetValue(siteNameRef) ?? "" : "";
			String storeAddr = row.HasColumn(storeAddrRef) ? (string)row.GetValue(storeAddrRef) ?? "" : "";
			String areaDesc2 = row.HasColumn(areaDesc2Ref) ? (string)row.GetValue(areaDesc2Ref) ?? "" : "";

			// Example: an empty site name, address "1 Main" and area "Town" give count 2, so
			// SITE_NAME shows "1 Main", STORE_ADDR shows "Town" and AREA_DESC2 shows "".
			Int32 count = (siteName.Length > 0 ? 1 : 0) + (storeAddr.Length > 0 ? 1 : 0) + (areaDesc2.Length > 0 ? 1 : 0);

			if (field.Name == "SITE_NAME")
			{
				if (count < 1)
					return "";
				else if (siteName.Length != 0)
					return siteName;
				else if (storeAddr.Length == 0)
					return areaDesc2;
				else
					return storeAddr;
			}
			else if (field.Name == "STORE_ADDR")
			{
				if (count < 2)
					return "";
				else if (siteName.Length != 0)
					if (storeAddr.Length == 0)
						return areaDesc2;
					else
						return storeAddr;
				else
					return areaDesc2;
			}
			else if (count >= 3)
				return areaDesc2;
			else
				return "";
		}

		/// <summary>
		/// True unless the registry value is the text "false" in any case; a missing key or value
		/// also gives true.
		/// </summary>
		public static bool UseAdobePdfLibrary
		{
			get
			{
				string ignoreEsriUsedAdobePdf = "true";
		
				Microsoft.Win32.RegistryKey regkeyUserBALocation = null;
				if ((regkeyUserBALocation = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ESRI\BusinessAnalyst\GlobalProperties")) != null)
				{
					ignoreEsriUsedAdobePdf = regkeyUserBALocation.GetValue("UseAdobePdfLibrary") as string;	
					regkeyUserBALocation.Close();
				}
				return !"false".Equals(ignoreEsriUsedAdobePdf, StringComparison.OrdinalIgnoreCase);
			}
		}

		public static int ScreenResolution
		{
			get
			{
				// The resolution is queried once and cached. A result of 0 leaves the cache unset,
				// so the next call queries again.
				if (s_screenResolution <= 0)
				{
					// The screen device context from GetDC is returned with ReleaseDC right after
					// reading.
					IntPtr desktop = GetDC(IntPtr.Zero);
					s_screenResolution = GetDeviceCaps(desktop, LOGPIXELSX);
					ReleaseDC(IntPtr.Zero, desktop);
				}

				return s_screenResolution;
			}
		}
	}
}
