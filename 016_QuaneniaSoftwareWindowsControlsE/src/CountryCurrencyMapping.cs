/*
 * Pairs a two-letter country code with a currency code and exposes one shared, lazily built table
 * of such pairs, sorted by country code. The relation is many-to-many: one country can appear in
 * several rows (CH maps to CHE, CHF and CHW), and one currency can appear in many (EUR is listed
 * under more than thirty country codes). A lookup by country must therefore expect zero, one or
 * several results. The country codes are plain strings with no reference to Country objects, and
 * some codes in Country.Countries, such as AQ, have no row here. Like Country.Countries, the
 * getter rebuilds the table whenever its cache is null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Windows;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>
	/// Represents a country to currency mapping.
	/// </summary>
	public class CountryCurrencyMapping
	{
		/// <summary>
		/// Two-letter country code as given to the constructor and the sort key for the shared
		/// table; no member writes it after construction.
		/// </summary>
		private string countryCode;
		/// <summary>
		/// Currency code; the same value appears under many country codes, so it cannot serve as a
		/// unique key into the table.
		/// </summary>
		private string currencyCode;
		
		/// <summary>
		/// Cache behind Mappings, shared process-wide; it is null before the first read and is
		/// reused afterwards unless found empty.
		/// </summary>
		private static DeferrableObservableCollection<CountryCurrencyMapping> mappings;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CountryCurrencyMapping"/> class.
		/// </summary>
		/// <param name="countryCode">The ISO 3166-1 alpha2 country code.</param>
		/// <param name="currencyCode">The ISO 4217 currency code.</param>
		public CountryCurrencyMapping(string countryCode, string currencyCode)
		{
			// Stores both codes unchecked. A pair identical to an existing one would be accepted,
			// because no step compares rows, and null codes are stored as null.
			this.countryCode = countryCode;
			this.currencyCode = currencyCode;
		}
		
		/// <summary>
		/// Gets the ISO 3166-1 alpha2 country code.
		/// </summary>
		/// <value>The ISO 3166-1 alpha2 country code.</value>
		public string CountryCode
		{
			// Read-only. Several rows can share one value here, one for each currency listed for
			// that country. For example, after sorting, US yields two adjacent rows, USD then USN,
			// placed between the UM and UY rows.
			get
			{
				return countryCode;
			}
		}
		
		/// <summary>
		/// Gets the ISO 4217 currency code.
		/// </summary>
		/// <value>The ISO 4217 currency code.</value>
		public string CurrencyCode
		{
			// Read-only; returns the code exactly as stored, and every predefined row uses three
			// upper-case letters.
			get
			{
				return currencyCode;
			}
		}
		
		/// <summary>
		/// Gets a <see cref="T:DeferrableObservableCollection&lt;CountryCurrencyMapping&gt;" /> of predefined country to currency mappings.
		/// </summary>
		/// <value>A <see cref="T:DeferrableObservableCollection&lt;CountryCurrencyMapping&gt;" /> of predefined country to currency mappings.</value>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		public static DeferrableObservableCollection<CountryCurrencyMapping> Mappings
		{
			// Builds the table on the first read and returns the cached instance afterwards, so
			// all callers share one collection and the same row objects.
			get
			{
				// An empty table is treated like a missing one. After any holder clears the
				// collection, the next read creates a new instance, and earlier holders keep the
				// cleared one.
				if ((mappings == null) || (mappings.Count == 0))
				{
					// Always a fresh object, never a refill of the previous instance.
					mappings = new DeferrableObservableCollection<CountryCurrencyMapping>();
					// The literal is grouped by currency, then reordered by country code before
					// AddRange receives it, so all rows for one country end up next to each other.
					// For example, AD, AT and AX leave the EUR block, and AD becomes the first row
					// overall. OrderBy is stable, so a country's rows keep their literal order. PA
					// gives PAB then USD, SV gives SVC then USD, and LS gives LSL then ZAR. CH
					// gives CHE, CHF, CHW, even though the LI CHF row sits between them in the
					// literal.
					mappings.AddRange(new CountryCurrencyMapping[]
					{
						new CountryCurrencyMapping("AE", "AED"),
						new CountryCurrencyMapping("AF", "AFN"),
						new CountryCurrencyMapping("AL", "ALL"),
						new CountryCurrencyMapping("AM", "AMD"),
						new CountryCurrencyMapping("CW", "ANG"),
						new CountryCurrencyMapping("SX", "ANG"),
						new CountryCurrencyMapping("AO", "AOA"),
						new CountryCurrencyMapping("AR", "ARS"),
						new CountryCurrencyMapping("AU", "AUD"),
						new CountryCurrencyMapping("CX", "AUD"),
						new CountryCurrencyMapping("CC", "AUD"),
						new CountryCurrencyMapping("HM", "AUD"),
						new CountryCurrencyMapping("KI", "AUD"),
						new CountryCurrencyMapping("NR", "AUD"),
						new CountryCurrencyMapping("NF", "AUD"),
						new CountryCurrencyMapping("TV", "AUD"),
						new CountryCurrencyMapping("AW", "AWG"),
						new CountryCurrencyMapping("AZ", "AZN"),
						new CountryCurrencyMapping("BA", "BAM"),
						new CountryCurrencyMapping("BB", "BBD"),
						new CountryCurrencyMapping("BD", "BDT"),
						new CountryCurrencyMapping("BG", "BGN"),
						new CountryCurrencyMapping("BH", "BHD"),
						new CountryCurrencyMapping("BI", "BIF"),
						new CountryCurrencyMapping("BM", "BMD"),
						new CountryCurrencyMapping("BN", "BND"),
						new CountryCurrencyMapping("BO", "BOB"),
						new CountryCurrencyMapping("BO", "BOV"),
						new CountryCurrencyMapping("BR", "BRL"),
						new CountryCurrencyMapping("BS", "BSD"),
						new CountryCurrencyMapping("BT", "BTN"),
						new CountryCurrencyMapping("BW", "BWP"),
						new CountryCurrencyMapping("BY", "BYR"),
						new CountryCurrencyMapping("BZ", "BZD"),
						new CountryCurrencyMapping("CA", "CAD"),
						new CountryCurrencyMapping("CD", "CDF"),
						new CountryCurrencyMapping("CH", "CHE"),
						new CountryCurrencyMapping("LI", "CHF"),
						new CountryCurrencyMapping("CH", "CHF"),
						new CountryCurrencyMapping("CH", "CHW"),
						new CountryCurrencyMapping("CL", "CLF"),
						new CountryCurrencyMapping("CL", "CLP"),
						new CountryCurrencyMapping("CN", "CNY"),
						new CountryCurrencyMapping("CO", "COP"),
						new CountryCurrencyMapping("CO", "COU"),
						new CountryCurrencyMapping("CR", "CRC"),
						new CountryCurrencyMapping("CU", "CUC"),
						new CountryCurrencyMapping("CU", "CUP"),
						new CountryCurrencyMapping("CV", "CVE"),
						new CountryCurrencyMapping("CZ", "CZK"),
						new CountryCurrencyMapping("DJ", "DJF"),
						new CountryCurrencyMapping("DK", "DKK"),
						new CountryCurrencyMapping("FO", "DKK"),
						new CountryCurrencyMapping("GL", "DKK"),
						new CountryCurrencyMapping("DO", "DOP"),
						new CountryCurrencyMapping("DZ", "DZD"),
						new CountryCurrencyMapping("EG", "EGP"),
						new CountryCurrencyMapping("ER", "ERN"),
						new CountryCurrencyMapping("ET", "ETB"),
						new CountryCurrencyMapping("AD", "EUR"),
						new CountryCurrencyMapping("AT", "EUR"),
						new CountryCurrencyMapping("AX", "EUR"),
						new CountryCurrencyMapping("BE", "EUR"),
						new CountryCurrencyMapping("BL", "EUR"),
						new CountryCurrencyMapping("CY", "EUR"),
						new CountryCurrencyMapping("DE", "EUR"),
						new CountryCurrencyMapping("EE", "EUR"),
						new CountryCurrencyMapping("ES", "EUR"),
						new CountryCurrencyMapping("FI", "EUR"),
						new CountryCurrencyMapping("FR", "EUR"),
						new CountryCurrencyMapping("GF", "EUR"),
						new CountryCurrencyMapping("GP", "EUR"),
						new CountryCurrencyMapping("GR", "EUR"),
						new CountryCurrencyMapping("IE", "EUR"),
						new CountryCurrencyMapping("IT", "EUR"),
						new CountryCurrencyMapping("LU", "EUR"),
						new CountryCurrencyMapping("LV", "EUR"),
						new CountryCurrencyMapping("MC", "EUR"),
						new CountryCurrencyMapping("ME", "EUR"),
						new CountryCurrencyMapping("MF", "EUR"),
						new CountryCurrencyMapping("MQ", "EUR"),
						new CountryCurrencyMapping("MT", "EUR"),
						new CountryCurrencyMapping("NL", "EUR"),
						new CountryCurrencyMapping("PM", "EUR"),
						new CountryCurrencyMapping("PT", "EUR"),
						new CountryCurrencyMapping("RE", "EUR"),
						new CountryCurrencyMapping("SI", "EUR"),
						new CountryCurrencyMapping("SK", "EUR"),
						new CountryCurrencyMapping("SM", "EUR"),
						new CountryCurrencyMapping("TF", "EUR"),
						new CountryCurrencyMapping("VA", "EUR"),
						new CountryCurrencyMapping("YT", "EUR"),
						new CountryCurrencyMapping("FJ", "FJD"),
						new CountryCurrencyMapping("FK", "FKP"),
						new CountryCurrencyMapping("GB", "GBP"),
						new CountryCurrencyMapping("GG", "GBP"),
						new CountryCurrencyMapping("GS", "GBP"),
						new CountryCurrencyMapping("IM", "GBP"),
						new CountryCurrencyMapping("JE", "GBP"),
						new CountryCurrencyMapping("GE", "GEL"),
						new CountryCurrencyMapping("GH", "GHS"),
						new CountryCurrencyMapping("GI", "GIP"),
						new CountryCurrencyMapping("GM", "GMD"),
						new CountryCurrencyMapping("GN", "GNF"),
						new CountryCurrencyMapping("GT", "GTQ"),
						new CountryCurrencyMapping("GY", "GYD"),
						new CountryCurrencyMapping("HK", "HKD"),
						new CountryCurrencyMapping("HN", "HNL"),
						new CountryCurrencyMapping("HR", "HRK"),
						new CountryCurrencyMapping("HT", "HTG"),
						new CountryCurrencyMapping("HU", "HUF"),
						new CountryCurrencyMapping("ID", "IDR"),
						new CountryCurrencyMapping("IL", "ILS"),
						new CountryCurrencyMapping("PS", "ILS"),
						new CountryCurrencyMapping("BT", "INR"),
						new CountryCurrencyMapping("IN", "INR"),
						new CountryCurrencyMapping("IQ", "IQD"),
						new CountryCurrencyMapping("IR", "IRR"),
						new CountryCurrencyMapping("IS", "ISK"),
						new CountryCurrencyMapping("JM", "JMD"),
						new CountryCurrencyMapping("JO", "JOD"),
						new CountryCurrencyMapping("JP", "JPY"),
						new CountryCurrencyMapping("KE", "KES"),
						new CountryCurrencyMapping("KG", "KGS"),
						new CountryCurrencyMapping("KH", "KHR"),
						new CountryCurrencyMapping("KM", "KMF"),
						new CountryCurrencyMapping("KP", "KPW"),
						new CountryCurrencyMapping("KR", "KRW"),
						new CountryCurrencyMapping("KW", "KWD"),
						new CountryCurrencyMapping("KY", "KYD"),
						new CountryCurrencyMapping("KZ", "KZT"),
						new CountryCurrencyMapping("LA", "LAK"),
						new CountryCurrencyMapping("LB", "LBP"),
						new CountryCurrencyMapping("LK", "LKR"),
						new CountryCurrencyMapping("LR", "LRD"),
						new CountryCurrencyMapping("LS", "LSL"),
						new CountryCurrencyMapping("LT", "LTL"),
						new CountryCurrencyMapping("LY", "LYD"),
						new CountryCurrencyMapping("MA", "MAD"),
						new CountryCurrencyMapping("EH", "MAD"),
						new CountryCurrencyMapping("MD", "MDL"),
						new CountryCurrencyMapping("MG", "MGA"),
						new CountryCurrencyMapping("MK", "MKD"),
						new CountryCurrencyMapping("MM", "MMK"),
						new CountryCurrencyMapping("MN", "MNT"),
						new CountryCurrencyMapping("MO", "MOP"),
						new CountryCurrencyMapping("MR", "MRO"),
						new CountryCurrencyMapping("MU", "MUR"),
						new CountryCurrencyMapping("MV", "MVR"),
						new CountryCurrencyMapping("MW", "MWK"),
						new CountryCurrencyMapping("MX", "MXN"),
						new CountryCurrencyMapping("MX", "MXV"),
						new CountryCurrencyMapping("MY", "MYR"),
						new CountryCurrencyMapping("MZ", "MZN"),
						new CountryCurrencyMapping("NA", "NAD"),
						new CountryCurrencyMapping("NG", "NGN"),
						new CountryCurrencyMapping("NI", "NIO"),
						new CountryCurrencyMapping("BV", "NOK"),
						new CountryCurrencyMapping("NO", "NOK"),
						new CountryCurrencyMapping("SJ", "NOK"),
						new CountryCurrencyMapping("NP", "NPR"),
						new CountryCurrencyMapping("CK", "NZD"),
						new CountryCurrencyMapping("NZ", "NZD"),
						new CountryCurrencyMapping("NU", "NZD"),
						new CountryCurrencyMapping("PN", "NZD"),
						new CountryCurrencyMapping("TK", "NZD"),
						new CountryCurrencyMapping("OM", "OMR"),
						new CountryCurrencyMapping("PA", "PAB"),
						new CountryCurrencyMapping("PE", "PEN"),
						new CountryCurrencyMapping("PG", "PGK"),
						new CountryCurrencyMapping("PH", "PHP"),
						new CountryCurrencyMapping("PK", "PKR"),
						new CountryCurrencyMapping("PL", "PLN"),
						new CountryCurrencyMapping("PY", "PYG"),
						new CountryCurrencyMapping("QA", "QAR"),
						new CountryCurrencyMapping("RO", "RON"),
						new CountryCurrencyMapping("RS", "RSD"),
						new CountryCurrencyMapping("RU", "RUB"),
						new CountryCurrencyMapping("RW", "RWF"),
						new CountryCurrencyMapping("SA", "SAR"),
						new CountryCurrencyMapping("SB", "SBD"),
						new CountryCurrencyMapping("SC", "SCR"),
						new CountryCurrencyMapping("SD", "SDG"),
						new CountryCurrencyMapping("SE", "SEK"),
						new CountryCurrencyMapping("SG", "SGD"),
						new CountryCurrencyMapping("SH", "SHP"),
						new CountryCurrencyMapping("SL", "SLL"),
						new CountryCurrencyMapping("SO", "SOS"),
						new CountryCurrencyMapping("SR", "SRD"),
						new CountryCurrencyMapping("SS", "SSP"),
						new CountryCurrencyMapping("ST", "STD"),
						new CountryCurrencyMapping("SV", "SVC"),
						new CountryCurrencyMapping("SY", "SYP"),
						new CountryCurrencyMapping("SZ", "SZL"),
						new CountryCurrencyMapping("TH", "THB"),
						new CountryCurrencyMapping("TJ", "TJS"),
						new CountryCurrencyMapping("TM", "TMT"),
						new CountryCurrencyMapping("TN", "TND"),
						new CountryCurrencyMapping("TO", "TOP"),
						new CountryCurrencyMapping("TR", "TRY"),
						new CountryCurrencyMapping("TT", "TTD"),
						new CountryCurrencyMapping("TW", "TWD"),
						new CountryCurrencyMapping("TZ", "TZS"),
						new CountryCurrencyMapping("UA", "UAH"),
						new CountryCurrencyMapping("UG", "UGX"),
						new CountryCurrencyMapping("AS", "USD"),
						new CountryCurrencyMapping("BQ", "USD"),
						new CountryCurrencyMapping("EC", "USD"),
						new CountryCurrencyMapping("FM", "USD"),
						new CountryCurrencyMapping("IO", "USD"),
						new CountryCurrencyMapping("SV", "USD"),
						new CountryCurrencyMapping("GU", "USD"),
						new CountryCurrencyMapping("HT", "USD"),
						new CountryCurrencyMapping("MH", "USD"),
						new CountryCurrencyMapping("MP", "USD"),
						new CountryCurrencyMapping("PA", "USD"),
						new CountryCurrencyMapping("PR", "USD"),
						new CountryCurrencyMapping("PW", "USD"),
						new CountryCurrencyMapping("TC", "USD"),
						new CountryCurrencyMapping("TL", "USD"),
						new CountryCurrencyMapping("UM", "USD"),
						new CountryCurrencyMapping("US", "USD"),
						new CountryCurrencyMapping("VG", "USD"),
						new CountryCurrencyMapping("VI", "USD"),
						new CountryCurrencyMapping("US", "USN"),
						new CountryCurrencyMapping("UY", "UYI"),
						new CountryCurrencyMapping("UY", "UYU"),
						new CountryCurrencyMapping("UZ", "UZS"),
						new CountryCurrencyMapping("VE", "VEF"),
						new CountryCurrencyMapping("VN", "VND"),
						new CountryCurrencyMapping("VU", "VUV"),
						new CountryCurrencyMapping("WS", "WST"),
						new CountryCurrencyMapping("CM", "XAF"),
						new CountryCurrencyMapping("CF", "XAF"),
						new CountryCurrencyMapping("CG", "XAF"),
						new CountryCurrencyMapping("GA", "XAF"),
						new CountryCurrencyMapping("GQ", "XAF"),
						new CountryCurrencyMapping("TD", "XAF"),
						new CountryCurrencyMapping("AI", "XCD"),
						new CountryCurrencyMapping("AG", "XCD"),
						new CountryCurrencyMapping("DM", "XCD"),
						new CountryCurrencyMapping("GD", "XCD"),
						new CountryCurrencyMapping("KN", "XCD"),
						new CountryCurrencyMapping("LC", "XCD"),
						new CountryCurrencyMapping("MS", "XCD"),
						new CountryCurrencyMapping("VC", "XCD"),
						new CountryCurrencyMapping("BJ", "XOF"),
						new CountryCurrencyMapping("BF", "XOF"),
						new CountryCurrencyMapping("CI", "XOF"),
						new CountryCurrencyMapping("GW", "XOF"),
						new CountryCurrencyMapping("ML", "XOF"),
						new CountryCurrencyMapping("NE", "XOF"),
						new CountryCurrencyMapping("SN", "XOF"),
						new CountryCurrencyMapping("TG", "XOF"),
						new CountryCurrencyMapping("NC", "XPF"),
						new CountryCurrencyMapping("PF", "XPF"),
						new CountryCurrencyMapping("WF", "XPF"),
						new CountryCurrencyMapping("YE", "YER"),
						new CountryCurrencyMapping("LS", "ZAR"),
						new CountryCurrencyMapping("NA", "ZAR"),
						new CountryCurrencyMapping("ZA", "ZAR"),
						new CountryCurrencyMapping("ZM", "ZMW"),
						new CountryCurrencyMapping("ZW", "ZWD"),
					}.OrderBy(x => x.countryCode));
				}

				// Returns the cached table, whether it was built on this read or earlier; callers
				// get the live shared instance, not a copy.
				return mappings;
			}
		}
	}

}
