/*
 * Backs a wizard page where the user picks ring trade areas or drive-time trade areas, types up to
 * three distances, and chooses dissolve, travel direction, time zone, polygon detail and date
 * options. The constructor fills every option list and selects each list's first entry, then
 * subscribes to its own PropertyChanged so that editing any distance string revalidates the page.
 * Choosing the drive-time menu item loads travel modes and search tolerance units from the shared
 * wizard model asynchronously, while choosing rings switches the offered units to distance units.
 * On deactivation, valid distances are sorted, stripped of zeros and written back to the wizard
 * model together with a description built from the largest distance. Small immutable view models
 * at the end wrap menu items, name/alias pairs, travel modes and travel units for binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Models;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Controls.EvaluateSite;

namespace ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.ViewModels
{
    internal class BufferPageViewModel : BaseWizardPageViewModel<EvaluateSiteWizardModel, BufferPageModel>
    {
        public BufferPageViewModel()
            : base(new BufferPageModel())
        {
            // The backing field starts true, so the page is explicitly marked invalid until
            // distances are checked.
            IsValid = false;
            GPToolMenu = new ObservableCollection<GPToolNavigationMenuItem>()
            {
                new GPToolNavigationMenuItem(GPToolNavigationMenu.esri_browsePlaces_TradeAreaRings,
                    LocalResources.EvaluateSite.BufferPageRes.GPToolMenuItemTradeAreaRingsText,
                    new Images.ResourceImage("EvaluationSiteRingSelection").CreateImageSource32()),
                new GPToolNavigationMenuItem(GPToolNavigationMenu.esri_browsePlaces_DriveTimeTradeAreas,
                    LocalResources.EvaluateSite.BufferPageRes.GPToolMenuItemDriveTimeText,
                    new Images.ResourceImage("EvaluationSiteDriveTime").CreateImageSource32()),
            };

            // The menu must be filled first, because this setter reads the selected item's type;
            // the first item is the rings tool, so this runs the distance-unit branch and
            // validates while the distance strings are still null, which yields an empty radius
            // list and leaves IsValid false.
            SelectedGPToolMenuItem = GPToolMenu.FirstOrDefault();

            // Each option list pairs a fixed key with localized display text, and each selection
            // defaults to its first entry: Disks, TOWARD_STORES, TIME_ZONE_AT_LOCATION and
            // STANDARD.
            DissolveOptions = new ObservableCollection<NameAliasViewModel>
            {
                new NameAliasViewModel("Disks", LocalResources.EvaluateSite.BufferPageRes.DissolveOptionsDisksText),
                new NameAliasViewModel("Rings", LocalResources.EvaluateSite.BufferPageRes.DissolveOptionsRingsText),
            };

            SelectedDissolveOption = DissolveOptions.FirstOrDefault();

            TravelDirections = new ObservableCollection<NameAliasViewModel>
            {
                new NameAliasViewModel("TOWARD_STORES",
                    LocalResources.EvaluateSite.BufferPageRes.TravelDirectionTowardStores),
                new NameAliasViewModel("AWAY_FROM_STORES",
                    LocalResources.EvaluateSite.BufferPageRes.TravelDirectionAwayFromStores),
            };

            SelectedTravelDirection = TravelDirections.FirstOrDefault();

            TimeZones = new ObservableCollection<NameAliasViewModel>
            {
                new NameAliasViewModel("TIME_ZONE_AT_LOCATION",
                    LocalResources.EvaluateSite.BufferPageRes.TimeZoneAtLocation),
                new NameAliasViewModel("UTC", LocalResources.EvaluateSite.BufferPageRes.TimeZoneUTC),
            };

            SelectedTimeZone = TimeZones.FirstOrDefault();

            PolygonDetailUnits = new ObservableCollection<NameAliasViewModel>
            {
                new NameAliasViewModel("STANDARD", LocalResources.EvaluateSite.BufferPageRes.PolygonDetailStandard),
                new NameAliasViewModel("GENERALIZED",
                    LocalResources.EvaluateSite.BufferPageRes.PolygonDetailGeneralized),
                new NameAliasViewModel("HIGH", LocalResources.EvaluateSite.BufferPageRes.PolygonDetailHigh),
            };

            SelectedPolygonDetailUnit = PolygonDetailUnits.FirstOrDefault();

            DateTimeControlViewModel = new GpDateViewModel();

            // Default radii 5, 10 and 15; these assignments run before the handler below is
            // attached, so they do not trigger validation on their own, and the page's validity is
            // recomputed when it is activated.
            FirstDistanceUnit = "5";
            SecondDistanceUnit = "10";
            ThirdDistanceUnit = "15";
            IsLoading = false;

            // From here on, any change to one of the three distance strings reruns CheckValidity
            // through this handler.
            PropertyChanged += BufferPageViewModel_PropertyChanged;
        }

        public GpDateViewModel DateTimeControlViewModel
        {
            get => _dateTimeControlViewModel;
            set => SetProperty(ref _dateTimeControlViewModel, value, () => DateTimeControlViewModel);
        }

        private GpDateViewModel _dateTimeControlViewModel;

        public TravelModeViewModel SelectedDistanceType
        {
            get => _selectedDistanceType;
            set
            {
                // A null selection, such as a cleared binding, is ignored, so the previous travel
                // mode and its units stay in place.
                if (value is null)
                {
                    return;
                }

                // The field is assigned before the unit type is computed, so the getter used below
                // already returns the new travel mode.
                _selectedDistanceType = value;
                // Drive-distance modes use distance units; every other distance type uses time
                // units.
                var unitType = SelectedDistanceType.DistanceType == DistanceCalcType.DriveDistance
                    ? ImpedanceUnitType.Distance
                    : ImpedanceUnitType.Time;

                // Replaces the offered unit list and resets the chosen unit to that type's
                // default, so a unit from the previous type never stays selected.
                PointsUnits = ImpedanceUnit.GetUnitsByType(unitType);
                SelectedDistanceUnit = ImpedanceUnit.GetDefaultUnitByType(unitType);
                SetProperty(ref _selectedDistanceType, value, () => SelectedDistanceType);
                // The explicit notifications raise the change even though the field already holds
                // the new value when SetProperty runs, and the label is refreshed because it
                // depends on the travel mode.
                NotifyPropertyChanged("SelectedDistanceType");
                NotifyPropertyChanged("DistanceUnitsLabel");
            }
        }

        private TravelModeViewModel _selectedDistanceType;

        public List<TravelModeViewModel> DistanceTypesCollection
        {
            get => _distanceTypesCollection;
            set => SetProperty(ref _distanceTypesCollection, value, () => DistanceTypesCollection);
        }

        private List<TravelModeViewModel> _distanceTypesCollection = new List<TravelModeViewModel>();

        public ImpedanceUnit SelectedDistanceUnit
        {
            get => _selectedDistanceUnit;
            set
            {
                // Null is ignored, keeping the previous unit.
                if (null != value)
                    SetProperty(ref _selectedDistanceUnit, value, "SelectedDistanceUnit");
            }
        }

        private ImpedanceUnit _selectedDistanceUnit;

        public string DistanceUnitsLabel
        {
            get
            {
                // Shows the time label only when the drive-time tool is chosen and the travel mode
                // measures time; rings and drive-distance modes show the radius label.
                return DriveTimeChecked &&
                       SelectedDistanceType?.DistanceType == DistanceCalcType.DriveTime
                    ? LocalResources.EvaluateSite.BufferPageRes.TimeLabel
                    : LocalResources.EvaluateSite.BufferPageRes.RadiusLabel;
            }
        }

        public string DissolveOptionLabel => LocalResources.EvaluateSite.BufferPageRes.DissolveOption;

        /// <summary>
        /// Distances are kept as text from the input boxes and only parsed in GetRadii, so invalid
        /// text is stored and then rejected during validation.
        /// </summary>
        public string FirstDistanceUnit
        {
            get => _firstDistanceUnit;
            set
            {
                SetProperty(ref _firstDistanceUnit, value, () => FirstDistanceUnit);
                // The named notification is what BufferPageViewModel_PropertyChanged listens for
                // to revalidate.
                NotifyPropertyChanged("FirstDistanceUnit");
            }
        }

        public string SecondDistanceUnit
        {
            get => _secondDistanceUnit;
            set
            {
                SetProperty(ref _secondDistanceUnit, value, () => SecondDistanceUnit);
                NotifyPropertyChanged("SecondDistanceUnit");
            }
        }

        public string ThirdDistanceUnit
        {
            get => _thirdDistanceUnit;
            set
            {
                SetProperty(ref _thirdDistanceUnit, value, () => ThirdDistanceUnit);
                NotifyPropertyChanged("ThirdDistanceUnit");
            }
        }

        private string _firstDistanceUnit;
        private string _secondDistanceUnit;
        private string _thirdDistanceUnit;

        /// <summary>
        /// True while travel modes are loading for the drive-time tool.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value, "IsLoading");
            }
        }

        private bool _isLoading;

        public override bool IsValid
        {
            get => _isValid;
            set
            {
                SetProperty(ref _isValid, value, "IsValid");
            }
        }

        private bool _isValid = true;

        public Size UnitComboBoxDesiredSize
        {
            get => _unitComboBoxDesiredSize;
            set => SetProperty(ref _unitComboBoxDesiredSize, value, "UnitComboBoxDesiredSize");
        }

        private Size _unitComboBoxDesiredSize;

        public ObservableCollection<GPToolNavigationMenuItem> GPToolMenu
        {
            get => _gpToolMenu;
            set => SetProperty(ref _gpToolMenu, value, () => GPToolMenu);
        }

        private ObservableCollection<GPToolNavigationMenuItem> _gpToolMenu;

        /// <summary>
        /// Switching tools reconfigures units and validity; DriveTimeChecked is updated after the
        /// branch, so code reached from the branch still sees the old flag.
        /// </summary>
        public GPToolNavigationMenuItem SelectedGPToolMenuItem
        {
            get => _selectedGPToolMenuItem;
            set
            {
                SetProperty(ref _selectedGPToolMenuItem, value, () => SelectedGPToolMenuItem);

                // SetTravelModeParameters is async void, so it runs only up to its first await
                // here and the rest of its work finishes later, after this setter has returned.
                if (_selectedGPToolMenuItem.ItemType == GPToolNavigationMenu.esri_browsePlaces_DriveTimeTradeAreas)
                {
                    SetTravelModeParameters();
                }
                else
                {
                    // Ring trade areas always use distance units with the default distance unit
                    // selected.
                    PointsUnits = ImpedanceUnit.GetUnitsByType(ImpedanceUnitType.Distance);
                    SelectedDistanceUnit = ImpedanceUnit.GetDefaultUnitByType(ImpedanceUnitType.Distance);
                    CheckValidity();
                }

                DriveTimeChecked = _selectedGPToolMenuItem.ItemType ==
                                   GPToolNavigationMenu.esri_browsePlaces_DriveTimeTradeAreas;

                // Refreshes the label immediately; it is raised again by SelectedDistanceType once
                // travel modes finish loading.
                NotifyPropertyChanged("DistanceUnitsLabel");
            }
        }

        private GPToolNavigationMenuItem _selectedGPToolMenuItem;

        public ObservableCollection<NameAliasViewModel> DissolveOptions
        {
            get => _dissolveOptions;
            set => SetProperty(ref _dissolveOptions, value, () => DissolveOptions);
        }

        private ObservableCollection<NameAliasViewModel> _dissolveOptions;

        public NameAliasViewModel SelectedDissolveOption
        {
            get => _selectedDissolveOption;
            set => SetProperty(ref _selectedDissolveOption, value, () => SelectedDissolveOption);
        }

        private NameAliasViewModel _selectedDissolveOption;

        /// <summary>
        /// True when the drive-time tool is the current menu item; it feeds DistanceUnitsLabel.
        /// </summary>
        public bool DriveTimeChecked
        {
            get => _driveTimeChecked;
            set => SetProperty(ref _driveTimeChecked, value, () => DriveTimeChecked);
        }

        private bool _driveTimeChecked;

        /// <summary>
        /// Units offered in the unit picker, replaced whenever the tool or travel mode changes the
        /// unit type.
        /// </summary>
        public IReadOnlyList<ImpedanceUnit> PointsUnits
        {
            get => _pointsUnits;
            protected set => SetProperty(ref _pointsUnits, value, () => PointsUnits);
        }

        private IReadOnlyList<ImpedanceUnit> _pointsUnits = new List<ImpedanceUnit>();

        public ObservableCollection<NameAliasViewModel> TravelDirections
        {
            get => _travelDirections;
            protected set => SetProperty(ref _travelDirections, value, () => TravelDirections);
        }

        private ObservableCollection<NameAliasViewModel> _travelDirections;

        public NameAliasViewModel SelectedTravelDirection
        {
            get => _selectedTravelDirection;
            set => SetProperty(ref _selectedTravelDirection, value, () => SelectedTravelDirection);
        }

        private NameAliasViewModel _selectedTravelDirection;

        public ObservableCollection<NameAliasViewModel> TimeZones
        {
            get => _timeZones;
            protected set => SetProperty(ref _timeZones, value, () => TimeZones);
        }

        private ObservableCollection<NameAliasViewModel> _timeZones;

        public NameAliasViewModel SelectedTimeZone
        {
            get => _selectedTimeZone;
            set => SetProperty(ref _selectedTimeZone, value, () => SelectedTimeZone);
        }

        private NameAliasViewModel _selectedTimeZone;

        public List<TravelUnitViewModel> SearchToleranceUnits
        {
            get => _searchToleranceUnits;
            protected set => SetProperty(ref _searchToleranceUnits, value, () => SearchToleranceUnits);
        }

        private List<TravelUnitViewModel> _searchToleranceUnits = new List<TravelUnitViewModel>();

        public TravelUnitViewModel SelectedSearchToleranceUnit
        {
            get => _selectedSearchToleranceUnit;
            set => SetProperty(ref _selectedSearchToleranceUnit, value, () => SelectedSearchToleranceUnit);
        }

        private TravelUnitViewModel _selectedSearchToleranceUnit;

        public ObservableCollection<NameAliasViewModel> PolygonDetailUnits
        {
            get => _polygonDetailUnits;
            protected set => SetProperty(ref _polygonDetailUnits, value, () => PolygonDetailUnits);
        }

        private ObservableCollection<NameAliasViewModel> _polygonDetailUnits = new ObservableCollection<NameAliasViewModel>();

        public NameAliasViewModel SelectedPolygonDetailUnit
        {
            get => _selectedPolygonDetailUnit;
            set => SetProperty(ref _selectedPolygonDetailUnit, value, () => SelectedPolygonDetailUnit);
        }

        private NameAliasViewModel _selectedPolygonDetailUnit;

        /// <summary>
        /// Loads travel modes for the drive-time tool; every exception is caught here because an
        /// async void method has no caller to observe it.
        /// </summary>
        private async void SetTravelModeParameters()
        {
            // IsLoading is set and validity checked before the await so the page reflects the
            // current distances while the load is pending.
            IsLoading = true;
            CheckValidity();

            try
            {
                await WizardModel.LoadTravelModesInfo();

                // Copies the wizard model's lists so this page's collections are separate list
                // instances.
                DistanceTypesCollection = new List<TravelModeViewModel>(WizardModel.DistanceTypesCollection);
                // Assigning through the property also resets PointsUnits and the selected unit for
                // the chosen mode's unit type.
                SelectedDistanceType = DistanceTypesCollection.FirstOrDefault();
                var unitType = SelectedDistanceType.DistanceType == DistanceCalcType.DriveDistance
                    ? ImpedanceUnitType.Distance
                    : ImpedanceUnitType.Time;

                SelectedDistanceUnit = ImpedanceUnit.GetDefaultUnitByType(unitType);
                SearchToleranceUnits = new List<TravelUnitViewModel>(WizardModel.SearchToleranceUnits);
                SelectedSearchToleranceUnit = SearchToleranceUnits.FirstOrDefault();
            }
            catch (Exceptions.NetworkDatasetIsUnlicensedException)
            {
                DialogManager.ShowMessageBox(LocalResources.EvaluateSite.EvaluateSiteCommonRes.NetworkDatasetIsUnlicensed,
                    LocalResources.CommonRes.Error,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                IsValid = false;
            }
            catch
            {
                DialogManager.ShowMessageBox(LocalResources.EvaluateSite.EvaluateSiteCommonRes.InvalidDataSource,
                    LocalResources.CommonRes.Error,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                IsValid = false;
            }
            finally
            {
                // Cleared on success and failure alike.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Revalidates on every activation, since the distances may have been set before the change
        /// handler existed or while the page was inactive.
        /// </summary>
        public override async System.Threading.Tasks.Task OnActivateAsync()
        {
            await base.OnActivateAsync();
            CheckValidity();
        }

        public override async System.Threading.Tasks.Task OnDeactivateAsync()
        {
            await base.OnDeactivateAsync();

            try
            {
                // The wizard model is written only when the distances are valid; otherwise its
                // previous values are kept.
                if (CheckValidity())
                {
                    // Example: "10", "0", "5" parses to [10, 0, 5], sorts to [0, 5, 10], becomes
                    // Distances [5, 10], and Area_Desc is "10" followed by the selected unit's
                    // NAUnit.
                    var distances = GetRadii();
                    Array.Sort(distances);

                    WizardModel.Distances = distances
                        .Where(x => x != 0)
                        .ToArray();
                    WizardModel.Area_Desc = $"{distances.Max()} {_selectedDistanceUnit?.NAUnit}";
                }
            }
            catch { }
        }

        /// <summary>
        /// Empty or null strings are skipped, so "5", "", "15" gives [5, 15]; remaining strings go
        /// through double.Parse with the current culture, which throws on non-numeric text and
        /// leaves the callers to catch it.
        /// </summary>
        private double[] GetRadii()
        {
            var rad = new[] { FirstDistanceUnit, SecondDistanceUnit, ThirdDistanceUnit };

            return Array.ConvertAll(rad.Where(x => !string.IsNullOrEmpty(x)).ToArray(), double.Parse);
        }

        /// <summary>
        /// Valid when at least one radius is nonzero and none is negative, e.g. [0, 10] is valid,
        /// [0, 0] and [-5, 10] are not, and unparseable text or all-empty input is invalid; the
        /// result is also stored in IsValid.
        /// </summary>
        private bool CheckValidity()
        {
            try
            {
                var radii = GetRadii();
                IsValid = radii.Any(x => x != 0) && !radii.Any(x => x < 0);
            }
            catch
            {
                IsValid = false;
            }

            return IsValid;
        }

        /// <summary>
        /// Only the three distance properties trigger revalidation; other property changes on this
        /// view model are ignored.
        /// </summary>
        private void BufferPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName is "FirstDistanceUnit" or "SecondDistanceUnit" or "ThirdDistanceUnit")
            {
                CheckValidity();
            }
        }
    }

    /// <summary>
    /// Immutable entry in the tool menu; ToString returns the enum name of its tool type.
    /// </summary>
    internal class GPToolNavigationMenuItem : Framework.Contracts.PropertyChangedBase
    {
        public GPToolNavigationMenu ItemType { get; }
        public string Text { get; }
        public System.Windows.Media.ImageSource ItemImage { get; }

        public GPToolNavigationMenuItem(
            GPToolNavigationMenu browseItemType,
            string text,
            System.Windows.Media.ImageSource itemImage)
        {
            ItemType = browseItemType;
            Text = text;
            ItemImage = itemImage;
        }

        public override string ToString() => ItemType.ToString();
    }

    /// <summary>
    /// Immutable pair of a fixed key (Name) and localized display text (Alias); ToString returns
    /// the key.
    /// </summary>
    internal class NameAliasViewModel : Framework.Contracts.PropertyChangedBase
    {
        public string Name { get; }
        public string Alias { get; }

        public NameAliasViewModel(string name, string alias)
        {
            Name = name;
            Alias = alias;
        }

        public override string ToString() => Name;
    }

    /// <summary>
    /// Snapshot of a TravelModeInfo's name, alternate name, ID and distance type; DistanceType
    /// decides whether distance or time units are offered.
    /// </summary>
    internal class TravelModeViewModel : Framework.Contracts.PropertyChangedBase
    {
        public string Name { get; }
        public string AltName { get; }
        public string ID { get; }
        public DistanceCalcType DistanceType { get; }

        public TravelModeViewModel(TravelModeInfo travelModeInfo)
        {
            Name = travelModeInfo.Name;
            AltName = travelModeInfo.AltName;
            ID = travelModeInfo.ID;
            DistanceType = travelModeInfo.DistanceType;
        }

        public override string ToString() => Name;
    }

    /// <summary>
    /// Snapshot of a TravelUnit for the search tolerance picker; the unit's Text becomes Name.
    /// </summary>
    internal class TravelUnitViewModel : Framework.Contracts.PropertyChangedBase
    {
        public string Name { get; }
        public DistanceCalcType DistanceType { get; }

        public TravelUnitViewModel(TravelUnit travelUnit)
        {
            Name = travelUnit.Text;
            DistanceType = travelUnit.DistanceType;
        }
    }
}
