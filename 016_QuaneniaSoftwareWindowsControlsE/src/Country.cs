/*
 * Holds a country as a display name plus ISO 3166-1 two- and three-letter codes, and exposes one
 * shared, lazily built list of predefined countries sorted by name. The static Countries getter
 * builds that list on first read, or whenever the cached list is found empty. It builds it from a
 * literal array that is reordered by name and then handed to the collection's AddRange. Every
 * caller of Countries receives the same collection instance and the same Country objects. A rename
 * through the Name setter is therefore seen by every consumer, while the two codes stay fixed
 * after construction. The list order is fixed when the list is built, so later renames do not move
 * an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Windows;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>
	/// Represents a country.
	/// </summary>
	public class Country
	{
		/// <summary>
		/// Two-letter code, set only by the constructor and returned by both Alpha2Code and the
		/// obsolete Code property, so those two properties always return the same string for a
		/// given object.
		/// </summary>
		private string alpha2Code;
		/// <summary>
		/// Three-letter code; it stays null when the two-argument constructor is used, because that
		/// overload forwards null for it.
		/// </summary>
		private string alpha3Code;
		/// <summary>
		/// Display name and the sort key used when the shared list is built; unlike the two codes,
		/// it can be replaced after construction through the Name setter.
		/// </summary>
		private string name;
		
		/// <summary>
		/// Cache behind Countries, shared by the whole process; it is null until the first read of
		/// that property, then reused for as long as it holds at least one entry.
		/// </summary>
		private static DeferrableObservableCollection<Country> countries;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Country"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="alpha2Code">The alpha 2 code.</param>
		public Country(string name, string alpha2Code)
			: this(name, alpha2Code, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Country"/> class.
		/// </summary>
		/// <param name="alpha2Code">The alpha 2 code.</param>
		/// <param name="alpha3Code">The alpha 3 code.</param>
		/// <param name="name">The name.</param>
		public Country(string name, string alpha2Code, string alpha3Code)
		{
			// All three values are stored exactly as given, with no checks, so null or empty names
			// and codes are accepted and nothing here checks the length or letter case of the
			// codes.
			this.name = name;
			this.alpha2Code = alpha2Code;
			this.alpha3Code = alpha3Code;
		}
		
		/// <summary>
		/// Gets the ISO 3166-1 alpha 2 part of the code.
		/// </summary>
		/// <value>The ISO 3166-1 alpha 2 part of the code.</value>
		public string Alpha2Code
		{
			// Read-only view of the two-letter code; CountryComboBox uses this property as its
			// SelectedValuePath, so a selected value there is this string, for example "DE" when
			// Germany is chosen.
			get
			{
				return alpha2Code;
			}
		}
		
		/// <summary>
		/// Gets the ISO 3166-1 alpha 3 part of the code.
		/// </summary>
		/// <value>The ISO 3166-1 alpha 3 part of the code.</value>
		public string Alpha3Code
		{
			// Returns null for objects made with the two-argument constructor; every entry of the
			// predefined list passes a three-letter code, so none of those returns null.
			get
			{
				return alpha3Code;
			}
		}
		
		/// <summary>
		/// Gets the ISO 3166-1 alpha 2 part of the code.
		/// </summary>
		/// <value>The ISO 3166-1 alpha 2 part of the code.</value>
		[Obsolete("Use the Alpha2Code property instead.")]
		public string Code
		{
			// Reads the same field as Alpha2Code, so callers of either property see identical
			// values; the Obsolete attribute only produces a compiler warning at call sites and
			// does not change behaviour.
			get
			{
				return alpha2Code;
			}
		}
		
		/// <summary>
		/// Gets a predefined collection of <see cref="Country"/> objects.
		/// </summary>
		/// <value>A predefined collection of <see cref="Country"/> objects.</value>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		public static DeferrableObservableCollection<Country> Countries
		{
			// Lazily builds the shared list. Each read after the first returns the cached
			// instance, so a caller that keeps the reference, such as the ItemsSource set by
			// CountryComboBox, holds the very collection that later reads return, for as long as
			// it stays non-empty.
			get
			{
				// An empty cache counts as missing. If any holder clears the collection, the next
				// read discards that instance and builds a fresh one, while earlier holders keep
				// the old, empty object and do not see the new entries.
				if (countries == null || (countries.Count == 0))
				{
					// A new instance rather than a refill of the old one, which is why a cleared
					// list and the list rebuilt after it are different objects.
					countries = new DeferrableObservableCollection<Country>();
					// The literal is written in two-letter-code order, but OrderBy on the name
					// reorders it before AddRange receives it. For example, Andorra (AD) moves
					// from first place to after Afghanistan, Albania, Algeria and American Samoa,
					// and United Arab Emirates (AE) lands between Ukraine and United Kingdom.
					// OrderBy uses the default string comparer, which follows the current culture,
					// so where names with accented first letters fall depends on that culture. The
					// sort is stable, so any equal names would keep their literal order.
					countries.AddRange(new Country[]
					{
						new Country("Andorra", "AD", "AND"),
						new Country("United Arab Emirates", "AE", "ARE"),
						new Country("Afghanistan", "AF", "AFG"),
						new Country("Antigua and Barbuda", "AG", "ATG"),
						new Country("Anguilla", "AI", "AIA"),
						new Country("Albania", "AL", "ALB"),
						new Country("Armenia", "AM", "ARM"),
						new Country("Angola", "AO", "AGO"),
						new Country("Antarctica", "AQ", "ATA"),
						new Country("Argentina", "AR", "ARG"),
						new Country("American Samoa", "AS", "ASM"),
						new Country("Austria", "AT", "AUT"),
						new Country("Australia", "AU", "AUS"),
						new Country("Aruba", "AW", "ABW"),
						new Country("Åland Islands", "AX", "ALA"),
						new Country("Azerbaijan", "AZ", "AZE"),
						new Country("Bosnia and Herzegovina", "BA", "BIH"),
						new Country("Barbados", "BB", "BRB"),
						new Country("Bangladesh", "BD", "BGD"),
						new Country("Belgium", "BE", "BEL"),
						new Country("Burkina Faso", "BF", "BFA"),
						new Country("Bulgaria", "BG", "BGR"),
						new Country("Bahrain", "BH", "BHR"),
						new Country("Burundi", "BI", "BDI"),
						new Country("Benin", "BJ", "BEN"),
						new Country("Saint Barthélemy", "BL", "BLM"),
						new Country("Bermuda", "BM", "BMU"),
						new Country("Brunei Darussalam", "BN", "BRN"),
						new Country("Bolivia, Plurinational State of", "BO", "BOL"),
						new Country("Bonaire, Sint Eustatius and Saba", "BQ", "BES"),
						new Country("Brazil", "BR", "BRA"),
						new Country("Bahamas", "BS", "BHS"),
						new Country("Bhutan", "BT", "BTN"),
						new Country("Bouvet Island", "BV", "BVT"),
						new Country("Botswana", "BW", "BWA"),
						new Country("Belarus", "BY", "BLR"),
						new Country("Belize", "BZ", "BLZ"),
						new Country("Canada", "CA", "CAN"),
						new Country("Cocos (Keeling) Islands", "CC", "CCK"),
						new Country("Congo, the Democratic Republic of the", "CD", "COD"),
						new Country("Central African Republic", "CF", "CAF"),
						new Country("Congo", "CG", "COG"),
						new Country("Switzerland", "CH", "CHE"),
						new Country("Côte d'Ivoire (Ivory Coast)", "CI", "CIV"),
						new Country("Cook Islands", "CK", "COK"),
						new Country("Chile", "CL", "CHL"),
						new Country("Cameroon", "CM", "CMR"),
						new Country("China", "CN", "CHN"),
						new Country("Colombia", "CO", "COL"),
						new Country("Costa Rica", "CR", "CRI"),
						new Country("Cuba", "CU", "CUB"),
						new Country("Cabo Verde", "CV", "CPV"),
						new Country("Curaçao", "CW", "CUW"),
						new Country("Christmas Island", "CX", "CXR"),
						new Country("Cyprus", "CY", "CYP"),
						new Country("Czech Republic", "CZ", "CZE"),
						new Country("Germany", "DE", "DEU"),
						new Country("Djibouti", "DJ", "DJI"),
						new Country("Denmark", "DK", "DNK"),
						new Country("Dominica", "DM", "DMA"),
						new Country("Dominican Republic", "DO", "DOM"),
						new Country("Algeria", "DZ", "DZA"),
						new Country("Ecuador", "EC", "ECU"),
						new Country("Estonia", "EE", "EST"),
						new Country("Egypt", "EG", "EGY"),
						new Country("Western Sahara", "EH", "ESH"),
						new Country("Eritrea", "ER", "ERI"),
						new Country("Spain", "ES", "ESP"),
						new Country("Ethiopia", "ET", "ETH"),
						new Country("Finland", "FI", "FIN"),
						new Country("Fiji", "FJ", "FJI"),
						new Country("Falkland Islands (Malvinas)", "FK", "FLK"),
						new Country("Micronesia, Federated States of", "FM", "FSM"),
						new Country("Faroe Islands", "FO", "FRO"),
						new Country("France", "FR", "FRA"),
						new Country("Gabon", "GA", "GAB"),
						new Country("United Kingdom", "GB", "GBR"),
						new Country("Grenada", "GD", "GRD"),
						new Country("Georgia", "GE", "GEO"),
						new Country("French Guiana", "GF", "GUF"),
						new Country("Guernsey", "GG", "GGY"),
						new Country("Ghana", "GH", "GHA"),
						new Country("Gibraltar", "GI", "GIB"),
						new Country("Greenland", "GL", "GRL"),
						new Country("Gambia", "GM", "GMB"),
						new Country("Guinea", "GN", "GIN"),
						new Country("Guadeloupe", "GP", "GLP"),
						new Country("Equatorial Guinea", "GQ", "GNQ"),
						new Country("Greece", "GR", "GRC"),
						new Country("S. Georgia and S. Sandwich Islands", "GS", "SGS"),
						new Country("Guatemala", "GT", "GTM"),
						new Country("Guam", "GU", "GUM"),
						new Country("Guinea-Bissau", "GW", "GNB"),
						new Country("Guyana", "GY", "GUY"),
						new Country("Hong Kong", "HK", "HKG"),
						new Country("Heard Island and McDonald Islands", "HM", "HMD"),
						new Country("Honduras", "HN", "HND"),
						new Country("Croatia", "HR", "HRV"),
						new Country("Haiti", "HT", "HTI"),
						new Country("Hungary", "HU", "HUN"),
						new Country("Indonesia", "ID", "IDN"),
						new Country("Ireland", "IE", "IRL"),
						new Country("Israel", "IL", "ISR"),
						new Country("Isle of Man", "IM", "IMN"),
						new Country("India", "IN", "IND"),
						new Country("British Indian Ocean Territory", "IO", "IOT"),
						new Country("Iraq", "IQ", "IRQ"),
						new Country("Iran, Islamic Republic of", "IR", "IRN"),
						new Country("Iceland", "IS", "ISL"),
						new Country("Italy", "IT", "ITA"),
						new Country("Jersey", "JE", "JEY"),
						new Country("Jamaica", "JM", "JAM"),
						new Country("Jordan", "JO", "JOR"),
						new Country("Japan", "JP", "JPN"),
						new Country("Kenya", "KE", "KEN"),
						new Country("Kyrgyzstan", "KG", "KGZ"),
						new Country("Cambodia", "KH", "KHM"),
						new Country("Kiribati", "KI", "KIR"),
						new Country("Comoros", "KM", "COM"),
						new Country("Saint Kitts and Nevis", "KN", "KNA"),
						new Country("Korea, Democratic People's Republic of", "KP", "PRK"),
						new Country("Korea, Republic of", "KR", "KOR"),
						new Country("Kuwait", "KW", "KWT"),
						new Country("Cayman Islands", "KY", "CYM"),
						new Country("Kazakhstan", "KZ", "KAZ"),
						new Country("Lao People's Democratic Republic", "LA", "LAO"),
						new Country("Lebanon", "LB", "LBN"),
						new Country("Saint Lucia", "LC", "LCA"),
						new Country("Liechtenstein", "LI", "LIE"),
						new Country("Sri Lanka", "LK", "LKA"),
						new Country("Liberia", "LR", "LBR"),
						new Country("Lesotho", "LS", "LSO"),
						new Country("Lithuania", "LT", "LTU"),
						new Country("Luxembourg", "LU", "LUX"),
						new Country("Latvia", "LV", "LVA"),
						new Country("Libya", "LY", "LBY"),
						new Country("Morocco", "MA", "MAR"),
						new Country("Monaco", "MC", "MCO"),
						new Country("Moldova, Republic of", "MD", "MDA"),
						new Country("Montenegro", "ME", "MNE"),
						new Country("Saint Martin (French part)", "MF", "MAF"),
						new Country("Madagascar", "MG", "MDG"),
						new Country("Marshall Islands", "MH", "MHL"),
						new Country("Macedonia, the former Yugoslav Republic of", "MK", "MKD"),
						new Country("Mali", "ML", "MLI"),
						new Country("Myanmar", "MM", "MMR"),
						new Country("Mongolia", "MN", "MNG"),
						new Country("Macao", "MO", "MAC"),
						new Country("Northern Mariana Islands", "MP", "MNP"),
						new Country("Martinique", "MQ", "MTQ"),
						new Country("Mauritania", "MR", "MRT"),
						new Country("Montserrat", "MS", "MSR"),
						new Country("Malta", "MT", "MLT"),
						new Country("Mauritius", "MU", "MUS"),
						new Country("Maldives", "MV", "MDV"),
						new Country("Malawi", "MW", "MWI"),
						new Country("Mexico", "MX", "MEX"),
						new Country("Malaysia", "MY", "MYS"),
						new Country("Mozambique", "MZ", "MOZ"),
						new Country("Namibia", "NA", "NAM"),
						new Country("New Caledonia", "NC", "NCL"),
						new Country("Niger", "NE", "NER"),
						new Country("Norfolk Island", "NF", "NFK"),
						new Country("Nigeria", "NG", "NGA"),
						new Country("Nicaragua", "NI", "NIC"),
						new Country("Netherlands", "NL", "NLD"),
						new Country("Norway", "NO", "NOR"),
						new Country("Nepal", "NP", "NPL"),
						new Country("Nauru", "NR", "NRU"),
						new Country("Niue", "NU", "NIU"),
						new Country("New Zealand", "NZ", "NZL"),
						new Country("Oman", "OM", "OMN"),
						new Country("Panama", "PA", "PAN"),
						new Country("Peru", "PE", "PER"),
						new Country("French Polynesia", "PF", "PYF"),
						new Country("Papua New Guinea", "PG", "PNG"),
						new Country("Philippines", "PH", "PHL"),
						new Country("Pakistan", "PK", "PAK"),
						new Country("Poland", "PL", "POL"),
						new Country("Saint Pierre and Miquelon", "PM", "SPM"),
						new Country("Pitcairn", "PN", "PCN"),
						new Country("Puerto Rico", "PR", "PRI"),
						new Country("Palestine, State of", "PS", "PSE"),
						new Country("Portugal", "PT", "PRT"),
						new Country("Palau", "PW", "PLW"),
						new Country("Paraguay", "PY", "PRY"),
						new Country("Qatar", "QA", "QAT"),
						new Country("Réunion", "RE", "REU"),
						new Country("Romania", "RO", "ROU"),
						new Country("Serbia", "RS", "SRB"),
						new Country("Russian Federation", "RU", "RUS"),
						new Country("Rwanda", "RW", "RWA"),
						new Country("Saudi Arabia", "SA", "SAU"),
						new Country("Solomon Islands", "SB", "SLB"),
						new Country("Seychelles", "SC", "SYC"),
						new Country("Sudan", "SD", "SDN"),
						new Country("Sweden", "SE", "SWE"),
						new Country("Singapore", "SG", "SGP"),
						new Country("Saint Helena, Ascension and Tristan da Cunha", "SH", "SHN"),
						new Country("Slovenia", "SI", "SVN"),
						new Country("Svalbard and Jan Mayen", "SJ", "SJM"),
						new Country("Slovakia", "SK", "SVK"),
						new Country("Sierra Leone", "SL", "SLE"),
						new Country("San Marino", "SM", "SMR"),
						new Country("Senegal", "SN", "SEN"),
						new Country("Somalia", "SO", "SOM"),
						new Country("Suriname", "SR", "SUR"),
						new Country("South Sudan", "SS", "SSD"),
						new Country("Sao Tome and Principe", "ST", "STP"),
						new Country("El Salvador", "SV", "SLV"),
						new Country("Sint Maarten (Dutch part)", "SX", "SXM"),
						new Country("Syrian Arab Republic", "SY", "SYR"),
						new Country("Swaziland", "SZ", "SWZ"),
						new Country("Turks and Caicos Islands", "TC", "TCA"),
						new Country("Chad", "TD", "TCD"),
						new Country("French Southern Territories", "TF", "ATF"),
						new Country("Togo", "TG", "TGO"),
						new Country("Thailand", "TH", "THA"),
						new Country("Tajikistan", "TJ", "TJK"),
						new Country("Tokelau", "TK", "TKL"),
						new Country("Timor-Leste", "TL", "TLS"),
						new Country("Turkmenistan", "TM", "TKM"),
						new Country("Tunisia", "TN", "TUN"),
						new Country("Tonga", "TO", "TON"),
						new Country("Turkey", "TR", "TUR"),
						new Country("Trinidad and Tobago", "TT", "TTO"),
						new Country("Tuvalu", "TV", "TUV"),
						new Country("Taiwan", "TW", "TWN"),
						new Country("Tanzania, United Republic of", "TZ", "TZA"),
						new Country("Ukraine", "UA", "UKR"),
						new Country("Uganda", "UG", "UGA"),
						new Country("United States Minor Outlying Islands", "UM", "UMI"),
						new Country("United States", "US", "USA"),
						new Country("Uruguay", "UY", "URY"),
						new Country("Uzbekistan", "UZ", "UZB"),
						new Country("Holy See (Vatican City State)", "VA", "VAT"),
						new Country("Saint Vincent and the Grenadines", "VC", "VCT"),
						new Country("Venezuela, Bolivarian Republic of", "VE", "VEN"),
						new Country("Virgin Islands, British", "VG", "VGB"),
						new Country("Virgin Islands, U.S.", "VI", "VIR"),
						new Country("Viet Nam", "VN", "VNM"),
						new Country("Vanuatu", "VU", "VUT"),
						new Country("Wallis and Futuna", "WF", "WLF"),
						new Country("Samoa", "WS", "WSM"),
						new Country("Yemen", "YE", "YEM"),
						new Country("Mayotte", "YT", "MYT"),
						new Country("South Africa", "ZA", "ZAF"),
						new Country("Zambia", "ZM", "ZMB"),
						new Country("Zimbabwe", "ZW", "ZWE"),
					}.OrderBy(x => x.name));
				}
				
				// Returns the cached instance, whether it was just built on this read or reused
				// from an earlier one.
				return countries;
			}
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name
		{
			// CountryComboBox reads this through DisplayMemberPath, so this text is what the combo
			// box shows for each entry.
			get
			{
				return this.name;
			}
			// Changes the shared object held in the static list, so every consumer of Countries
			// sees the new name. The list is not re-sorted, so the entry keeps the position it got
			// from its old name.
			set
			{
				this.name = value;
			}
		}
	}
}
