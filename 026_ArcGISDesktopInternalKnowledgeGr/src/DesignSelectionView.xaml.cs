using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for DesignSelectionView.xaml
	/// </summary>
	public partial class DesignSelectionView : UserControl
	{
		/// <summary>
		/// Only builds the XAML tree; the data context supplies behaviour.
		/// </summary>
		public DesignSelectionView()
		{
			InitializeComponent();
		}
	}
}
