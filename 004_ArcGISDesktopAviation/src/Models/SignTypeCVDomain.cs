using System;

namespace ArcGIS.Desktop.Aviation.Models
{
	/// <summary>
	/// Object to handle code/value pairs for the “SIGN_TYPE” field domains.
	/// </summary>
	internal class SignTypeCVDomain
	{
		#region Constructor

		/// <summary>
		/// Construct a DomainValue to get and cache CodedName and CodedValue information.
		/// </summary>
		/// <param name="sCodeName">Coded Name string.</param>
		/// <param name="sCodeValue">Coded Value string.</param>
		public SignTypeCVDomain(string sCodeName, string sCodeValue)
		{
			CodedName = sCodeName;
			CodedValue = sCodeValue;

			// Parse out Code from Name (Remove Coded Value information)
			// In format such as: White Background PERMANENT - RUNWAY DISTANCE REMAINING SIGN (PHONETIC) [35]
			try
			{
				// Find first Code Pair
				int iBegin = sCodeName.IndexOf("[");
				// Only the first bracket pair is used. If "]" comes before "[", the length goes
				// negative and Substring throws, which the catch turns into -1.
				int iEnd = sCodeName.IndexOf("]");
				if ((iBegin >= 0) && (iEnd >= 0))
				{
					string sCode = sCodeName.Substring(iBegin + 1, iEnd - iBegin - 1);
					// Non-numeric or out-of-range text throws here and also ends as -1, so -1
					// marks any name without a readable code.
					Code = Convert.ToInt32(sCode);
				}
				else
				{
					// Did not find the code pair
					Code = -1;
				}
			}
			catch (Exception)
			{
				// Cannot convert to Int
				Code = -1;
			}
		}

		#endregion

		/// <summary>
		/// Domain Coded Value string “1R-19L”
		/// </summary>
		public string CodedValue
		{
			get;
			private set;
		}

		/// <summary>
		/// Domain Coded Name such as “Permanent-Runway Hold Position (RWHP) [7]”
		/// </summary>
		public string CodedName
		{
			get;
			private set;
		}

		/// <summary>
		/// Numeric code from CodedName, such as 7.
		/// </summary>
		public int Code
		{
			get;
			private set;
		}
	}
}
