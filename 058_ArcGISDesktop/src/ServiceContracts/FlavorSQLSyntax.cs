using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace ServiceContracts
{
	/// <summary>
	/// Filled by native code; the BStr fields and the two trailing ints must stay in this order.
	/// </summary>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	[StructLayout(LayoutKind.Sequential)]
	internal struct FlavorSQLSyntax
	{
		//Case flags
		//
		//0 = SQL keywords are lowercase
		//1 = SQL keywords are uppercase
		//2 = SQL keywords are mixed case
		//3 = Each SQL keyword supports at least two forms of case
		[MarshalAs(UnmanagedType.BStr)]
		public string caseFlags;

		//This property returns a semi-colon delimited string of special characters 
        //not supported by the database for use in table and column names.
        //An empty string returned here indicates that there are no illegal 
        //character restrictions for table and field names.
        [MarshalAs(UnmanagedType.BStr)]
		public string invalidChars;

		//This property returns a semi-colon delimited string of special characters 
        //not supported by the database to be used as the first character in table 
        //and field names. For example, in SQL you can't begin a table name with a 
        //number. An empty string returned indicates that there are no illegal starting
        //characters for table or field names.
        [MarshalAs(UnmanagedType.BStr)]
		public string invalidStartingChars;

		//This property returns a semi-colon delimited list of functions that are
        //supported by the attribute query clause in the data source. For example,
        //FieldInfos returns ROUND;SQRT;ABS.
        [MarshalAs(UnmanagedType.BStr)]
		public string functionNames;

		//This property returns a string containing a list of ANSI flavor-specific special
        //characters
        [MarshalAs(UnmanagedType.BStr)]
		public string specialChars;

		//This property returns a semi-colon delimited list of SQL keywords supported for 
        //use in SQL queries, as well as other data source-specific keywords, like DESC, 
        //LIMIT, VALIST, etc. For example, SELECT;CREATE;INSERT;DROP;GRANT;CAST;ON;IN;
        //IS;AS;LIMIT;DESC.
        [MarshalAs(UnmanagedType.BStr)]
		public string keywords;

		//Support for column data type
		//
		//Example return string: 12345:15001
		//1 = esriFieldTypeSmallInteger		2 = esriFieldTypeInteger
		//3 = esriFieldTypeSingle          	4 = esriFieldTypeDouble
		//5 = esriFieldTypeString          	6 = esriFieldTypeDate
		//7 = esriFieldTypeOID				8 = esriFieldTypeGeometry
		//9 = esriFieldTypeBlob             10= esriFieldTypeRaster
		//11 = esriFieldTypeGuid,			12= esriFieldTypeGlobalID
		//13= esriFieldTypeXML				14= esriFieldTypeBigInteger
		//15= esriFieldTypeDateOnly			16= esriFieldTypeTimeOnly      
		//17= esriFieldTypeTimestampOffset
		[MarshalAs(UnmanagedType.BStr)]
		public string fieldTypeSupport;

		//This property returns the data source specific date format, not locale-specific.
		//It shows the order a date should appear in. (Y=year,D=day, M=month). For example, 
		//YMD or MDY. This value is not locale-specific.
        [MarshalAs(UnmanagedType.BStr)]
		public string dateFormat;

		//Returns the clause supported. See esriQueryClauseTypeEnum for constant values.
		public int supportedClauses;

		//Specify the predicates that are supported.
		public int supportedPredicates;
	}
}
