/*
 * Holds one web map configuration choice with its grouping, names, tool text and visibility. The
 * constructor derives an automation ID from the configuration mode.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
	internal class WebMapConfigViewModel : PropertyChangedBase
	{
		/// <summary>
		/// AutomationID is assigned once in the constructor, so changing ConfigMode later leaves it
		/// unchanged.
		/// </summary>
		public ConfigurationMode ConfigMode { get; set; }
		public string GroupName { get; set; }
		public string DisplayName { get; set; }
		public string FullName { get; set; }
		public string ToolInfo { get; set; }

		public string ToolTip { get; set; }
		public string AutomationID { get; set; }

		public bool Visible { get; set; }

		public WebMapConfigViewModel(ConfigurationMode mode, string groupName, string displayName, string fullName, string toolInfo, string tooltip, bool visible = true)
		{
			ConfigMode = mode;
			GroupName = groupName;
			DisplayName = displayName;
			FullName = fullName;
			ToolInfo = toolInfo;
			ToolTip = tooltip;
			Visible = visible;
			// Each by-reference and copy mode gets its own ID. For example,
			// ConfigurationCopyEditMode gives "_configEditByValue", and any mode not listed here
			// falls through to "_configCustomized".
			if (mode == ConfigurationMode.ConfigurationByRefReadOnlyMode)
			{
				AutomationID = "_configExploratoryByRef";
			}
			else if (mode == ConfigurationMode.ConfigurationByRefEditMode)
			{
				AutomationID = "_configEditByRef";
			}
			else if (mode == ConfigurationMode.ConfigurationByRefVisualizationMode)
			{
				AutomationID = "_configVisualizationByRef";
			}
			else if (mode == ConfigurationMode.ConfigurationCopyReadOnlyMode)
			{
				AutomationID = "_configExploratoryByValue";
			}
			else if (mode == ConfigurationMode.ConfigurationCopyEditMode)
			{
				AutomationID = "_configEditByValue";
			}
			else if (mode == ConfigurationMode.ConfigurationCopyVisualizationMode)
			{
				AutomationID = "_configVisualizationByValue";
			}
			else
			{
				AutomationID = "_configCustomized";
			}
		}
	}
}
