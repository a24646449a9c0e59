/*
 * Defines abstract view-model bases that hold a reviewer rule's editable settings. Each setting is
 * a private field behind a property whose setter stores the value and then raises a change
 * notification through ViewModelBase. BaseReviewerValidationRule carries the properties common to
 * every rule. The simple variant adds a rule type, the independent variant adds nothing, and the
 * dependent variant adds secondary datasets and layers. BaseRuleDatasetParameter is a separate
 * base for dataset settings that names its properties by string literals rather than lambdas.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    #region BaseReviewerValidationRule

    /// <summary>
    /// Base Rules (CIM rule abstract class)
    /// </summary>
    abstract internal class BaseReviewerValidationRule : ViewModelBase
    {
        #region Private Fields
        /// <summary>
        /// Private backing fields; within this class each is written only by its property setter,
        /// so every change made through the properties raises a notification.
        /// </summary>
        private string _ruleID;
        private string _title;
        private string _notes;
        private string _tags;
        private TimeInstant _creationDate;
        private string _createdBy;
        private TimeInstant _lastModifiedDate;
        private string _lastModifiedBy;
        private CIMRuleLayerDescription[] _participatingLayers;
        private string _ruleDefinitionExpression;
        private string[] _ignoreFields;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// The setter assigns the field before notifying, so a handler that reads RuleID during the
        /// notification sees the new value; the lambda lets the notified name follow a rename of
        /// the property.
        /// </summary>
        public string RuleID
        {
            get { return _ruleID; }
            set { _ruleID = value; NotifyPropertyChanged(() => RuleID); }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; NotifyPropertyChanged(() => Title); }
        }

        public string Notes
        {
            get { return _notes; }
            set { _notes = value; NotifyPropertyChanged(() => Notes); }
        }

        /// <summary>
        /// Severity starts at 3 rather than the type default of 0, so a rule that is never assigned
        /// a severity still reports 3.
        /// </summary>
        private int _severity = 3;
        public int Severity
        {
            get { return _severity; }
            set { _severity = value; NotifyPropertyChanged(() => Severity); }
        }

        public string Tags
        {
            get { return _tags; }
            set { _tags = value; NotifyPropertyChanged(() => Tags); }
        }

        public TimeInstant CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; NotifyPropertyChanged(() => CreationDate); }
        }

        public string CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; NotifyPropertyChanged(() => CreatedBy); }
        }

        public TimeInstant LastModifiedDate
        {
            get { return _lastModifiedDate; }
            set { _lastModifiedDate = value; NotifyPropertyChanged(() => LastModifiedDate); }
        }
        public string LastModifiedBy
        {
            get { return _lastModifiedBy; }
            set { _lastModifiedBy = value; NotifyPropertyChanged(() => LastModifiedBy); }
        }

        /// <summary>
        /// The setter replaces the whole array reference; writing to an element of the existing
        /// array changes the rule without raising any notification.
        /// </summary>
        public CIMRuleLayerDescription[] ParticipatingLayers
        {
            get { return _participatingLayers; }
            set { _participatingLayers = value; NotifyPropertyChanged(() => ParticipatingLayers); }
        }

        public string RuleDefinitionExpression
        {
            get { return _ruleDefinitionExpression; }
            set { _ruleDefinitionExpression = value; NotifyPropertyChanged(() => RuleDefinitionExpression); }
        }

        /// <summary>
        /// As with ParticipatingLayers, only assigning a new array raises a notification for
        /// IgnoreFields.
        /// </summary>
        public string[] IgnoreFields
        {
            get { return _ignoreFields; }
            set { _ignoreFields = value; NotifyPropertyChanged(() => IgnoreFields); }
        }
        #endregion Public Properties

    }
    #endregion BaseReviewerRule

    #region BaseReviewerSimpleValidationRule
    /// <summary>
    /// Simple Rules based on Simple CIM rule abstract class
    /// </summary>
    abstract internal class BaseReviewerSimpleValidationRule : BaseReviewerValidationRule
    {
        #region Private Fields
        private ReviewerSimpleValidationRuleType _ruleType;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Adds only the rule type to the common properties; notification works as in the base
        /// class.
        /// </summary>
        public ReviewerSimpleValidationRuleType RuleType
        {
            get { return _ruleType; }
            set { _ruleType = value; NotifyPropertyChanged(() => RuleType); }
        }
        #endregion Public Properties

    }
    #endregion BaseReviewerSimpleValidationRule

    #region BaseReviewerIndependentValidationRule
    /// <summary>
    /// Independent Rules based on Independent CIM rule abstract class
    /// </summary>
    abstract internal class BaseReviewerIndependentValidationRule : BaseReviewerValidationRule
    {
    }
    #endregion BaseReviewerIndependentValidationRule

    #region BaseReviewerDependentValidationRule
    /// <summary>
    /// Dependent Rules based on Dependent CIM rule abstract class
    /// </summary>
    abstract internal class BaseReviewerDependentValidationRule : BaseReviewerValidationRule
    {
        #region Private Fields
        private CIMRuleDatasetParameter[] _secondaryDatasets;
        private CIMRuleLayerDescription[] _secondaryLayers;
        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Secondary datasets and secondary layers are held as separate arrays with nothing here
        /// keeping them in step, and as with the base arrays only whole-array assignment notifies.
        /// </summary>
        public CIMRuleDatasetParameter[] SecondaryDatasets
        {
            get { return _secondaryDatasets; }
            set { _secondaryDatasets = value; NotifyPropertyChanged(() => SecondaryDatasets); }
        }

        public CIMRuleLayerDescription[] SecondaryLayers
        {
            get { return _secondaryLayers; }
            set { _secondaryLayers = value; NotifyPropertyChanged(() => SecondaryLayers); }
        }

        #endregion Public Properties

    }
    #endregion BaseReviewerDependentValidationRule

    #region BaseRuleDatasetParameter

    /// <summary>
    /// Base Rules Datasets  (CIM rule Dataset abstract class)
    /// </summary>
    abstract internal class BaseRuleDatasetParameter : ViewModelBase
    {
        #region Private Fields
        private ArcGIS.Core.CIM.CIMDataConnection _dataConnection;
        private string _definitionExpression;
        private CIMFieldComparisonExpression[] _attributeComparisons;
        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Virtual so a subclass can replace the accessors; an override that does not call this one
        /// bypasses both the field and the notification.
        /// </summary>
        virtual public ArcGIS.Core.CIM.CIMDataConnection DataConnection
        {
            get { return _dataConnection; }
            set
            {
                _dataConnection = value;
                // The literal must match the property name exactly, because a mismatch raises a
                // notification that nothing bound to DataConnection receives, and the compiler
                // does not catch it after a rename.
                NotifyPropertyChanged("DataConnection");
            }
        }

        public string DefinitionExpression
        {
            get { return _definitionExpression; }
            set
            {
                _definitionExpression = value;
                NotifyPropertyChanged("DefinitionExpression");
            }
        }

        public CIMFieldComparisonExpression[] AttributeComparisons
        {
            get { return _attributeComparisons; }
            set
            {
                _attributeComparisons = value;
                NotifyPropertyChanged("AttributeComparisons");
            }
        }
        #endregion Public Properties

    }

    #endregion BaseRuleDatasetParameter
}
