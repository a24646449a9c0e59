/*
 * Backs the start page: the control creates a view model that exposes three lazily created child
 * view models, a navigation command and a selected menu index. Navigating with an integer sets the
 * selected index and checks only the toggle button at that position. Index 3 is diverted to open
 * the settings backstage instead of becoming the selection. ToggleButtons must be assigned before
 * navigation runs, because both its setter and the command walk that list.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.UI.Resources;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Drone2Map
{
    /// <summary>
    /// Interaction logic for Start.xaml
    /// </summary>
    public partial class StartPage : UserControl
    {
        public StartPage()
        {
            InitializeComponent();
            // Each StartPage instance creates its own view model, so navigation state is not
            // shared between pages.
            this.DataContext = new StartPageViewModel();            
        }
    }


    internal class StartPageViewModel : PropertyChangedBase
    {
        private ResourcesViewModel _resourcesVM;

        private OpenProjectViewModel _openProjectVM;

        private RelayCommand _navigationCommand;

        /// <summary>
        /// Complete list of toggle buttons, used to switch the view
        /// </summary>
        private List<System.Windows.Controls.Primitives.ToggleButton> _toggleButtons;

        private int _selectedMenuIndex;

        private NewProjectViewModel _newProjectVM;


        public RelayCommand NavigationCommand
        {
            get { return _navigationCommand; }
        }
        internal List<System.Windows.Controls.Primitives.ToggleButton> ToggleButtons
        {
            get
            {
                return _toggleButtons;
            }
            set
            {
                _toggleButtons = value;
                // Checks only the button at the current index and leaves the others unchanged. An
                // index past the end is skipped, while a null list throws on Count.
                if (this._selectedMenuIndex < this._toggleButtons.Count)
                {
                    var toggleButton = _toggleButtons.ElementAt(this._selectedMenuIndex);
                    if (toggleButton != null)
                        toggleButton.IsChecked = true;
                }
            }
        }

        public StartPageViewModel()
        {
            // The can-execute delegate always returns true, so the command never disables itself.
            _navigationCommand = new RelayCommand(param => this.OnNavigate(param), () => true, true, true);
        }

        internal Button SettingsButton { get; set; }

        /// <summary>
        /// Currently selected menu index
        /// </summary>
        public int SelectedMenuIndex
        {
            get
            {
                return _selectedMenuIndex;
            }
            set
            {
                // Index 3 is never stored: settings open and the previous index stays. SetProperty
                // is not called, so no change is raised and bound views keep the old selection.
                if (value == 3)
                {
                    var prevSelectedMenu = this._selectedMenuIndex;
                    OpenSettings(prevSelectedMenu);
                }
                else
                {
                    this.SetProperty(ref this._selectedMenuIndex, value);
                }
            }
        }

        public NewProjectViewModel NewProjectVM
        {
            get 
            {
                // Created on first read and cached, so later reads return the same instance. The
                // other two child view models follow the same pattern.
                if (_newProjectVM == null)
                    _newProjectVM = new NewProjectViewModel();
                
                return _newProjectVM;
            }
        }

        public ResourcesViewModel ResourcesVM
        {
            get
            {
                if (_resourcesVM == null)
                    _resourcesVM = new ResourcesViewModel();

                return _resourcesVM;
            }
        }

        public OpenProjectViewModel OpenProjectVM
        {
            get
            {
                if (_openProjectVM == null)
                    _openProjectVM = new OpenProjectViewModel();

                return _openProjectVM;
            }
        }

        private void OnNavigate(object param)
        {
            // Any parameter other than a boxed int is ignored. Example with five buttons and index
            // 1 selected: param 3 opens settings and leaves the index at 1, yet the loop still
            // checks button 3 and unchecks the rest.
            if (param is int)
            {
                var selectedMenu = (int)param;
                this.SelectedMenuIndex = selectedMenu;

                int idx = 0;
                foreach (var button in _toggleButtons)
                {
                    button.IsChecked = (idx == selectedMenu);
                    idx++;
                }
            }
        }

        private void OpenSettings(Int32 selectedMenuIdx)
        {
            // The passed index is not used; the method only calls the module to open the settings
            // backstage.
            Drone2MapModule.OnOpenSettingsBackstage();
        }
    }
}
