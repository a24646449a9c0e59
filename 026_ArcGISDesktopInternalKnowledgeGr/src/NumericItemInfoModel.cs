using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that represents a number in String and Double format.
	/// </summary>
	public class NumericItemInfoModel : PropertyChangedBase
	{
		/// <summary>
		/// Value and DisplayText are stored separately and never kept in step here, so the caller
		/// must set both.
		/// </summary>
		private double _value;
		private bool _isNew;
		private string _displayText = string.Empty;

		/// <summary>
		/// Constructor.
		/// </summary>
		public NumericItemInfoModel()
		{ }

		/// <summary>
		/// The numerical value.
		/// </summary>
		public double Value
		{
			get { return _value; }
			set { _value = value; NotifyPropertyChanged("Value"); }
		}

		/// <summary>
		/// The String value of the number.
		/// </summary>
		public string DisplayText
		{
			get { return _displayText; }
			set { _displayText = value; NotifyPropertyChanged("DisplayText"); }
		}

		/// <summary>
		/// Indicates whether the item is new and unsaved..
		/// </summary>
		public bool IsNew
		{
			// Setting IsNew raises its own notification and nothing else; clearing it is left to
			// the caller.
			get { return _isNew; }
			set { _isNew = value; NotifyPropertyChanged("IsNew"); }
		}
	}
}
