using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Use these settings for using a link chart's properties when creating centrality measures.
	/// </summary>
	public class CentralityPropertyInfo : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
		/// <summary>
		/// Holds a single selectable property name, together with an optional error or warning to
		/// show beside it.
		/// </summary>
		private string _name;

		private bool _showError = false;
		private string _errorMessage = null;
		private bool _showWarning = false;
		private string _warningMessage = null;

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public CentralityPropertyInfo() { }


		/// <summary>
		/// The name of the property.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				NotifyPropertyChanged("Name");
			}
		}

		/// <summary>
		/// A flag denoting if a problem occured when retrieving the property, e.g. the property type is not matching to a specific usage.
		/// </summary>
		public bool ShowError
		{
			get
			{
				return _showError;
			}
			set
			{
				// ErrorMessage is notified as well, because bindings may show the message only
				// while ShowError is true.
				_showError = value;
				NotifyPropertyChanged("ShowError");
				NotifyPropertyChanged("ErrorMessage");
			}
		}

		/// <summary>
		/// A message to display along the error.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return _errorMessage;
			}
			set
			{
				_errorMessage = value;
				NotifyPropertyChanged("ErrorMessage");
			}
		}


		/// <summary>
		/// A flag denoting if a problem with the property occured, but the property can still be used, e.g. it is not existing in the current data model. This means this is a candidate for a linkchart
		/// relationship type that should be added to the current model.
		/// </summary>
		public bool ShowWarning
		{
			get
			{
				return _showWarning;
			}
			set
			{
				_showWarning = value;
				NotifyPropertyChanged("ShowWarning");
				NotifyPropertyChanged("WarningMessage");
			}
		}

		/// <summary>
		/// A message to display along the warning.
		/// </summary>
		public string WarningMessage
		{
			get
			{
				return _warningMessage;
			}
			set
			{
				_warningMessage = value;
				NotifyPropertyChanged("WarningMessage");
			}
		}


		/// <summary>
		/// Used for names that no relationship type in the current model contains but that stay
		/// selectable; the warning is set and never cleared here.
		/// </summary>
		internal void SetNotInDataModelWarning()
		{
			ShowWarning = true;
			WarningMessage = Resources.Lch_CentralityPropertyNotExistMessage;
		}
	}
}
