/*
 * Hosts the start page by creating its view model, binding it as the data context and filling the
 * two content hosts with the open-project and new-project panels. Pressing Escape while a list
 * item has keyboard focus clears the selection of the list box that contains that item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using System.Web;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using WPFControls = ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.Internal.CIM;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for StartPage2.xaml
    /// </summary>
    internal partial class StartPage2 : UserControl 
    {
        private StartPageVM _startPageVM;

        public StartPage2()
        {
            InitializeComponent();

            _startPageVM = new StartPageVM(false);
            // The panels placed in the content hosts below inherit this data context unless they
            // set their own.
            this.DataContext = _startPageVM;

            OpenProjectContent.Content = new StartPageOpenProjectCotent();
            NewProjectContent.Content = new StartPageNewProjectContent();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Base key handling runs first, and this only reacts to Escape released while focus is
            // on a list item.
            if (e.Key == Key.Escape && Keyboard.FocusedElement is ListBoxItem)
            {
                ListBox listbox = UIHelper.FindAncestor<ListBox>(Keyboard.FocusedElement as ListBoxItem);  
                // Nothing is cleared when no enclosing ListBox is found.
                if (listbox != null)
                  listbox.UnselectAll();
            }
        }
    }
}
