using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Base class for all the results from the Link Chart Results Pane Content View
	/// </summary>
	internal abstract class LinkChartAnalysisResultItem : PropertyChangedBase
	{
		private string _name;

		private bool _isSelected;

		/// <summary>
		/// Each subclass either sets this in its constructor or computes it in the getter.
		/// </summary>
		public abstract string CopyResult { get; protected set; }

		public string Name
		{
			get => _name;
			// Uses SetProperty so bound views get a change notification.
			set => SetProperty(ref _name, value, nameof(Name));
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value, nameof(IsSelected));
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// Null until a subclass assigns Name.
			return Name;
		}
	}
}
