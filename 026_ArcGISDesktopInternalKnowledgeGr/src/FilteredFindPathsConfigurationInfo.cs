using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that contains information about the configuration to run the Find Paths task and filters out certain entities, relationships, and properties.
	/// </summary>
	public class FilteredFindPathsConfigurationInfo : PropertyChangedBase
	{
		// Contains a filtered find paths configuration that is currently being modified in the view model.
		// This configuration should only be considered complete after the Save button has been clicked.
		private FilteredFindPathsConfiguration _unsavedConfiguration = null;
		/// <summary>
		/// Only the constructor and SetServiceURI write this field, and neither raises a change
		/// notification, so bindings to ServiceURI will not see a later change.
		/// </summary>
		private string _serviceURI = string.Empty;
		private string _investigationName = string.Empty;
		private string _configurationName = string.Empty;
		/// <summary>
		/// The CIM path is fixed at construction; there is no setter or other method that changes
		/// it.
		/// </summary>
		private string _cimPath = string.Empty;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceURI">The URI of the service containing the configuration.
		/// Empty if the configuration is not on a service.</param>
		/// <param name="cimPath">The CIM path of the configuration.</param>
		/// <param name="investigationName">The investigation name of the configuration.</param>
		/// <param name="configurationName">The name of the configuration.</param>
		public FilteredFindPathsConfigurationInfo(string serviceURI, string cimPath,
			string investigationName, string configurationName)
		{
			// The arguments are stored as given, with no null check, so a null argument replaces
			// the empty-string default.
			_serviceURI = serviceURI;
			_cimPath = cimPath;
			_investigationName = investigationName;
			_configurationName = configurationName;
		}

		/// <summary>
		/// The URI of the service containing the configuration.
		/// Empty if the configuration is not on a service.
		/// </summary>
		public string ServiceURI { get { return _serviceURI; } }

		/// <summary>
		/// The CIM path of the configuration.
		/// </summary>
		public string CimPath { get { return _cimPath; } }

		/// <summary>
		/// The CIM path of the investigation that holds the configuration (the path it was made with), by the name the pane reads.
		/// </summary>
		public string InvestigationCimPath { get { return _cimPath; } }

		/// <summary>
		/// The investigation name of the configuration.
		/// </summary>
		public string InvestigationName
		{
			get { return _investigationName; }
			// Only the investigation and configuration names can be edited through bindings; the
			// URI and CIM path are read-only to callers.
			set { _investigationName = value; NotifyPropertyChanged("InvestigationName"); }
		}

		/// <summary>
		/// The display name of the configuration.
		/// </summary>
		public string ConfigurationName
		{
			get { return _configurationName; }
			set { _configurationName = value; NotifyPropertyChanged("ConfigurationName"); }
		}

		/// <summary>
		/// Gets or sets the unsaved configuration.
		/// </summary>
		/// <value>
		/// The unsaved configuration.
		/// </value>
		public FilteredFindPathsConfiguration UnsavedConfiguration
		{
			get { return _unsavedConfiguration; }
			// Replacing the unsaved configuration raises a notification, but changes made inside
			// the existing object do not raise one here.
			set { _unsavedConfiguration = value; NotifyPropertyChanged("UnsavedConfiguration"); }
		}

		/// <summary>
		/// Sets the service URI.
		/// </summary>
		/// <param name="serviceURI">The service URI.</param>
		internal void SetServiceURI(string serviceURI)
		{
			// The service URI is updated without a notification, so any bound view keeps showing
			// the old URI until it reads the property again.
			_serviceURI = serviceURI;
		}
	}
}
