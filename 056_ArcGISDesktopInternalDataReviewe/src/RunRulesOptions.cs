/*
 * Holds which run mode and which rule types to run, with change notification for binding. It
 * converts both into the service's RunRuleOptions struct.
 */
using System;
using ArcGIS.Desktop.Mapping;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    public sealed class RunRulesOptions : PropertyChangedBase
    {
        private ServiceContracts.runRulesMode m_eRulesModeToRun;
        private ServiceContracts.runRuleTypes m_eRuleTypesToRun;

        public RunRulesOptions()
        {
            // Defaults to the current extent, with the attribute and spatial flags combined.
            m_eRulesModeToRun = ServiceContracts.runRulesMode.CurrentExtent;
            m_eRuleTypesToRun = ServiceContracts.runRuleTypes.Attribute | ServiceContracts.runRuleTypes.Spatial;
        }
        /// <summary>
        /// Copy constructor. With a null source, both members keep their zero enum value.
        /// </summary>
        public RunRulesOptions(RunRulesOptions options)
        {
            if (options != null)
            {
                m_eRulesModeToRun = options.RunRuleMode;
                m_eRuleTypesToRun = options.RuleTypesToRun;
            }
        }
        /// <summary>
        /// Copies the current mode and types into a new service struct.
        /// </summary>
        internal ServiceContracts.RunRuleOptions GetRunRulesOptionsStruct()
        {
            ServiceContracts.RunRuleOptions runRules;
            runRules.RunRulesMode = m_eRulesModeToRun;
            runRules.RunRuleTypes = m_eRuleTypesToRun;

            return runRules;
        }
        public ServiceContracts.runRulesMode RunRuleMode
        {
            get
            {
                return m_eRulesModeToRun;
            }
            set
            {
                SetProperty(ref m_eRulesModeToRun, value, () => RunRuleMode);
            }
        }
        /// <summary>
        /// A flags value; rule types combine with bitwise OR, as the default constructor does.
        /// </summary>
        public ServiceContracts.runRuleTypes RuleTypesToRun
        {
            get
            {
                return m_eRuleTypesToRun;
            }
            set
            {
                SetProperty(ref m_eRuleTypesToRun, value, () => RuleTypesToRun);
            }
        }
    }
}
