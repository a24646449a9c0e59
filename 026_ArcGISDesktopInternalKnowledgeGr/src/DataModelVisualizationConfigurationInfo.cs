/*
 * Holds the identifying strings for a knowledge graph visualization configuration and builds a
 * display caption from them. InvestigationName and ConfigurationName raise change notifications
 * when set. ServiceURI and CimPath are read-only, apart from the internal SetServiceURI.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class DataModelVisualizationConfigurationInfo : PropertyChangedBase
  {
		private string _serviceURI = string.Empty;
		private string _investigationName = string.Empty;
		private string _configurationName = string.Empty;
		private string _cimPath = string.Empty;

    /// <summary>
    /// The empty-string field defaults are overwritten by whatever is passed here, including null.
    /// </summary>
    public DataModelVisualizationConfigurationInfo(string serviceURI, string cimPath, string investigationName, string configurationName)
    {
			_serviceURI = serviceURI;
			_cimPath = cimPath;
			_investigationName = investigationName;
			_configurationName = configurationName;
    }

		public string ServiceURI
		{ get { return _serviceURI; } }

		public string CimPath
		{ get { return _cimPath; } }

		public string InvestigationName
		{
			get { return _investigationName; }
			set
			{
				_investigationName = value;
				NotifyPropertyChanged(nameof(InvestigationName));
			}
		}

		public string ConfigurationName
		{
			get { return _configurationName; }
			set
			{
				_configurationName = value;
				NotifyPropertyChanged(nameof(ConfigurationName));
			}
		}

		/// <summary>
		/// With configuration name "Config" and investigation "Inv", this gives "Config (Inv)". A
		/// null part concatenates as empty. No notification is raised for Caption when either name
		/// changes.
		/// </summary>
		public string Caption
		{ get { return _configurationName + " (" + _investigationName + ")"; } }

		/// <summary>
		/// Assigns the field without raising a change notification for ServiceURI.
		/// </summary>
		internal void SetServiceURI(string serviceURI)
		{
			_serviceURI = serviceURI;
		}
	}
}
