using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Bathymetry.Resources;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    /// <summary>
    /// Class to track draggable datasets
    /// </summary>
    internal class DragableDataset : PropertyChangedBase
    {
        private string m_guid;
        private string m_name;
        private string m_datatype;

        public string GUID { get { return m_guid; } set { SetProperty(ref m_guid, value); } }
        public string Name { get { return m_name; } set { SetProperty(ref m_name, value); } }

        public string DataType { get { return m_datatype; } set { SetProperty(ref m_datatype, value); } }

        /// <summary>
        /// All three values go through their property setters, so each one raises a change
        /// notification when it is assigned.
        /// </summary>
        public DragableDataset(string name, string guid, string datatype)
        {
            Name = name;
            GUID = guid;
            DataType = datatype;
        }
    }

    /// <summary>
    /// TabControl header items
    /// </summary>
    internal class TabHeader : PanelHeader
    {
        public override string Text { get; set; }
        public override string Tooltip { get; set; }

        public TabHeader(string title, string tooltip)
        {
            Text = title;
            Tooltip = tooltip;
        }
    }

    /// <summary>
    /// Class to create a JSON
    /// </summary>
    internal class SurfaceModel
    {
        public string model_description { get; set; }

        /// <summary>
        /// The sorted list of dataset ids.
        /// </summary>
        public List<string> sorted_BisDatasetIds { get; set; }

        /// <summary>
        /// The list of <see cref="Rule"/> used to order the datasets
        /// </summary>
        public List<Rule> attribute_rule { get; set; }

        public string rule_type { get; set; }

        /// <summary>
        /// The lists are stored as passed in, not copied, so the caller's later changes to them
        /// show up in the serialized output.
        /// </summary>
        public SurfaceModel(string desc, List<string> sorted_ids, List<Rule> rules)
        {
            model_description = desc; 
            sorted_BisDatasetIds = sorted_ids;
            attribute_rule = rules;
            // Every model written by this class carries the same rule type, because ordering here
            // is always done by attribute rules.
            rule_type = "Attribute rule";
        }
    }

    /// <summary>
    /// Rule class for Marshalling into a JSON serialization
    /// </summary>
    internal class Rule
    {
        /// <summary>
        /// Layer attribute
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Display representation of the name property
        /// </summary>
        public string alias { get; set; }
        /// <summary>
        /// descending or ascending
        /// </summary>
        public string orderRule { get; set; }
        /// <summary>
        /// Arguments are stored in order as name, alias and order rule, where the order rule is the
        /// ascending or descending text chosen in RuleVM.
        /// </summary>
        public Rule(string n, string a, string o)
        {
            name = n;
            alias = a;
            orderRule = o;
        }
    }

    /// <summary>
    /// ViewModel Class for use in ComposeSurface.xaml
    /// </summary>
    internal class RuleVM : PropertyChangedBase
    {
        private Brush m_attributeBorderBrush;
        public Brush AttributeBorderBrush { get { return m_attributeBorderBrush; } set { SetProperty(ref m_attributeBorderBrush, value); } }

        /// <summary>
        /// Private instance of the object collection for the Attribute property
        /// </summary>
        private ObservableCollection<Tuple<string, string>> _attributeCollection;

        /// <summary>
        /// Private instance of the readonly object collection for the Attribute property
        /// </summary>
        private ReadOnlyObservableCollection<Tuple<string, string>> _attributeCollectionRO;

        /// <summary>
        /// Readonly collection of attribute fields
        /// </summary>
        public ReadOnlyObservableCollection<Tuple<string, string>> AttributeCollection
        {
            get { return _attributeCollectionRO; }
        }

        /// <summary>
        /// Private datafield for the currently selected attribute
        /// </summary>
        private Tuple<string, string> _selectedAttribute;

        /// <summary>
        /// Represents the currently selected attribute
        /// </summary>
        public Tuple<string, string> SelectedAttribute
        {
            get { return _selectedAttribute; }
            set
            {
                SetProperty(ref _selectedAttribute, value);
                // Changes only reach the parent once this rule is part of its RuleCollection; a
                // rule that is still being built or has been removed stays silent.
                if (_parent != null)
                {
                    if (_parent.RuleCollection.Contains(this))
                    {
                        // The duplicate check runs before applying, so border highlights are
                        // refreshed for the new attribute choice even when AutoApply is off.
                        _parent.CheckForDuplicateRules();
                        if (_parent.AutoApply)
                            _parent.ApplyRulesAsync();
                        else
                            _parent.ApplyEnabled = true;

                        _parent.UpdateSaveRulesEnabled();
                    }
                }
            }
        }

        /// <summary>
        /// Private instance of the object collection for the Rule property
        /// </summary>
        private ObservableCollection<string> _ruleCollection;

        /// <summary>
        /// Private instance of the readonly object collection for the Rule property
        /// </summary>
        private ReadOnlyObservableCollection<string> _ruleCollectionRO;

        /// <summary>
        /// Readonly collection of rule values
        /// </summary>
        public ReadOnlyObservableCollection<string> RuleCollection
        {
            get { return _ruleCollectionRO; }
        }

        /// <summary>
        /// Private datafield for the currently selected rule
        /// </summary>
        private string _selectedRule;

        /// <summary>
        /// Represents the currently selected rule
        /// </summary>
        public string SelectedRule
        {
            get { return _selectedRule; }
            set
            {
                SetProperty(ref _selectedRule, value);
                if (_parent != null)
                {
                    if (_parent.RuleCollection.Contains(this))
                    {
                        // Unlike an attribute change, a change of order direction cannot create or
                        // clear a duplicate, so only the apply step and the Apply button state are
                        // updated here.
                        if (_parent.AutoApply)
                            _parent.ApplyRulesAsync();
                        else
                            _parent.ApplyEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reference to the parent view model object 
        /// </summary>
        protected internal ComposeSurfaceVM _parent { get; set; }

        /// <summary>
        /// INPC constructor
        /// </summary>
        /// <param name="fields">Attribute fields in the selected dataset</param>
        public RuleVM(ComposeSurfaceVM parent, List<Tuple<string,string>> fields)
        {
            try
            {
                // The brush is set through the backing field, not the property, so no change
                // notification is raised while the object is still being constructed.
                m_attributeBorderBrush = Application.Current.Resources["Esri_BorderBrush"] as Brush;

                _parent = parent; // used to track dirty state and set unsavedchanges in the parent view model

                //initialize the field collection and copy all of the passed-in fields to the collection.
                _attributeCollection = new ObservableCollection<Tuple<string, string>>() { new Tuple<string, string>(ComposeSurfaceRes.None, ComposeSurfaceRes.None) }; //initalize the list, start with a 'none' option on 0 index
                foreach (Tuple<string, string> field in fields)
                {
                    _attributeCollection.Add(field);
                }
                _attributeCollectionRO = new ReadOnlyObservableCollection<Tuple<string, string>>(_attributeCollection);
                // Setting SelectedAttribute here runs its setter, but the parent does not yet hold
                // this rule in its RuleCollection, so no duplicate check, apply or save-state
                // update fires during construction.
                SelectedAttribute = _attributeCollection.FirstOrDefault(); // set to index 0

                //initialize the rule collection and set the default rule
                _ruleCollection = new ObservableCollection<string>() { ComposeSurfaceRes.Ascending, ComposeSurfaceRes.Descending };//initalize the list
                _ruleCollectionRO = new ReadOnlyObservableCollection<string>(_ruleCollection);
                // Same as SelectedAttribute above: because the rule is not yet in the parent's
                // collection, the initial Ascending choice does not trigger an apply or mark Apply
                // as enabled.
                SelectedRule = _ruleCollection.FirstOrDefault(); // set to index 0
            }
            catch (Exception e)
            {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(e.Message, "Compose Surface Error");
                EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (RuleVM Ctor) : " + e.Message, false);
            }
        }

        internal void ShowAsDuplicate()
        {
            // This highlights the attribute border in red when another rule repeats the same one.
            // ShowAsNonDuplicate puts back the default border.
            AttributeBorderBrush = System.Windows.Application.Current.Resources["Esri_Red6"] as Brush;
        }

        internal void ShowAsNonDuplicate()
        {
            AttributeBorderBrush = System.Windows.Application.Current.Resources["Esri_BorderBrush"] as Brush;
        }
    }
}
