/*
 * Holds one tool's display settings: name, tool id, title, two icons, a delegate name and tooltip
 * text. The icon getters return the stored icon value as is, unless _gpIcon is set. In that case
 * they pass it with ".png" to DEUtils.GetGPIconPath.
 */
using Newtonsoft.Json;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.DataEngineering
{
	public struct DEToolConfiguration
	{
		public string _name;
		public string _tool_id;
		public string _icon;
		public string _icon32;
		public string _title;
		public bool _gpIcon;
		public string _delegateFnc;
		
		public string _toolTipHeader;
		public string _toolTipText;
		
		/// <summary>
		/// The title parameter is fourth and comes before icon32, so positional calls must follow
		/// this order.
		/// </summary>
		public DEToolConfiguration(string name, string tool_id ="", string icon = "", string tittle = "",  string icon32 = "",
			string delegateName = "", bool gpIcon = false, string toolTipHeader = "", string toolTipText = "")
		{
			_name = name;
			_tool_id = tool_id;
			_icon = icon;
			_title = tittle;
			_icon32 = icon32;
			_gpIcon = gpIcon;
			_delegateFnc = delegateName;

			_toolTipHeader = toolTipHeader;
			_toolTipText = toolTipText;
		}

		public string GetIcon16()
		{
			if (_gpIcon)
			{
				return DEUtils.GetGPIconPath(_icon, ".png");
			}

			return _icon;
		}

		public string GetIcon32()
		{
			if (_gpIcon)
			{
				return DEUtils.GetGPIconPath(_icon32, ".png");
			}

			return _icon32;
		}
	}
}
