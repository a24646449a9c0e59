/*
 * Parses a conflict report JSON into ConflictItem objects, one per entry of its conflicts list and
 * in the same order. It keeps the raw JSON and starts result as undefined.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Utilities;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
	public class PortalProjectConflictUIPayload
	{
		public List<ConflictItem> items = new List<ConflictItem>();
		public string originalJson;
		public ConflictUIResult result;
		public PortalProjectConflictUIPayload(string payloadJSON)
		{
			originalJson = payloadJSON;
			result = ConflictUIResult.undefined;
			var report = JsonConvert.DeserializeObject<ActionReport>(payloadJSON);
			// The report must carry a conflicts list; a null report or a null list makes this loop
			// throw.
			foreach (SaveAction saveAction in report.conflicts)
			{
				var conflictItem = new ConflictItem(saveAction);
				items.Add(conflictItem);
			}
		}
	}
}
