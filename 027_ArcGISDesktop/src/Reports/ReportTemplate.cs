using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// Immutable description of a report template, except for Description, which can be changed
	/// internally.
	/// </summary>
	public class ReportTemplate
	{
		private string _path;
		private string _Name;
		private bool _isGrouping;
		private bool _isRelated;
		private string _description;
		private bool _isCustom;
		private string _docJson;
		private bool _isLabel;

		/// <summary>
		/// Values are stored exactly as given, with no checks. Grouping and related flags control
		/// which data sources CreateReport accepts.
		/// </summary>
		internal ReportTemplate(string path, string name, bool isGrouping, bool isRelated, string description, bool isCustom, string docJson, bool isLabel)
		{
			this._path = path;
			this._Name = name;
			this._isGrouping = isGrouping;
			this._isRelated = isRelated;
			this._description = description;
			this._isCustom = isCustom;
			this._docJson = docJson;
			_isLabel = isLabel;
		}
		/// <summary>
		/// Path of the template.
		/// </summary>
		public string Path => _path;
		/// <summary>
		/// The name of the template.
		/// </summary>
		public string Name => _Name;
		/// <summary>
		/// Whether the template is for a grouped report.
		/// </summary>
		public bool IsGrouping => _isGrouping;
		/// <summary>
		/// Whether the template is for a related report.
		/// </summary>
		public bool IsRelated => _isRelated;
		/// <summary>
		/// The description of the report template.
		/// </summary>
		public string Description
		{
			get { return _description; }
			// Internal setter, so the description can be localized or replaced after the template
			// is built.
			internal set { _description = value; }
		}
		/// <summary>
		/// Whether the report template is specified by the user.
		/// </summary>
		public bool IsCustom => _isCustom;
		/// <summary>
		/// The report behavior information of the report template.
		/// </summary>
		public string DocJson => _docJson;
		/// <summary>
		/// Whether the report is created for a label display.
		/// </summary>
		public bool IsLabel => _isLabel;
	}
}
