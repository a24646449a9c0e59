using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.KnowledgeGraph;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.KnowledgeGraph
{
	/// <summary>
	/// Dropdown that contains saved queries.
	/// </summary>
	public partial class SavedQueriesSelectorControl : UserControl
	{
		public SavedQueriesSelectorControl()
		{
			InitializeComponent();
		}

		// Using a DependencyProperty as the backing store for SavedQueryManager.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SavedQueryManagerProperty =
			DependencyProperty.Register("SavedQueryManager", typeof(SavedQueryManager), typeof(SavedQueriesSelectorControl), new PropertyMetadata(null));

		/// <summary>
		/// Bindings and styles set the dependency property directly and skip this wrapper, so any
		/// logic added to the setter would not run. The value is null until set.
		/// </summary>
		public SavedQueryManager SavedQueryManager
		{
			get => (SavedQueryManager)GetValue(SavedQueryManagerProperty);
			set => SetValue(SavedQueryManagerProperty, value);
		}
	}
}
