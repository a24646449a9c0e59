/*
 * Keeps one process-wide registry of named selection sets, built lazily on first access through
 * the private Instance property. That same first access also fills two label tables, plural and
 * singular, for five predefined set keys. Callers use the static methods to look up, replace,
 * merge into, remove or clear sets by name, and NamedSelectionSets lists the registered names that
 * are not predefined keys. All state lives on that single instance, so no setup call is needed
 * before any static member is used.
 */
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  class SelectionSets
  {
        public SelectionSets() { }

        #region New SelectionSets management

        /// <summary>
        /// These five keys are shared by both label tables, and NamedSelectionSets uses them to
        /// filter out predefined names.
        /// </summary>
        private const string SELECTSET_CURRENT = "current";
        private const string SELECTSET_CREATEDINSTEP = "createdInStep";
        private const string SELECTSET_CREATEDINTASK = "createdInTask";
        private const string SELECTSET_EDITEDINSTEP = "modifiedInStep";
        private const string SELECTSET_EDITEDINTASK = "modifiedInTask";

        private static SelectionSets _instance;

        //singleton
        static private SelectionSets Instance
        {
            get
            {
                // The instance and both label tables are filled only on this first access, so
                // every later call sees the same five entries.
                if (_instance == null)
                {
                    _instance = new SelectionSets();

                    _instance._preDefinedSets.Add(SELECTSET_CURRENT, StepSelectionViewRes.FeaturesCurrentlySelectedLabel);
                    _instance._preDefinedSets.Add(SELECTSET_CREATEDINSTEP, StepSelectionViewRes.FeaturesCreatedInStepLabel);
                    _instance._preDefinedSets.Add(SELECTSET_CREATEDINTASK, StepSelectionViewRes.FeaturesCreatedInTaskLabel);
                    _instance._preDefinedSets.Add(SELECTSET_EDITEDINSTEP, StepSelectionViewRes.FeaturesModifiedInStepLabel);
                    _instance._preDefinedSets.Add(SELECTSET_EDITEDINTASK, StepSelectionViewRes.FeaturesModifiedInTaskLabel);
                   
                    _instance._preDefinedSingularSets.Add(SELECTSET_CURRENT, StepSelectionViewRes.FeatureCurrentlySelectedLabel);
                    _instance._preDefinedSingularSets.Add(SELECTSET_CREATEDINSTEP, StepSelectionViewRes.FeatureCreatedInStepLabel);
                    _instance._preDefinedSingularSets.Add(SELECTSET_CREATEDINTASK, StepSelectionViewRes.FeatureCreatedInTaskLabel);
                    _instance._preDefinedSingularSets.Add(SELECTSET_EDITEDINSTEP, StepSelectionViewRes.FeatureModifiedInStepLabel);
                    _instance._preDefinedSingularSets.Add(SELECTSET_EDITEDINTASK, StepSelectionViewRes.FeatureModifiedInTaskLabel);
                }
                return _instance;
            }
        }

        public static bool Contains(string name)
        {
            return Instance._sets.ContainsKey(name);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// </summary>
        public static SelectionSetInternal GetSelectionSet(string name)
        {
            if (!Instance._sets.ContainsKey(name))
            {
                return null;
            }

            return Instance._sets[name];
        }

        /// <summary>
        /// Replaces any set already stored under the name, so the last call wins and nothing is
        /// merged.
        /// </summary>
        public static void AddSet(string name, SelectionSetInternal set)
        {
            if (Instance._sets.ContainsKey(name))
            {
                Instance._sets[name] = set;
            }
            else
            {
                Instance._sets.Add(name, set);
            }
        }

        /// <summary>
        /// For an existing name the stored set becomes the union of the old and new sets; for a new
        /// name the given set is stored as passed.
        /// </summary>
        public static void AddToSet(string name, SelectionSetInternal set)
        {
            if (Instance._sets.ContainsKey(name))
            {
                Instance._sets[name] = SelectionSetInternal.Union(Instance._sets[name], set);
            }
            else
            {
                Instance._sets.Add(name, set);
            }
        }

        /// <summary>
        /// Removing a name that is not registered does nothing.
        /// </summary>
        public static void RemoveSet(string name)
        {
            if (Instance._sets.ContainsKey(name))
            {
                Instance._sets.Remove(name);
            }
        }

        /// <summary>
        /// Clears only the workflow sets; the predefined label tables are left intact.
        /// </summary>
        public static void ClearSets()
        {
            Instance._sets.Clear();
        }

        #endregion

        #region Static constants and members

        /// <summary>
        /// Keyed by set name and filled only through AddSet and AddToSet.
        /// </summary>
        private Dictionary<string, SelectionSetInternal> _sets = new Dictionary<string, SelectionSetInternal>(); // workflow driven
        /// <summary>
        /// Maps each predefined key to its plural display label.
        /// </summary>
        private Dictionary<string, string> _preDefinedSets = new Dictionary<string, string>(); // code driven
        /// <summary>
        /// Maps the same keys to singular labels, for a single feature.
        /// </summary>
        private Dictionary<string, string> _preDefinedSingularSets = new Dictionary<string, string>(); // code driven

        /// <summary>
        /// Builds a new list on each call. For example, with sets stored under "current" and
        /// "parcels" it returns only "parcels", because "current" is a predefined key.
        /// </summary>
        public static List<string> NamedSelectionSets
        {
            get
            {
                var ret = new List<string>();

                foreach (string key in Instance._sets.Keys)
                {
                    if (!Instance._preDefinedSets.ContainsKey(key))
                    {
                        ret.Add(key);
                    }
                }
                return ret;
            }
        }
      
        /// <summary>
        /// Returns the live dictionary rather than a copy, so a change made by one caller is seen
        /// by every later reader.
        /// </summary>
        public static Dictionary<string, string> PreDefinedSelections
        {
            get { return Instance._preDefinedSets; }
        }

        public static Dictionary<string, string> PreDefinedSingularSelections
        {
            get { return Instance._preDefinedSingularSets; }
        }

        #endregion
    }
}
