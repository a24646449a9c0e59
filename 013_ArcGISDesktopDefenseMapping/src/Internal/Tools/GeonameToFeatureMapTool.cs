/*
 * Copies the UFI value of one selected geoname feature into the configured NFI fields of the
 * selected features, as one named edit operation. Execute first calls GetGeonameFeatureAsync,
 * which counts the selected features in layers that carry UFI/UNI fields and, when exactly one is
 * found, stores its UFI in m_UFIValueString. Execute stops with a notification if several are
 * found or the value is blank, and stops silently if none are found. UpdateFeaturesAsync then
 * reads the comma-separated NFI field names from the tool pane settings and writes the stored
 * value through a cached Inspector. All map and feature access runs inside QueuedTask.Run.
 */
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Domain = ArcGIS.Core.Data.Domain;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
    internal class GeonameToFeatureMapTool : MapTool
    {
        /// <summary>
        /// Created once by GetInspector and reused afterwards, so it holds whichever features were
        /// loaded last; GetFieldDomain reads that state.
        /// </summary>
        private Inspector m_inspector;
        private const string m_operationName = @"GeoNameToFeature";
        private const string m_UFIFieldName = @"UFI";
        private const string m_UNIFieldName = @"UNI";
        /// <summary>
        /// Written only by GetGeonameFeatureAsync and read by UpdateFeaturesAsync, so Execute must
        /// run them in that order; the value is not cleared between runs.
        /// </summary>
        private string m_UFIValueString = string.Empty;

        public GeonameToFeatureMapTool()
        {
            IsSketchTool = false;
            UseSelection = false;
            KeepControlOpenAfterDeactivation = true;
            Cursor = Cursors.Arrow;

            // ControlID is assigned only when licensed, and ToolPane relies on it to create the
            // pane.
            if (DefenseMappingModule.IsLicensed)
            {
                ControlID = "esri_defensemapping_geonametofeat_eembeddablecontrol";
            }
        }

        public async Task<bool> Execute()
        {
            // The count decides the outcome: 0 returns false silently, 2 or more warns that only
            // one geoname may be selected, and exactly 1 continues.
            long featCountTotal = await GetGeonameFeatureAsync();

            if (featCountTotal == 0)
            {
                return false;
            }
            else if (featCountTotal > 1)
            {
                Utils.AddNotification(GeoNameToFeatureRes.UFI2NFICaption, GeoNameToFeatureRes.UFI2NFIString2, @"Geoname_to_Features32");
                return false;
            }

            if (string.IsNullOrWhiteSpace(m_UFIValueString))
            {
                Utils.AddNotification(GeoNameToFeatureRes.UFI2NFICaption, GeoNameToFeatureRes.UFI2NFIString1, @"Geoname_to_Features32");
                return false;
            }

            return await UpdateFeaturesAsync();
        }

        protected override Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            return base.OnToolActivateAsync(hasMapViewChanged);
        }

        protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
        {
            return base.OnToolDeactivateAsync(hasMapViewChanged);
        }

        private GeoNameToFeatureViewModel _toolPane;
        internal GeoNameToFeatureViewModel ToolPane
        {
            get
            {
                // A control already hosted by the tool wins; otherwise one is created from
                // ControlID once and cached in _toolPane.
                if (this.EmbeddableControl != null)
                    return this.EmbeddableControl as GeoNameToFeatureViewModel;
                if (_toolPane == null)
                {
                    var tuple = EmbeddableControl.Create(this.ControlID);
                    _toolPane = tuple.Item1 as GeoNameToFeatureViewModel;
                }
                return _toolPane;
            }
        }

        private async Task<long> GetGeonameFeatureAsync()
        {
            // Read before entering the queued task; a null map makes ekvp null, and
            // GetFeatureCountTotal then returns 0.
            Map map = MapView.Active.Map;

            return await QueuedTask.Run(
                async () =>
                {
                    // A layer qualifies only when more than one of its fields matches the UFI or
                    // UNI name, so a layer with just UFI is ignored.
                    var ekvp = map?.GetSelection()?.ToDictionary().Where(
                        f => (f.Key is FeatureLayer) &&
                        CountFields(f.Key as FeatureLayer,
                            a => a.Name.STREQUALS(m_UFIFieldName) || a.Name.STREQUALS(m_UNIFieldName)) > 1);

                    long count = GetFeatureCountTotal(ekvp);
                    
                    // Example: one selected feature in each of two qualifying layers gives a count
                    // of 2, so nothing is loaded and Execute warns.
                    if (count == 1)
                    {
                        Inspector inpsector = new Inspector();
                        KeyValuePair<MapMember,List<long>> kvp = ekvp.First();

                        await inpsector.LoadAsync(kvp.Key, kvp.Value);
                        if (inpsector.HasAttributes)
                        {
                            if (inpsector.Count(a => a.FieldName.STREQUALS(m_UFIFieldName)) > 0)
                            {
                                // The UFI attribute is read from the single loaded feature and
                                // converted to text for writing into the NFI fields.
                                m_UFIValueString = inpsector[m_UFIFieldName].ToString();
                            }
                        }
                    }

                    return count;
                });
        }

        private static int CountFields(FeatureLayer layer, Func<Field, bool> predicate)
        {
            // The feature class and its definition are disposed after counting; this must run on
            // the queued worker thread.
            using (FeatureClass featureClass = layer.GetFeatureClass())
            using (FeatureClassDefinition definition = featureClass.GetDefinition())
            {
                return definition.GetFields().Count(predicate);
            }
        }

        private Inspector GetInspector()
        {
            if (m_inspector == null)
            {
                m_inspector = new Inspector();
            }

            return m_inspector;
        }

        private long GetFeatureCountTotal(IEnumerable<KeyValuePair<MapMember, List<long>>> ekvp)
        {
            long result = 0;

            if (ekvp == null)
            {
                return result;
            }

            foreach (KeyValuePair<MapMember, List<long>> kvp in ekvp)
            {
                // Sums the selected object ids per layer, so the total spans all qualifying
                // layers.
                result += kvp.Value.Count();
            }

            return result;
        }

        private async Task<bool> UpdateFeaturesAsync()
        {
            if (ToolPane == null)
            {
                return false;
            }

            // Entries are split on commas without trimming, so a name written with surrounding
            // spaces will not match a field.
            var nfiFieldNameList = ToolPane.GeoNameToFeatureSettings.NFIFields.Split(',').ToList();
            var nameFieldNameList = ToolPane.GeoNameToFeatureSettings.NameFields.Split(',').ToList();

            Map map = MapView.Active.Map;

            return await QueuedTask.Run(
                async () =>
                {
                    // Here a layer qualifies when any one of its fields is named in the NFI list,
                    // compared ignoring case.
                    var ekvp = map?.GetSelection()?.ToDictionary().Where(
                        f => (f.Key is FeatureLayer) &&
                        CountFields(f.Key as FeatureLayer,
                            a => nfiFieldNameList.Contains(a.Name, StringComparer.OrdinalIgnoreCase)) > 0);

                    EditOperation editOperation = new EditOperation();
                    editOperation.Name = m_operationName;

                    Inspector editInspector = GetInspector();
                    long tm_EditCount = 0L;
                    long tm_ModifyCount = 0L;

                    string tm_UFIValueString = string.Empty;

                    foreach (KeyValuePair<MapMember, List<long>> kvp in ekvp)
                    {
                        // All selected features of the layer are loaded together, so each
                        // assignment below applies to every one of them.
                        await editInspector.LoadAsync(kvp.Key, kvp.Value);

                        if (editInspector.HasAttributes)
                        {
                            foreach (string nfiFieldName in nfiFieldNameList)
                            {
                                if (editInspector.Count(a => a.FieldName.Equals(nfiFieldName, StringComparison.OrdinalIgnoreCase)) > 0)
                                {
                                    // Example: with NFIFields set to "NFI,NFI2" and a layer that
                                    // has both fields, both are set and tm_EditCount rises from 0
                                    // to 2.
                                    editInspector[nfiFieldName] = tm_UFIValueString = m_UFIValueString;
                                    ++tm_EditCount;
                                }

                                // Modify is queued each time the edit count grows, and
                                // tm_ModifyCount then catches up so no Modify is queued after a
                                // field that was not present.
                                if (tm_EditCount > tm_ModifyCount)
                                {
                                    editOperation.Modify(editInspector);
                                    tm_ModifyCount = tm_EditCount;
                                }
                            }
                        }
                    }

                    // The operation executes only if at least one field was set; otherwise it is
                    // aborted and false is returned.
                    if (tm_EditCount > 0)
                    {
                        return editOperation.Execute();
                    }
                    else
                    {
                        editOperation.Abort();
                    }

                    return tm_EditCount > 0;
                });
        }

        private Domain GetFieldDomain(string fieldName)
        {
            // Geodatabase schema calls need the worker thread, so a call from the UI thread is
            // refused.
            if (QueuedTask.OnGUI)
            {
                throw new CalledOnWrongThreadException();
            }

            Subtype subtype = null;

            FeatureClassDefinition fcDef = (m_inspector.MapMember as FeatureLayer).GetFeatureClass().GetDefinition();

            // When the loaded features have a subtype, the matching subtype is looked up by name
            // so that the domain reflects it.
            if (m_inspector.SubtypeAttribute != null)
            {
                string subtypeName = m_inspector.SubtypeAttribute.CurrentSubtype.Name;
                subtype = fcDef.GetSubtypes().First(st => st.GetName().Equals(subtypeName));
            }

            // Matches the field name exactly, unlike the case-insensitive matching used when
            // editing.
            Field field = fcDef.GetFields().Where(f => f.Name == fieldName).First();

            if (field != null)
            {
                return field.GetDomain(subtype);
            }

            return null;
        }
    }
}
