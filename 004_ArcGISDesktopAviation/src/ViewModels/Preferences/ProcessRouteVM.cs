/*
 * View model for the route-processing preference: it shows two selectable field lists, for
 * ATSRoute and ATSRoute_C, and four options, and mirrors changes into the ProcessRoutePreference
 * model. Changes to the selected-field collections reach the model through CollectionChanged
 * handlers, and option changes through the PropertyChanged handler; after each change the dirty or
 * complete state is recomputed. SerializeJSON writes the current values into the JSON string.
 * UndoAllChanges reverts the model first and then reloads the view model from it.
 */
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models.PreferenceModels;
using ArcGIS.Desktop.Aviation.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    internal class ProcessRouteVM : PreferenceVM
    {
        private readonly ProcessRoutePreference _model;

        private string _workspaceConnection;

        /// <summary>
        /// Full lists of field names offered by the selectors, kept so UpdateSelectors can rebuild
        /// them. They stay null until SetATSRoute_Fields or SetATSRoute_C_Fields is called.
        /// </summary>
        private List<string> _ATSRouteFields;
        private List<string> _ATSRoute_C_Fields;
        private bool _bIsInitialized = false;
        private SelectorViewModel _ATSRoute_Field_Selector;
        private ObservableCollection<string> _SelectedATSRouteFields;
        private SelectorViewModel _ATSRoute_C_Field_Selector;
        private ObservableCollection<string> _SelectedATSRoute_C_Fields;
        private readonly object _collectionLock = new object();
        private bool _hideOverlaps;
        private bool _concatenate;
        private bool _offset;
        private double _offsetValue;

        /// <summary>
        /// Handlers are attached before InitializeCollections, so each field name copied from the
        /// model into a selected collection is forwarded back to the model by the CollectionChanged
        /// handler. The four options are then written to the backing fields directly, which raises
        /// no PropertyChanged and so sends nothing back to the model.
        /// </summary>
        public ProcessRouteVM(ProcessRoutePreference model) : base(model)
        {
            _model = model;

            _ATSRoute_Field_Selector = new SelectorViewModel("ATSRoute Fields");
            _ATSRoute_C_Field_Selector = new SelectorViewModel("ATSRoute_C Fields");
            _SelectedATSRouteFields = new ObservableCollection<string>();
            _SelectedATSRoute_C_Fields = new ObservableCollection<string>();

            _SelectedATSRouteFields.CollectionChanged += _selectedATSRouteFields_CollectionChanged;
            _SelectedATSRoute_C_Fields.CollectionChanged += _selectedATSRouteCFields_CollectionChanged;
            PropertyChanged += ProcessRouteVM_PropertyChanged;
            ATSRoute_Field_Selector.SelectionMade += ATSRouteFieldSelectionMade;
            ATSRoute_C_Field_Selector.SelectionMade += ATSRouteC_FielnSelectionMade;

            InitializeCollections();

            _hideOverlaps = _model.HideOverlaps;
            _concatenate = _model.Concatenate;
            _offset = _model.Offset;
            _offsetValue = _model.OffsetValue;


            // Completeness is computed again once everything is loaded, because the option fields
            // above were set without going through the property handler.
            Complete = IsComplete;
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor; it runs only when the garbage
        /// collector finalizes the object.
        /// </summary>
        ~ProcessRouteVM()
        {
            _SelectedATSRouteFields.CollectionChanged -= _selectedATSRouteFields_CollectionChanged;
            _SelectedATSRoute_C_Fields.CollectionChanged -= _selectedATSRouteCFields_CollectionChanged;
            PropertyChanged -= ProcessRouteVM_PropertyChanged;
            ATSRoute_Field_Selector.SelectionMade -= ATSRouteFieldSelectionMade;
            ATSRoute_C_Field_Selector.SelectionMade -= ATSRouteC_FielnSelectionMade;
        }

        #region Properties

        /// <summary>
        /// A selector object for the ATSRoute fields.
        /// </summary>
        public SelectorViewModel ATSRoute_Field_Selector
        {
            get { return _ATSRoute_Field_Selector; }
            set { SetProperty(ref _ATSRoute_Field_Selector, value, () => ATSRoute_Field_Selector); }
        }

        /// <summary>
        /// The collection of selected ATSRoute fields names to use.
        /// </summary>
        public ObservableCollection<string> SelectedATSRouteFields
        {
            get { return _SelectedATSRouteFields; }
            set { SetProperty(ref _SelectedATSRouteFields, value, () => SelectedATSRouteFields); }
        }

        /// <summary>
        /// A selector object for the ATSRoute_C fields.
        /// </summary>
        public SelectorViewModel ATSRoute_C_Field_Selector
        {
            get { return _ATSRoute_C_Field_Selector; }
            set { SetProperty(ref _ATSRoute_C_Field_Selector, value, () => ATSRoute_C_Field_Selector); }
        }

        /// <summary>
        /// The collection of selected ATSRoute_C fields names to use.
        /// </summary>
        public ObservableCollection<string> SelectedATSRouteCFields
        {
            get { return _SelectedATSRoute_C_Fields; }
            set { SetProperty(ref _SelectedATSRoute_C_Fields, value, () => SelectedATSRouteCFields); }
        }

        /// <summary>
        /// A flag, indicating if overlaps should be hidden.
        /// </summary>
        public bool HideOverlaps
        {
            get { return _hideOverlaps; }
            // The name raised here must match the HideOverlaps case in
            // ProcessRouteVM_PropertyChanged, which is what copies the value into the model. The
            // same holds for the other three option properties.
            set { SetProperty(ref _hideOverlaps, value, () => HideOverlaps); }
        }

        /// <summary>
        /// A flag, indicating if intersections should be concatenated.
        /// </summary>
        public bool Concatenate
        {
            get { return _concatenate; }
            set { SetProperty(ref _concatenate, value, () => Concatenate); }
        }

        /// <summary>
        /// A flag, indicating if intersections should be offset.
        /// </summary>
        public bool Offset
        {
            get { return _offset;}
            set { SetProperty(ref _offset, value, () => Offset); }
        }

        /// <summary>
        /// The offset value.
        /// </summary>
        public double OffsetValue
        {
            get { return _offsetValue; }
            set { SetProperty(ref _offsetValue, value, () => OffsetValue); }
        }
        #endregion

        /// <summary>
        /// Only Add and Remove are forwarded. A Reset, as raised by Clear, or a Replace or Move
        /// reaches neither model method, though Complete is still recomputed.
        /// </summary>
        private void _selectedATSRouteCFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (string i in e.NewItems)
                    _model.AddATSRoute_C_Field(i);
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (string i in e.OldItems)
                    _model.RemoveATSRoute_C_Field(i);
            }

            Complete = IsComplete;
        }

        private void _selectedATSRouteFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (string i in e.NewItems)
                    _model.AddATSRoute_Field(i);
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (string i in e.OldItems)
                    _model.RemoveATSRoute_Field(i);
            }

            Complete = IsComplete;
        }

        /// <summary>
        /// A selection on either selector only recomputes Modified; the selected names reach the
        /// model through the collection handlers.
        /// </summary>
        private void ATSRouteC_FielnSelectionMade(object sender, string e)
        {
            Modified = IsDirty;
        }

        private void ATSRouteFieldSelectionMade(object sender, string e)
        {
            Modified = IsDirty;
        }

        /// <summary>
        /// For the four options, the model is updated before Modified is recomputed, so that
        /// CheckIfDirty, which reads _model.Modified, sees the new value. Name and Description
        /// changes only recompute the states.
        /// </summary>
        private void ProcessRouteVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name":
                case "Description":
                    Modified = IsDirty;
                    Complete = IsComplete;
                    break;
                case "HideOverlaps":
                    _model.SetHideOverlaps(HideOverlaps);
                    Modified = IsDirty;
                    Complete = IsComplete;
                    break;
                case "Concatenate":
                    _model.SetConcatenate(Concatenate);
                    Modified = IsDirty;
                    Complete = IsComplete;
                    break;
                case "Offset":
                    _model.SetOffset(Offset);
                    Modified = IsDirty;
                    Complete = IsComplete;
                    break;
                case "OffsetValue":
                    _model.SetOffsetValue(OffsetValue);
                    Modified = IsDirty;
                    Complete = IsComplete;
                    break;
            }
        }

        /// <summary>
        /// No await occurs, so the body runs synchronously inside the constructor, and the selected
        /// collections are filled before the options are read from the model.
        /// </summary>
        private async void InitializeCollections()
        {
                PopulateLists();
            _bIsInitialized = true;
        }

        /// <summary>
        /// Update the selectors
        /// </summary>
        private void UpdateSelectors()
        {
            // The backing fields are passed by ref, so the selector may replace the collections
            // without going through the property setters.
            ATSRoute_Field_Selector.UpdateSelector(_ATSRouteFields, ref _SelectedATSRouteFields);
            ATSRoute_C_Field_Selector.UpdateSelector(_ATSRoute_C_Fields, ref _SelectedATSRoute_C_Fields);
        }

        /// <summary>
        /// A copy of the list is kept for later UpdateSelectors calls. The selector is refreshed
        /// only for a non-empty list, while an empty one still replaces the stored copy.
        /// </summary>
        internal void SetATSRoute_Fields(List<string> fields)
        {
            _ATSRouteFields = new List<string>(fields);

            if (fields.Count() > 0)
                ATSRoute_Field_Selector.UpdateSelector(fields, ref _SelectedATSRouteFields);

        }

        internal void SetATSRoute_C_Fields(List<string> fields)
        {
            _ATSRoute_C_Fields = new List<string>(fields);

            if (fields.Count() > 0)
                ATSRoute_C_Field_Selector.UpdateSelector(fields, ref _SelectedATSRoute_C_Fields);

        }

        /// <summary>
        /// The base call builds the JSON first, which is then parsed and extended. JObject.Add
        /// throws if a key already exists, so the base JSON must not contain any of the keys added
        /// here. The type name ProcessATSRoutes is one that GetPreferenceType maps back to
        /// ProcessRoute.
        /// </summary>
        protected override async void SerializeJSON()
        {
            base.SerializeJSON();

            JObject jo = JObject.Parse(JSON);
            jo.Add("type", "ProcessATSRoutes");
            jo.Add("atsroute", JArray.FromObject(SelectedATSRouteFields.ToList()));
            jo.Add("atsroute_c", JArray.FromObject(SelectedATSRouteCFields.ToList()));
            jo.Add("hideoverlaps", HideOverlaps);
            jo.Add("concatenate", Concatenate);
            jo.Add("offset", Offset);
            jo.Add("offsetvalue", OffsetValue);

            JSON = jo.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Dirty when the base check reports changes or when _model.Modified is set.
        /// </summary>
        protected override bool CheckIfDirty()
        {
            if (base.CheckIfDirty())
                return true;

            if (_model.Modified)
                return true;

            return false;
        }

        private bool AtLeastOneChecked()
        {
            return HideOverlaps || Concatenate || Offset;
        }

        private bool OffsetValueCheck()
        {
            // OffsetValue matters only with Offset on, and must then be above 0; with Offset off,
            // any value passes.
            if (Offset)
                return OffsetValue > 0 ? true : false;

            return true;
        }

        /// <summary>
        /// Complete needs the base check, at least one option and a valid offset. For example,
        /// Offset on with OffsetValue 0 fails, while HideOverlaps on with Offset off passes
        /// whatever OffsetValue is.
        /// </summary>
        protected override bool CheckIfComplete()
        {
            if (base.CheckIfComplete())
            {
                if (AtLeastOneChecked() && OffsetValueCheck())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The model is reverted first and the options are then read from it; any setter that
        /// raises PropertyChanged sends the reverted value back to the model. Clear raises Reset,
        /// which the collection handlers do not forward. PopulateLists then re-adds the model's
        /// names, which are forwarded as adds. Modified is set false last, overriding any value the
        /// handlers computed along the way.
        /// </summary>
        protected override void UndoAllChanges()
        {
            base.UndoAllChanges();

            Duplicate = false;

            _model.UndoChanges();
            HideOverlaps = _model.HideOverlaps;
            Concatenate = _model.Concatenate;
            Offset = _model.Offset;
            OffsetValue = _model.OffsetValue;

            SelectedATSRouteCFields.Clear();
            SelectedATSRouteFields.Clear();

            PopulateLists();

            UpdateSelectors();

            Modified = false;
        }

        /// <summary>
        /// Each list is cleared and refilled in the model's order. Each Add passes through the
        /// CollectionChanged handler to the matching model add method.
        /// </summary>
        private void PopulateLists()
        {
            SelectedATSRouteFields.Clear();
            foreach (string fieldName in _model.ATSRoutes_Fields)
            {
                SelectedATSRouteFields.Add(fieldName);
            }

            SelectedATSRouteCFields.Clear();
            foreach (string fieldName in _model.ATSRoutesC_Fields)
            {
                SelectedATSRouteCFields.Add(fieldName);
            }

        }
    }
}
