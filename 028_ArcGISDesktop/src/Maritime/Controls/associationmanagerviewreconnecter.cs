/*
 * Code-behind for the association manager view. Its only logic resets the view model's
 * association-creation state whenever the tree selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using AssociationManagerVM = ArcGIS.Desktop.Internal.Maritime.Controls.AssociationManagerVM;

namespace ArcGIS.Desktop.Maritime.Controls
{
	public partial class AssociationManagerView : UserControl	
	{
		public AssociationManagerView()
		{
			InitializeComponent();
		}

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Does nothing when DataContext is not an AssociationManagerVM.
            AssociationManagerVM view = DataContext as AssociationManagerVM;
            if (view != null)
            {
                view.AssociationCreationCount = 0;
                view.AddAssociationCompleted = false;
            }
        }
    }
}
