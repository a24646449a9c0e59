using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.KnowledgeGraph;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.KnowledgeGraph
{
	/// <summary>
	/// Logic for the banner that appears on the bottom of LC IDS if the selection does not match the result of the most recently
	///  executed saved query.
	/// </summary>
	public partial class SavedQueryConflictBanner : UserControl
	{
		public SavedQueryConflictBanner()
		{
			InitializeComponent();
		}

		// Using a DependencyProperty as the backing store for SavedQueryManager. This enables animation, styling, binding, etc...

		public static readonly DependencyProperty SavedQueryManagerProperty =
			DependencyProperty.Register("SavedQueryManager", typeof(SavedQueryManager), typeof(SavedQueryConflictBanner), new PropertyMetadata(null));

		/// <summary>
		/// This is null until set. WPF bindings write the dependency property directly rather than
		/// calling this setter, so any logic placed in the setter would be skipped.
		/// </summary>
		public SavedQueryManager SavedQueryManager
		{
			get => (SavedQueryManager)GetValue(SavedQueryManagerProperty);
			set => SetValue(SavedQueryManagerProperty, value);
		}
	}
}
