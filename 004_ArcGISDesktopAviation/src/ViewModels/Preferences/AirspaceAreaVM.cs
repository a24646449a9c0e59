/*
 * Defines the flight-level override options and the view model for the airspace area preferences.
 * Each AirspaceAreaFLOverrideItem wraps one AirspaceAreaFLOverride value and gives it a localized
 * caption and tooltip; an item can be built from the enum or from its name. AirspaceAreaVM copies
 * the model's levels, units, override, type list and filter into bindable properties in
 * SetModelProperties, which runs once at construction and again on undo. Changes to the Types
 * collection and to FlightLevelOverride are written back to the model, and Modified and Complete
 * are then re-read from it. As an IQuery, the view model also feeds a query builder.
 */
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ArcGIS.Desktop.Aviation.Resources.PreferencesPaneResource;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    /// <summary>
    /// One selectable override option. Equality compares only the enum value, so an item built from
    /// the enum and one built from its name count as equal.
    /// </summary>
    internal class AirspaceAreaFLOverrideItem : IEquatable<AirspaceAreaFLOverrideItem>
    {
        internal AirspaceAreaFLOverrideItem(AirspaceAreaFLOverride type)
        {
            FlightLevelOverride = type;
            // An enum value outside the three listed cases leaves Caption null.
            switch (type)
            {
                case AirspaceAreaFLOverride.None:
                    Caption = PreferencesPaneResource.None;
                    break;
                case AirspaceAreaFLOverride.High:
                    Caption = PreferencesPaneResource.High;
                    break;
                case AirspaceAreaFLOverride.Low:
                    Caption = PreferencesPaneResource.Low;
                    break;
            }
        }

        /// <summary>
        /// Name matching is exact and case-sensitive. Any other string, such as "none", an empty
        /// string or null, falls back to None. The caption is taken from the resolved value, so
        /// this constructor always sets one.
        /// </summary>
        internal AirspaceAreaFLOverrideItem(string type)
        {
            switch (type)
            {
                case "None":
                    FlightLevelOverride = AirspaceAreaFLOverride.None;
                    break;
                case "High":
                    FlightLevelOverride = AirspaceAreaFLOverride.High;
                    break;
                case "Low":
                    FlightLevelOverride = AirspaceAreaFLOverride.Low;
                    break;
                default:
                    FlightLevelOverride = AirspaceAreaFLOverride.None;
                    break;
            }

            switch (FlightLevelOverride)
            {
                case AirspaceAreaFLOverride.None:
                    Caption = PreferencesPaneResource.None;
                    break;
                case AirspaceAreaFLOverride.High:
                    Caption = PreferencesPaneResource.High;
                    break;
                case AirspaceAreaFLOverride.Low:
                    Caption = PreferencesPaneResource.Low;
                    break;
            }
        }

        /// <summary>
        /// Caption is ignored, so looking up a freshly built item in FLOverrideItems finds the
        /// existing entry with the same value.
        /// </summary>
        public bool Equals(AirspaceAreaFLOverrideItem other)
        {
            return FlightLevelOverride == other.FlightLevelOverride;
        }

        public AirspaceAreaFLOverride FlightLevelOverride { get; set; }
        public string Caption { get; set; }

        /// <summary>
        /// Computed on every read from the current value; values outside the three cases give an
        /// empty string.
        /// </summary>
        public string ToolTip
        {
            get
            {
                switch (FlightLevelOverride)
                {
                    case AirspaceAreaFLOverride.None:
                        return PreferencesPaneResource.FLOverride_NoneToolTip;
                    case AirspaceAreaFLOverride.High:
                        return PreferencesPaneResource.FLOverride_HighToolTip;
                    case AirspaceAreaFLOverride.Low:
                        return PreferencesPaneResource.FLOverride_LowToolTip;
                    default:
                        return String.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Implements IQuery so the query builder can read QueryType, FromClause and the other settings
    /// from this object.
    /// </summary>
    internal class AirspaceAreaVM : PreferenceViewModel, IQuery
    {
        private AirspaceAreaPreference _model;
        private List<(string code, string description)> _AirspaceTypesWDescription;

        /// <summary>
        /// airspaceTypeCodesWDesc holds code/description pairs for the type selector. _Types and
        /// the selector must exist before SetModelProperties fills them. The Types handler is
        /// attached only after that first fill, so building the view model does not write back to
        /// the model or change Modified.
        /// </summary>
        public AirspaceAreaVM(AirspaceAreaPreference model, IQueryBuilder qb, List<(string code, string description)> airspaceTypeCodesWDesc)
            : base(model)
        {
            _model = model;
            _Types = new ObservableCollection<string>();
            _AirspaceTypesWDescription = airspaceTypeCodesWDesc;
            QueryBuilder = qb;
            QueryType = QueryType.SIMPLE_QUERY;
            FromClause = "Airspace";

            // Maps each unit key to its localized display text.
            _AirspaceAreaUnits = new ObservableDictionary<string, string>();
            _AirspaceAreaUnits.Add("FlightLevel", PreferencesPaneResource.FlightLevel);
            _AirspaceAreaUnits.Add("Feet", PreferencesPaneResource.EsriUnitFeet);
            _AirspaceAreaUnits.Add("Meters", PreferencesPaneResource.EsriUnitMeters);

            // The options are listed in the order None, Low, High, which is the order they are
            // displayed.
            _flOverrideItems = new ObservableCollection<AirspaceAreaFLOverrideItem>();
            _flOverrideItems.Add(new AirspaceAreaFLOverrideItem(AirspaceAreaFLOverride.None));
            _flOverrideItems.Add(new AirspaceAreaFLOverrideItem(AirspaceAreaFLOverride.Low));
            _flOverrideItems.Add(new AirspaceAreaFLOverrideItem(AirspaceAreaFLOverride.High));
            _AirspaceTypeSelector = new SelectorViewModel("Types");
            SetModelProperties();
            _Types.CollectionChanged += OnTypesCollectionChanged;
        }

        #region Destructo
        /// <summary>
        /// Detaches the Types handler that was attached in the constructor.
        /// </summary>
        ~AirspaceAreaVM()
        {
            _Types.CollectionChanged -= OnTypesCollectionChanged;
        }
        #endregion

        #region properties
        private ObservableCollection<string> _Types;
        public ObservableCollection<string> Types
        {
            get { return _Types; }
            set { SetProperty(ref _Types, value, () => Types); }
        }

        private double _HighLevel;
        public double HighLevel
        {
            get { return _HighLevel; }
            set
            {
                SetProperty(ref _HighLevel, value, () => HighLevel);
            }
        }

        private double _LowLevel;
        public double LowLevel
        {
            get { return _LowLevel; }
            set
            {
                SetProperty(ref _LowLevel, value, () => LowLevel);
            }
        }

        private string _Units;
        public string Units
        {
            get { return _Units; }
            set { SetProperty(ref _Units, value, () => Units); }
        }

        private string _Filter;
        public string Filter
        {
            get { return _Filter; }
            set { SetProperty(ref _Filter, value, () => Filter); }
        }

        private AirspaceAreaFLOverrideItem _FlightLevelOverride;

        public AirspaceAreaFLOverrideItem FlightLevelOverride
        {
            get { return _FlightLevelOverride; }
            // TypeToolTip is derived from the selected item, so it has to be re-announced whenever
            // the selection changes.
            set
            {
                SetProperty(ref _FlightLevelOverride, value, () => FlightLevelOverride);
                NotifyPropertyChanged("TypeToolTip");
            }
        }

        private readonly ObservableCollection<AirspaceAreaFLOverrideItem> _flOverrideItems;
        public ObservableCollection<AirspaceAreaFLOverrideItem> FLOverrideItems => _flOverrideItems;

        public QueryType QueryType { get; set; }
        public String FromClause { get; set; }
        public IQueryBuilder QueryBuilder { get; set; }

        private bool qBInitialized;
        public Boolean QBInitialized
        {
            get { return qBInitialized; }
            set { SetProperty(ref qBInitialized, value, () => QBInitialized); }
        }
        private bool qBExpanded;
        public Boolean QBExpanded
        {
            get { return qBExpanded; }
            set { SetProperty(ref qBExpanded, value, () => QBExpanded); }
        }

        private ObservableDictionary<string, string> _AirspaceAreaUnits;

        public ObservableDictionary<string, string> AirspaceAreaUnits
        {
            get { return _AirspaceAreaUnits; }
            set { SetProperty(ref _AirspaceAreaUnits, value, () => AirspaceAreaUnits); }
        }

        private SelectorViewModel _AirspaceTypeSelector;
        public SelectorViewModel AirspaceTypeSelector
        {
            get { return _AirspaceTypeSelector; }
            set { SetProperty(ref _AirspaceTypeSelector, value, () => AirspaceTypeSelector); }
        }

        /// <summary>
        /// Empty while no override item is selected.
        /// </summary>
        public string TypeToolTip
        {
            get
            {
                if (_FlightLevelOverride != null)
                    return _FlightLevelOverride.ToolTip;
                return string.Empty;
            }
        }


        #endregion properties


        /// <summary>
        /// Types is rebuilt from the model's original "Types" value, so an undo restores the
        /// starting list. When this runs again from UndoAllChanges, the Types handler is already
        /// attached. Clear and each Add then also rewrite _model.Types and refresh Modified and
        /// Complete.
        /// </summary>
        protected override void SetModelProperties()
        {
            base.SetModelProperties();

            LowLevel = _model.LowLevel;
            HighLevel = _model.HighLevel;
            Units = _model.Units;
            // The model stores the enum value, so the enum constructor is used here. Raising the
            // notification runs OnPropertyChanged, which writes the same value back to the model
            // and refreshes Modified and Complete.
            FlightLevelOverride = new AirspaceAreaFLOverrideItem(_model.FlightLevelOverride);
            NotifyPropertyChanged("FlightLevelOverride");

            List<string> typesList = _model.GetOriginalValue("Types") as List<string>;
            Types.Clear();
            // Iterates a copy of the model's list, so the model's list and Types stay separate
            // collections.
            foreach (string type in typesList.ToList())
                Types.Add(type);

            Filter = _model.Filter;

            // The backing field is passed by ref, which ties the selector to the same collection
            // that raises OnTypesCollectionChanged.
            AirspaceTypeSelector.UpdateSelector(_AirspaceTypesWDescription, ref _Types);

            // Lets the query builder re-read this object's query settings after the values are
            // reloaded.
            QueryBuilder.UpdateQuery(this, true);
        }

        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);

            // The override is the only property that this handler pushes to the model.
            if (e.PropertyName == "FlightLevelOverride")
            {
                _model.FlightLevelOverride = FlightLevelOverride.FlightLevelOverride;
                Modified = _model.IsEdited;
                Complete = _model.IsComplete;
            }
        }

        protected override void UndoAllChanges()
        {
            base.UndoAllChanges();
            SetModelProperties();
        }

        #region event handlers
        /// <summary>
        /// Fires on every add, remove or clear. The model receives a new copy of the list each
        /// time, so it never holds the view model's collection itself.
        /// </summary>
        private void OnTypesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            _model.Types = new List<string>(Types);
            Modified = _model.IsEdited;
            Complete = _model.IsComplete;
        }
        #endregion
    }
}
