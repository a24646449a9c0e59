/*
 * View model for the airspace line preference. It exposes the chosen airspace types and labels, a
 * filter, a cluster tolerance, units and a type selector, and it serves as the IQuery for a simple
 * query on "Airspace". The constructor fills seven unit choices mapped to resource strings, then
 * SetModelProperties loads the model's original values. Any edit to the Types or Labels
 * collections is copied back to the model as a new list, and Modified and Complete are then read
 * from the model. UndoAllChanges reverts through the base class and reloads.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    internal class AirspaceLineVM : PreferenceViewModel, IQuery
    {
        /// <summary>
        /// Typed view of the base Model; the as cast yields null when Model is not an
        /// AirspaceLinesPreference, so every use of it relies on the model given to the
        /// constructor.
        /// </summary>
        private AirspaceLinesPreference _model => Model as AirspaceLinesPreference;
        private List<string> _AirspaceLabels;
        public List<string> AirspaceLabels
        {
            get { return _AirspaceLabels; }
        }

        private List<(string Label, string Description)> _AirspaceTypesWithDesc;
        public List<string> AirspaceTypes
        {
            // Builds a fresh list of labels from the label–description pairs on every read, so
            // changing the returned list does not alter the stored pairs.
            get { return _AirspaceTypesWithDesc.Select(t => t.Label).ToList(); }
        }

        private string _Filter;
        public string Filter
        {
            get { return _Filter; }
            set { SetProperty(ref _Filter, value, () => Filter); }
        }

        private ObservableCollection<string> _Types;
        public ObservableCollection<string> Types
        {
            get { return _Types; }
            set { SetProperty(ref _Types, value, () => Types); }
        }

        private ObservableCollection<string> _Labels;
        public ObservableCollection<string> Labels
        {
            get { return _Labels; }
            set { SetProperty(ref _Labels, value, () => Labels); }
        }

        private double _ClusterTolerance;
        public double ClusterTolerance
        {
            get { return _ClusterTolerance; }
            set { SetProperty(ref _ClusterTolerance, value, () => ClusterTolerance); }
        }

        private string _Units;
        public string Units
        {
            get { return _Units; }
            set { SetProperty(ref _Units, value, "Units"); }
        }

        public QueryType QueryType { get; set; }
        public IQueryBuilder QueryBuilder { get; set; }
        public string FromClause { get; set; }

        private bool qBInitialized = false;
        public bool QBInitialized
        {
            get { return qBInitialized; }
            set { SetProperty(ref qBInitialized, value, "QBInitialized"); }
        }

        private bool qBExpanded = false;
        public bool QBExpanded
        {
            get { return qBExpanded; }
            set { SetProperty(ref qBExpanded, value, "QBExpanded"); }
        }

        private SelectorViewModel _TypeSelector;
        public SelectorViewModel TypeSelector
        {
            get { return _TypeSelector; }
            set { SetProperty(ref _TypeSelector, value, "TypeSelector"); }
        }

        private ObservableDictionary<esriUnits, string> _UnitOptions;
        public ObservableDictionary<esriUnits, string> UnitOptions
        {
            get { return _UnitOptions; }
            set { SetProperty(ref _UnitOptions, value, "UnitOptions"); }
        }

        /// <summary>
        /// QueryBuilder is assigned before SetModelProperties runs because that method calls
        /// UpdateQuery on it; the unit options are filled first as well.
        /// </summary>
        public AirspaceLineVM(AirspaceLinesPreference model, IQueryBuilder qb, List<string> airspaceLabels, List<(string Label, string Description)> typesWDesc) : base(model)
        {
            Model = model;
            _AirspaceLabels = airspaceLabels;
            _AirspaceTypesWithDesc = typesWDesc;
            _UnitOptions = new ObservableDictionary<esriUnits, string>();
            _UnitOptions.Add(esriUnits.esriDecimalDegrees, PreferencesPaneResource.EsriUnitDecimalDegrees);
            _UnitOptions.Add(esriUnits.esriMeters, PreferencesPaneResource.EsriUnitMeters);
            _UnitOptions.Add(esriUnits.esriKilometers, PreferencesPaneResource.EsriUnitKilometers);
            _UnitOptions.Add(esriUnits.esriMiles, PreferencesPaneResource.EsriUnitMiles);
            _UnitOptions.Add(esriUnits.esriNauticalMiles, PreferencesPaneResource.EsriUnitNauticalMiles);
            _UnitOptions.Add(esriUnits.esriYards, PreferencesPaneResource.EsriUnitYards);
            _UnitOptions.Add(esriUnits.esriFeet, PreferencesPaneResource.EsriUnitFeet);
            QueryBuilder = qb;
            FromClause = "Airspace";
            QueryType = QueryType.SIMPLE_QUERY;
            SetModelProperties();
        }

        /// <summary>
        /// Detaches the handlers from the current collections; both collections are created by
        /// SetModelProperties during construction.
        /// </summary>
        ~AirspaceLineVM()
        {
            _Types.CollectionChanged -= OnTypesCollectionChanged;
            _Labels.CollectionChanged -= OnLabelsCollectionChanged;
        }

        protected override void SetModelProperties()
        {
            base.SetModelProperties();
            // Unhooks the old collections before they are replaced, so edits to a discarded
            // collection no longer write into the model.
            if (Labels != null)
            {
                Labels.CollectionChanged -= OnLabelsCollectionChanged;
            }

            if (Types != null)
            {
                Types.CollectionChanged -= OnTypesCollectionChanged;
            }

            ClusterTolerance = _model.ClusterTolerance;
            Units = _model.Units;
            Filter = _model.Filter;
            // Reads the model's original values, not edited ones, and sorts them so the lists show
            // alphabetically; handlers are attached only after each new collection is built, so
            // loading does not itself mark the preference modified.
            var originalTypes = _model.GetOriginalValue("Types") as List<string>;
            originalTypes.Sort();
            Types = new ObservableCollection<string>(originalTypes);
            Types.CollectionChanged += OnTypesCollectionChanged;
            var originalLabels = _model.GetOriginalValue("Labels") as List<string>;
            originalLabels.Sort();
            Labels = new ObservableCollection<string>(originalLabels);
            Labels.CollectionChanged += OnLabelsCollectionChanged;
            // Passes this view model, as IQuery, to the query builder only after Filter and both
            // collections have been reloaded.
            QueryBuilder.UpdateQuery(this, true);

            Complete = _model.IsComplete;
        }

        /// <summary>
        /// Copies the whole collection into a new list on the model for any add, remove or move,
        /// then takes Modified and Complete from the model's own IsEdited and IsComplete, so the
        /// model decides both states.
        /// </summary>
        private void OnTypesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (Model as AirspaceLinesPreference).Types = new List<string>(Types);
            Modified = (Model as AirspaceLinesPreference).IsEdited;
            Complete = (Model as AirspaceLinesPreference).IsComplete;
        }

        private void OnLabelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (Model as AirspaceLinesPreference).Labels = new List<string>(Labels);
            Modified = (Model as AirspaceLinesPreference).IsEdited;
            Complete = (Model as AirspaceLinesPreference).IsComplete;
        }

        /// <summary>
        /// Reverts through the base class first, then reloads every property from the model's
        /// original values, replacing the Types and Labels collections.
        /// </summary>
        protected override void UndoAllChanges()
        {
            base.UndoAllChanges();
            SetModelProperties();
        }
    }
}
