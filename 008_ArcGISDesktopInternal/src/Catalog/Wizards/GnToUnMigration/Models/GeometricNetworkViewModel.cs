/*
 * Holds the settings for one network in the migration wizard: its catalog path, domain name,
 * network name, validation error text and the selected controller and tier types. Each setter goes
 * through SetProperty so bound views get change notifications. The constructor builds two fixed
 * pick lists that pair localized labels with enum values, and the two nullable selections start on
 * one entry of each list. HasValidationError has no field of its own and is derived from the error
 * text.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LocalResources = ArcGIS.Desktop.Internal.Catalog.LocalResources.WizardsRes;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models
{
    /// <summary>
    /// View model wrapping geometric network to support binding from/to string while still preserving nullable value types.
    /// </summary>
    internal class GeometricNetworkViewModel : PropertyChangedBase
    {
        private string _path = string.Empty;

        /// <summary>
        /// With no initializer, DomainName starts as null, unlike the other string fields.
        /// </summary>
        private string _domainName;

        private string _networkName = string.Empty;

        private string _validationError = string.Empty;

        /// <summary>
        /// Starts at Source, one of the two entries in ControllerTypes; null means nothing is
        /// selected.
        /// </summary>
        private SubnetworkControllerType? _selectedControllerType = SubnetworkControllerType.Source;

        private ObservableCollection<KeyValuePair<string, SubnetworkControllerType>> _controllerTypes;

        /// <summary>
        /// Starts at Partitioned, one of the two entries in TierTypes.
        /// </summary>
        private TierType? _selectedTierType = TierType.Partitioned;

        private ObservableCollection<KeyValuePair<string, TierType>> _tierTypes;

        /// <summary>
        /// Geometric network catalog path.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { SetProperty(ref _path, value, () => Path); }
        }

        /// <summary>
        /// UN domain name.
        /// </summary>
        public string DomainName
        {
            get { return _domainName; }
            set { SetProperty(ref _domainName, value, () => DomainName); }
        }

        /// <summary>
        /// UN network name.
        /// </summary>
        public string NetworkName
        {
            get { return _networkName; }
            set { SetProperty(ref _networkName, value, () => NetworkName); }
        }

        /// <summary>
        /// UN network names validation error, if any.
        /// </summary>
        public string ValidationError
        {
            get { return _validationError; }
            set
            {
                // SetProperty returns true only when the value actually changed, so
                // HasValidationError is re-announced only then; without this the view would never
                // refresh that derived flag.
                if (SetProperty(ref _validationError, value, () => ValidationError))
                {
                    NotifyPropertyChanged(() => HasValidationError);
                }
            }
        }

        /// <summary>
        /// UN network names validation error.
        /// </summary>
        public bool HasValidationError
        {
            // Whitespace-only text counts as no error, so " " gives false.
            get { return !string.IsNullOrWhiteSpace(_validationError); }
        }

        /// <summary>
        /// Selected UN controller type.
        /// </summary>
        public SubnetworkControllerType? SelectedControllerType
        {
            get { return _selectedControllerType; }
            set { SetProperty(ref _selectedControllerType, value, () => SelectedControllerType); }
        }

        /// <summary>
        /// UN controller types.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, SubnetworkControllerType>> ControllerTypes
        {
            get { return _controllerTypes; }
        }

        /// <summary>
        /// Selected UN tier type.
        /// </summary>
        public TierType? SelectedTierType
        {
            get { return _selectedTierType; }
            set { SetProperty(ref _selectedTierType, value, () => SelectedTierType); }
        }

        /// <summary>
        /// UN tier types.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, TierType>> TierTypes
        {
            get { return _tierTypes; }
        }

        /// <summary>
        /// The characters that are not allowed in DomainName.
        /// </summary>
        public string DomainNameMask
        {
            // The pattern matches a whole allowed name: the first character may not be a digit or
            // any listed punctuation, hyphen or whitespace, and up to 1000 further characters may
            // not be the same set except that digits are allowed. For example, "Electric1" passes
            // while "1Electric" fails on its first character, so names are 1 to 1001 characters
            // long.
            get { return @"[^0-9@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-][^@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-]{0,1000}"; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="networkName"></param>
        /// <param name="path"></param>
        public GeometricNetworkViewModel(string networkName = null, string path = null)
        {
            // Fields are assigned directly, so no change notification fires here. Omitted
            // arguments leave Path and NetworkName null, replacing their empty-string
            // initializers.
            _networkName = networkName;
            _path = path;

            // Both lists are filled once and exposed without setters; insertion order sets display
            // order: Source before Sink, Hierarchical before Partitioned.
            _controllerTypes = new ObservableCollection<KeyValuePair<string, SubnetworkControllerType>>();
            _controllerTypes.Add(new KeyValuePair<string, SubnetworkControllerType>(LocalResources.WizardsRes.GnToUnSource, SubnetworkControllerType.Source));
            _controllerTypes.Add(new KeyValuePair<string, SubnetworkControllerType>(LocalResources.WizardsRes.GnToUnSink, SubnetworkControllerType.Sink));

            _tierTypes = new ObservableCollection<KeyValuePair<string, TierType>>();
            _tierTypes.Add(new KeyValuePair<string, TierType>(LocalResources.WizardsRes.GnToUnHierarchical, TierType.Hierarchical));
            _tierTypes.Add(new KeyValuePair<string, TierType>(LocalResources.WizardsRes.GnToUnPartitioned, TierType.Partitioned));
        }
    }
}
