/*
 * Models a subcircuit as a bindable object whose name and consumer raise change notifications.
 * Changing the consumer also notifies IsReserved, which is derived from the consumer and a
 * provider fixed at construction. The constructor fills a fresh attribute collection by calling
 * Clone on each given attribute. Clone reuses that constructor, so the new instance gets its own
 * collection instead of sharing this one.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class Subcircuit : PropertyChangedBase
    {
        #region Fields

        private string _name;
        /// <summary>
        /// Readonly and assigned only in the constructor, so IsReserved always compares against the
        /// provider given at creation.
        /// </summary>
        private readonly string _provider;
        private string _consumer;

        #endregion Fields

        #region Constructors

        internal Subcircuit(string name, string globalID, string provider, string consumer,
            ObservableCollection<CircuitAttribute>? subcircuitUserAttributes,
            bool isNewSubcircuit)
        {
            Name = name;
            GlobalID = globalID;
            _provider = provider;
            // Assigned through the property, so the constructor also raises the Consumer and
            // IsReserved notifications.
            Consumer = consumer;

            UserAttributes = new ObservableCollection<CircuitAttribute>();
            // A null attribute collection leaves UserAttributes empty rather than null.
            if (subcircuitUserAttributes != null)
            {
                foreach (CircuitAttribute subcircuitUserAttribute in subcircuitUserAttributes)
                {
                    UserAttributes.Add(subcircuitUserAttribute.Clone());
                }
            }
            IsNewSubcircuit = isNewSubcircuit;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value, () => Name);
            }
        }

        internal string GlobalID { get; set; }

        public string Consumer
        {
            get => _consumer;
            set
            {
                if (SetProperty(ref _consumer, value, () => Consumer))
                {
                    NotifyPropertyChanged(() => IsReserved);
                }
            }
        }
        /// <summary>
        /// For example, provider "P1" and consumer "p1" give true because the comparison ignores
        /// case. An empty or null consumer gives false, even when the provider is also null.
        /// </summary>
        public bool IsReserved => !String.IsNullOrEmpty(Consumer) && String.Equals(Consumer, _provider, StringComparison.OrdinalIgnoreCase);

        public ObservableCollection<CircuitAttribute> UserAttributes { get; }

        internal bool IsNewSubcircuit { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The original's provider and IsNewSubcircuit flag carry over unchanged.
        /// </summary>
        internal Subcircuit Clone()
        {
            return new Subcircuit(Name, GlobalID, _provider, Consumer, UserAttributes, IsNewSubcircuit);
        }

        #endregion Methods
    }
}
