using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
	/// <summary>
	/// Class used to convert old Guids from attributes of workflow manager 1.x service into new propertyKeys
	/// </summary>
	class JobPaneIDConverter
	{
		static Dictionary<string, string> conversionMap = null;

		/// <summary>
		/// Method to convert guid into job tab propertyKey
		/// </summary>
		/// <param name="guid"></param>
		/// <returns></returns>
		public static string ConvertGuidToPropName(string guid)
		{
			// The map is built on first use; the null check is not synchronized.
			if (conversionMap == null) Initialize();
			// An unknown key throws KeyNotFoundException rather than returning null.
			return conversionMap[guid];
		}

		/// <summary>
		/// initialize the map since all values are known at compile time
		/// </summary>
		static void Initialize()
		{
			// Keys are compared case-sensitively, so the lookup must use the same lowercase
			// hyphenated form.
			conversionMap = new Dictionary<string, string>();
			conversionMap.Add(@"67d3b662-9d75-38d9-be72-ea04474dbb57", "SHOWMAPVIEWTAB");
			conversionMap.Add(@"17ae8fc9-7401-3e99-8c88-6c655b185c7c", "SHOWEXTPROPTAB");
			conversionMap.Add(@"f0079993-c602-3b88-a789-f14829dce140", "SHOWAOITAB");
			conversionMap.Add(@"1c5ae7d7-7dd9-3c85-92b1-82290494b51f", "SHOWLINKPROPTAB");
			conversionMap.Add(@"d559646b-651a-39c0-9ae8-7e7f712ea90c", "SHOWATTACHTAB");
			conversionMap.Add(@"7e97d5a3-498a-38c8-896b-e68d1f0975d7", "SHOWHOLDSTAB");
			conversionMap.Add(@"5547a44f-ff0f-3212-b168-32da4d36cf78", "SHOWDEPENDSTAB");
			conversionMap.Add(@"714bef08-df5a-36db-9375-9c30e2ad7342", "SHOWNOTESTAB");
			conversionMap.Add(@"8d0d7b33-4e6b-3812-95a0-ba22df89a425", "SHOWHISTORYTAB");
			conversionMap.Add(@"0df4cb39-80d7-35e8-b491-6969cb1467bb", "SHOWSTEPDESCTAB");
		}
	}
}
