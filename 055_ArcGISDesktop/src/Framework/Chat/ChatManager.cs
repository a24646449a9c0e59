/*
 * Builds a chat web address from the configured chat URL and opens it with the shell, returning
 * the started process or null. Initiate gathers the query values: the user's name, email and
 * subscription from a native call, fixed subject, issue and product text, the version taken from
 * the product string, and the UI culture. EncodeLocaleParam turns the culture into table text.
 * OpenUrl starts the address and retries once with escaped ampersands before warning the user. The
 * only shared state is the static locale table, which is only read.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Diagnostics;
using ArcGIS.Desktop.Framework.Exceptions;
using ArcGIS.Desktop.Framework.Logging;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;

namespace ArcGIS.Desktop.Framework.Chat
{
	/// <summary>
	/// Stateless helper; each call to Initiate rebuilds every query value from the current user,
	/// settings and culture.
	/// </summary>
	internal static class ChatManager
	{
		/// <summary>
		/// Native lookup that fills six BSTR out strings and returns a status code; Initiate treats
		/// 0 as success.
		/// </summary>
		[DllImport("UIFrameworkUtil.dll")]
		static extern UInt32 GetAGOLUserInfo([MarshalAs(UnmanagedType.BStr)] out string firstName,
			[MarshalAs(UnmanagedType.BStr)] out string lastName,
			[MarshalAs(UnmanagedType.BStr)] out string email,
			[MarshalAs(UnmanagedType.BStr)] out string userID,
			[MarshalAs(UnmanagedType.BStr)] out string orgID,
			[MarshalAs(UnmanagedType.BStr)] out string subscriptionID);

		[DllImport("UIFrameworkUtil.dll")]
		internal static extern System.Boolean IsInternetConnectionAvailable();

		/// <summary>
		/// Returns whatever OpenUrl returns, so callers must handle null when both launch attempts
		/// fail.
		/// </summary>
		public static Process Initiate()
		{
			var fName = string.Empty;
			var lName = string.Empty;
			var userID = string.Empty;
			var email = string.Empty;
			var orgID = string.Empty;
			var subscr = string.Empty;
			// The query is appended after a literal "?", so this setting is expected to hold a
			// base address without its own query string.
			var chatUri = ArcGIS.Desktop.Framework.Properties.Settings.Default.ChatURL;
			// Escaping makes the text safe as a query value, e.g. "ArcGIS Pro Question" becomes
			// "ArcGIS%20Pro%20Question".
			var subject = Uri.EscapeDataString("ArcGIS Pro Question");
			var issue = Uri.EscapeDataString("How To");
			// Takes the trailing run of digits and dots, e.g. "Product 1.2.3" yields "1.2.3"; when
			// nothing matches, Value is an empty string, so the version parameter is sent empty.
			var versionMatch = new Regex(@"[\d.]+$").Match(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductAndVersion);
			var version = versionMatch.Value;
			var product = Uri.EscapeDataString("ArcGIS Pro");

			//Set the locale based on the UI culture
			var locale = Uri.EscapeDataString(EncodeLocaleParam(System.Threading.Thread.CurrentThread.CurrentUICulture));

			var userInfo = GetAGOLUserInfo(out fName, out lName, out email, out userID, out orgID, out subscr);
			// These empty defaults keep every key in the query even when the user fields below are
			// not copied.
			var firstName = ""; var lastName = ""; var uid = ""; var subscriptionId = "";
			// The fields are copied only when the native status is 0 or no user ID came back;
			// otherwise name, email and subscription stay empty. The ?? "" guards keep
			// EscapeDataString from receiving null.
			if (userInfo == 0 || userID == null)
			{
				firstName = Uri.EscapeDataString(fName ?? "");
				lastName = Uri.EscapeDataString(lName ?? "");
				uid = email; //Do not escape!
				subscriptionId = Uri.EscapeDataString(subscr ?? "");
			}

			// Parameter order is fixed; every value except the email and version has been escaped
			// above.
			return OpenUrl(
				$"{chatUri}?fname={firstName}&lname={lastName}&email={uid}&subscriptionId={subscriptionId}&subject={subject}&product={product}&version={version}&locale={locale}&issue={issue}");
		}

		/// <summary>
		/// Maps a culture's LCID to descriptive text that ends with the culture name in
		/// parentheses; EncodeLocaleParam sends this whole text as the locale parameter, not just
		/// the culture name.
		/// </summary>
		private static readonly Dictionary<int, string> _localeLUT = new Dictionary<int, string>
	  {
		{1078, "Afrikaans - South Africa - (af-ZA)"},
		{1052, "Albanian - Albania - (sq-AL)"},
		{5121, "Arabic - Algeria - (ar-DZ)"},
		{15361, "Arabic - Bahrain - (ar-BH)"},
		{3073, "Arabic - Egypt - (ar-EG)"},
		{2049, "Arabic - Iraq - (ar-IQ)"},
		{11265, "Arabic - Jordan - (ar-JO)"},
		{13313, "Arabic - Kuwait - (ar-KW)"},
		{12289, "Arabic - Lebanon - (ar-LB)"},
		{4097, "Arabic - Libya - (ar-LY)"},
		{6145, "Arabic - Morocco - (ar-MA)"},
		{8193, "Arabic - Oman - (ar-OM)"},
		{16385, "Arabic - Qatar - (ar-QA)"},
		{1025, "Arabic - Saudi Arabia - (ar-SA)"},
		{10241, "Arabic - Syria - (ar-SY)"},
		{7169, "Arabic - Tunisia - (ar-TN)"},
		{14337, "Arabic - United Arab Emirates - (ar-AE)"},
		{9217, "Arabic - Yemen - (ar-YE)"},
		{1067, "Armenian - Armenia - (hy-AM)"},
		{2092, "Azeri (Cyrillic) - Azerbaijan - (Cy-az-AZ)"},
		{1068, "Azeri (Latin) - Azerbaijan - (Lt-az-AZ)"},
		{1069, "Basque - Basque - (eu-ES)"},
		{1059, "Belarusian - Belarus - (be-BY)"},
		{1026, "Bulgarian - Bulgaria - (bg-BG)"},
		{1027, "Catalan - Catalan - (ca-ES)"},
		{4, "Chinese (Simplified) - (zh-CHS)"},
		{31748, "Chinese (Traditional) - (zh-CHT)"},
		{2052, "Chinese - China - (zh-CN)"},
		{3076, "Chinese - Hong Kong SAR - (zh-HK)"},
		{5124, "Chinese - Macau SAR - (zh-MO)"},
		{4100, "Chinese - Singapore - (zh-SG)"},
		{1028, "Chinese - Taiwan - (zh-TW)"},
		{1050, "Croatian - Croatia - (hr-HR)"},
		{1029, "Czech - Czech Republic - (cs-CZ)"},
		{1030, "Danish - Denmark - (da-DK)"},
		{1125, "Dhivehi - Maldives - (div-MV)"},
		{2067, "Dutch - Belgium - (nl-BE)"},
		{1043, "Dutch - The Netherlands - (nl-NL)"},
		{3081, "English - Australia - (en-AU)"},
		{10249, "English - Belize - (en-BZ)"},
		{4105, "English - Canada - (en-CA)"},
		{9225, "English - Caribbean - (en-CB)"},
		{6153, "English - Ireland - (en-IE)"},
		{8201, "English - Jamaica - (en-JM)"},
		{5129, "English - New Zealand - (en-NZ)"},
		{13321, "English - Philippines - (en-PH)"},
		{7177, "English - South Africa - (en-ZA)"},
		{11273, "English - Trinidad and Tobago - (en-TT)"},
		{2057, "English - United Kingdom - (en-GB)"},
		{1033, "English - United States - (en-US)"},
		{12297, "English - Zimbabwe - (en-ZW)"},
		{1061, "Estonian - Estonia - (et-EE)"},
		{1080, "Faroese - Faroe Islands - (fo-FO)"},
		{1065, "Farsi - Iran - (fa-IR)"},
		{1035, "Finnish - Finland - (fi-FI)"},
		{2060, "French - Belgium - (fr-BE)"},
		{3084, "French - Canada - (fr-CA)"},
		{1036, "French - France - (fr-FR)"},
		{5132, "French - Luxembourg - (fr-LU)"},
		{6156, "French - Monaco - (fr-MC)"},
		{4108, "French - Switzerland - (fr-CH)"},
		{1110, "Galician - Galician - (gl-ES)"},
		{1079, "Georgian - Georgia - (ka-GE)"},
		{3079, "German - Austria - (de-AT)"},
		{1031, "German - Germany - (de-DE)"},
		{5127, "German - Liechtenstein - (de-LI)"},
		{4103, "German - Luxembourg - (de-LU)"},
		{2055, "German - Switzerland - (de-CH)"},
		{1032, "Greek - Greece - (el-GR)"},
		{1095, "Gujarati - India - (gu-IN)"},
		{1037, "Hebrew - Israel - (he-IL)"},
		{1081, "Hindi - India - (hi-IN)"},
		{1038, "Hungarian - Hungary - (hu-HU)"},
		{1039, "Icelandic - Iceland - (is-IS)"},
		{1057, "Indonesian - Indonesia - (id-ID)"},
		{1040, "Italian - Italy - (it-IT)"},
		{2064, "Italian - Switzerland - (it-CH)"},
		{1041, "Japanese - Japan - (ja-JP)"},
		{1099, "Kannada - India - (kn-IN)"},
		{1087, "Kazakh - Kazakhstan - (kk-KZ)"},
		{1111, "Konkani - India - (kok-IN)"},
		{1042, "Korean - Korea - (ko-KR)"},
		{1088, "Kyrgyz - Kazakhstan - (ky-KZ)"},
		{1062, "Latvian - Latvia - (lv-LV)"},
		{1063, "Lithuanian - Lithuania - (lt-LT)"},
		{1071, "Macedonian (FYROM) - (mk-MK)"},
		{2110, "Malay - Brunei - (ms-BN)"},
		{1086, "Malay - Malaysia - (ms-MY)"},
		{1102, "Marathi - India - (mr-IN)"},
		{1104, "Mongolian - Mongolia - (mn-MN)"},
		{1044, "Norwegian (Bokmål) - Norway - (nb-NO)"},
		{2068, "Norwegian (Nynorsk) - Norway - (nn-NO)"},
		{1045, "Polish - Poland - (pl-PL)"},
		{1046, "Portuguese - Brazil - (pt-BR)"},
		{2070, "Portuguese - Portugal - (pt-PT)"},
		{1094, "Punjabi - India - (pa-IN)"},
		{1048, "Romanian - Romania - (ro-RO)"},
		{1049, "Russian - Russia - (ru-RU)"},
		{1103, "Sanskrit - India - (sa-IN)"},
		{10266, "Serbian (Cyrillic) - Serbia - (Cy-sr-SP)"},
		{9242, "Serbian (Latin) - Serbia - (Lt-sr-SP)"},
		{1051, "Slovak - Slovakia - (sk-SK)"},
		{1060, "Slovenian - Slovenia - (sl-SI)"},
		{11274, "Spanish - Argentina - (es-AR)"},
		{16394, "Spanish - Bolivia - (es-BO)"},
		{13322, "Spanish - Chile - (es-CL)"},
		{9226, "Spanish - Colombia - (es-CO)"},
		{5130, "Spanish - Costa Rica - (es-CR)"},
		{7178, "Spanish - Dominican Republic - (es-DO)"},
		{12298, "Spanish - Ecuador - (es-EC)"},
		{17418, "Spanish - El Salvador - (es-SV)"},
		{4106, "Spanish - Guatemala - (es-GT)"},
		{18442, "Spanish - Honduras - (es-HN)"},
		{2058, "Spanish - Mexico - (es-MX)"},
		{19466, "Spanish - Nicaragua - (es-NI)"},
		{6154, "Spanish - Panama - (es-PA)"},
		{15370, "Spanish - Paraguay - (es-PY)"},
		{10250, "Spanish - Peru - (es-PE)"},
		{20490, "Spanish - Puerto Rico - (es-PR)"},
		{3082, "Spanish - Spain - (es-ES)"},
		{14346, "Spanish - Uruguay - (es-UY)"},
		{8202, "Spanish - Venezuela - (es-VE)"},
		{1089, "Swahili - Kenya - (sw-KE)"},
		{2077, "Swedish - Finland - (sv-FI)"},
		{1053, "Swedish - Sweden - (sv-SE)"},
		{1114, "Syriac - Syria - (syr-SY)"},
		{1097, "Tamil - India - (ta-IN)"},
		{1092, "Tatar - Russia - (tt-RU)"},
		{1098, "Telugu - India - (te-IN)"},
		{1054, "Thai - Thailand - (th-TH)"},
		{1055, "Turkish - Turkey - (tr-TR)"},
		{1058, "Ukrainian - Ukraine - (uk-UA)"},
		{1056, "Urdu - Pakistan - (ur-PK)"},
		{2115, "Uzbek (Cyrillic) - Uzbekistan - (Cy-uz-UZ)"},
		{1091, "Uzbek (Latin) - Uzbekistan - (Lt-uz-UZ)"},
		{1066, "Vietnamese - Vietnam - (vi-VN)"}
	  };

		/// <summary>
		/// Looks up the culture's LCID; when the culture has no entry, it falls back to key 0x409
		/// (1033), whose entry is "English - United States - (en-US)". The final ?? covers the case
		/// where neither lookup yields text.
		/// </summary>
		private static string EncodeLocaleParam(CultureInfo cultureInfo)
		{
			var locale = string.Empty;
			if (!_localeLUT.TryGetValue(cultureInfo.LCID, out locale))
			{
				_localeLUT.TryGetValue(0x409, out locale);
			}

			return locale ?? "en-US";
		}

		private static Process OpenUrl(string url)
		{
			// UseShellExecute hands the address to its registered handler rather than starting it
			// as an executable.
			var psInfo = new ProcessStartInfo(url) { UseShellExecute = true };
			try
			{
				// Any exception from this first launch is caught without inspection, and the
				// launch is tried again.
				return Process.Start(psInfo);
			}
			catch
			{
				try
				{
					// The retry escapes every & with the cmd.exe caret, e.g. "a=1&b=2" becomes
					// "a=1^&b=2", so the query parameters are passed through rather than treated
					// as command separators.
					psInfo.FileName = url.Replace("&", "^&");
					return Process.Start(psInfo);
				}
				catch (Exception ex)
				{
					// Only the message of the second failure is traced; the first exception is
					// discarded.
					Trace.WriteLine(ex.Message);
					DialogManager.ShowMessageBox(Desktop.Framework.Properties.Resources.URLWarning, "",
						 MessageBoxButton.OK, MessageBoxImage.Warning); //Open failed!
					// Null signals failure to Initiate's caller after the user has been warned.
					return null;
				}
			}
		}
	}
}
