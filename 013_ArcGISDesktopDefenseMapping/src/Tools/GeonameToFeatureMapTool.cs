/*
 * Map tool that copies the UFI value of one selected geoname feature into the NFI fields of the
 * other selected features. Execute first calls GetGeonameFeatureAsync. That method counts the
 * selected features in layers that have both a UFI and a UNI field, and when exactly one is found
 * it stores that feature's UFI in m_UFIValueString. If that step gives a usable value,
 * UpdateFeaturesAsync reads the NFI field list from the tool pane settings and loads each
 * qualifying layer's selection into the shared inspector. It then writes the stored value into
 * matching fields and commits everything as one edit operation, so the two async steps must run in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.DefenseMapping.ViewModels;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using DM = ArcGIS.Desktop.DefenseMapping;

namespace ArcGIS.Desktop.DefenseMapping.Tools
{
    internal class GeonameToFeatureMapTool : MapTool
    {
        /// <summary>
        /// Shared inspector, created lazily by GetInspector and reused for every layer in
        /// UpdateFeaturesAsync and by GetFieldDomain.
        /// </summary>
        private Inspector m_inspector;
        private const string m_operationName = "GeoNameToFeature";
        private const string m_UFIFieldName = "UFI";
        private const string m_UNIFieldName = "UNI";

        private GeoNameToFeatureViewModel _toolPane = null;
        /// <summary>
        /// UFI value read in GetGeonameFeatureAsync and written by UpdateFeaturesAsync; it is only
        /// assigned when exactly one geoname feature is selected.
        /// </summary>
        private string m_UFIValueString = string.Empty;

        public GeonameToFeatureMapTool()
        {
            IsSketchTool = false;
            UseSelection = false;
            KeepControlOpenAfterDeactivation = true;
            Cursor = Cursors.Arrow;
            // Without a license ControlID stays unset, so ToolPane has no control id to create its
            // view model from.
            if (DefenseMappingModule.IsLicensed)
            {
                ControlID = "esri_defensemapping_geonametofeat_eembeddablecontrol";
            }
        }

        /// <summary>
        /// Copy the UFI value of the selected geoname feature to the NFI fields of the selected features.
        /// </summary>
        public async Task<bool> Execute()
        {
            var updCount = await this.GetGeonameFeatureAsync();
            // Zero matching geoname features returns false with no notification; only the
            // more-than-one and empty-UFI cases notify the user.
            if (updCount == 0)
            {
                return false;
            }
            else if (updCount > 1)
            {
                Utils.AddNotification(DM.Resources.GeoNameToFeatureRes.UFI2NFICaption,
                    DM.Resources.GeoNameToFeatureRes.UFI2NFIString2, @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Geoname_to_features32.png");
                return false;
            }
            else if (string.IsNullOrWhiteSpace(m_UFIValueString))
            {
                Utils.AddNotification(DM.Resources.GeoNameToFeatureRes.UFI2NFICaption,
                    DM.Resources.GeoNameToFeatureRes.UFI2NFIString1, @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Geoname_to_features32.png");
                return false;
            }

            return await this.UpdateFeaturesAsync();
        }

        protected override Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            return base.OnToolActivateAsync(hasMapViewChanged);
        }

        protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
        {
            return base.OnToolDeactivateAsync(hasMapViewChanged);
        }

        /// <summary>
        /// Embedable control created by the tool.
        /// </summary>
        internal GeoNameToFeatureViewModel ToolPane
        {
            get
            {
                // When an embeddable control exists it is cast directly, giving null if it is not
                // a GeoNameToFeatureViewModel; otherwise one is created from ControlID once and
                // cached in _toolPane.
                if (EmbeddableControl != null)
                    return EmbeddableControl as GeoNameToFeatureViewModel;

                if (_toolPane == null)
                {
                    var embedableControl = EmbeddableControl.Create(ControlID);
                    _toolPane = embedableControl.Item1 as GeoNameToFeatureViewModel;
                }
                return _toolPane;
            }
        }

        private async Task<long> GetGeonameFeatureAsync()
        {
            var activeMap = MapView.Active.Map;
            return await QueuedTask.Run(async () =>
            {
                // Ensure all selected layer contains both the UFI and UNI fields
                var selected = activeMap?.GetSelection()
                                         .Where(f => f.Key is FeatureLayer && CountFields(f.Key as FeatureLayer,
                                                    a => (a.Name == GeonameToFeatureMapTool.m_UFIFieldName) || (a.Name == GeonameToFeatureMapTool.m_UNIFieldName)) > 1);

                // The total spans every qualifying layer, for example one feature selected in one
                // layer and two in another gives 3, which Execute reports as too many.
                var totalCount = this.GetFeatureCountTotal(selected);

                // get one and ony one UFI value
                if (totalCount == 1)
                {
                    // A fresh inspector is used here so the shared one used for editing is not
                    // loaded with the geoname feature.
                    var inspector = new Inspector(true);
                    var first = selected.First();
                    await inspector.LoadAsync(first.Key, first.Value);

                    if (inspector.HasAttributes)
                    {
                        // The UFI attribute is checked before indexing; a null field value becomes
                        // a null string, which Execute then rejects as blank.
                        if(inspector.Count(a => a.FieldName == GeonameToFeatureMapTool.m_UFIFieldName) > 0)
                        {
                            m_UFIValueString = inspector[GeonameToFeatureMapTool.m_UFIFieldName]?.ToString();
                        }
                    }
                }
                return totalCount;
            });
        }


        #region private helper methods

        /// <summary>
        /// Get shared Attribute Inspector.  Can call .Load(...) method to inspect items.
        /// </summary>
        /// <returns></returns>
        private Inspector GetInspector()
        {
            if (m_inspector == null)
            {
                m_inspector = new Inspector(true);
            }
            return m_inspector;
        }

        /// <summary>
        /// Get Total feature count of all selected.
        /// </summary>
        /// <param name="ekvp"></param>
        /// <returns></returns>
        private long GetFeatureCountTotal(IEnumerable<KeyValuePair<MapMember, List<long>>> ekvp)
        {
            var totalCount = 0L;
            foreach (var kvp in ekvp)
            {
                // Adds the number of selected object ids in each layer's entry.
                totalCount += kvp.Value.Count();
            }
            return totalCount;
        }

        private static int CountFields(FeatureLayer layer, Func<Field, bool> predicate)
        {
            // Opens the feature class and definition and disposes them after counting; callers run
            // this inside QueuedTask.Run, since these calls need the main CIM thread.
            using (FeatureClass featureClass = layer.GetFeatureClass())
            using (FeatureClassDefinition definition = featureClass.GetDefinition())
            {
                return definition.GetFields().Count(predicate);
            }
        }


        #region GetGeonameFeatureAsync

        /// <summary>
        /// Update the feature by CEDUFI2NFI
        /// </summary>
        /// <returns></returns>
        private async Task<bool> UpdateFeaturesAsync()
        {
            if (this.ToolPane == null)
                return false;

            // Settings are comma-separated and split without trimming, so a name written after ",
            // " keeps its leading space and will not match a field.
            var nfiFieldNames = this.ToolPane.GeoNameToFeatureSettings.NFIFields.Split(',');
            var nfiFieldNameList = nfiFieldNames.ToList();
            var nameFieldList = this.ToolPane.GeoNameToFeatureSettings.NameFields.Split(',').ToList();

            var activeMap = MapView.Active.Map;
            return await QueuedTask.Run(async () =>
            {
                // Ensure all selected layer contains at least one of the NFI fields
                var selected = activeMap?.GetSelection()
                                         .Where(f => f.Key is FeatureLayer && CountFields(f.Key as FeatureLayer,
                                                    a => nfiFieldNameList.Contains(a.Name, StringComparer.OrdinalIgnoreCase))>0);



                // All modifications go into one edit operation, so the whole update is executed,
                // or aborted, as a unit.
                var op = new EditOperation();
                op.Name = GeonameToFeatureMapTool.m_operationName;

                var oInspector = this.GetInspector();

                long createdCount = 0;
                long updateCount = 0;
                var lastModifiedValue = string.Empty;

                foreach (var kvp in selected)
                {
                    //Load all selected item in kvp to inspector
                    await oInspector.LoadAsync(kvp.Key, kvp.Value);

                    // if features loaded in
                    if (oInspector.HasAttributes)
                    {
                        foreach (var nfiFieldName in nfiFieldNameList)
                        {
                            // Each configured NFI field present in the layer is set and counted,
                            // for example two matching fields add 2 to createdCount.
                            if (oInspector.Count(a => a.FieldName.Equals(nfiFieldName, StringComparison.OrdinalIgnoreCase)) > 0)
                            {
                                oInspector[nfiFieldName] = lastModifiedValue = m_UFIValueString;
                                createdCount++;
                            }
                        }

                        //if updated----add Modify flag
                        if (createdCount > updateCount)
                        {
                            op.Modify(oInspector);
                            updateCount = createdCount;
                        }
                    }
                }

                // Executes only when at least one field was set; otherwise the empty operation is
                // aborted and false is returned.
                if (createdCount > 0)
                {
                    return op.Execute();
                }
                else
                {
                    op.Abort();
                    return false;
                }
            });
        }

        /// <summary>
        /// Get Domain object of the given fieldname.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Domain GetFieldDomain(string fieldName)
        {
            // Geodatabase definition calls must run on the main CIM thread, so calling from the UI
            // thread throws.
            if (QueuedTask.OnGUI)
            {
                throw new CalledOnWrongThreadException();
            }

            Subtype subtype = null;
            // Reads the schema from the layer last loaded into the shared inspector, so that
            // inspector must already hold a feature layer.
            var fcDef = (this.m_inspector.MapMember as FeatureLayer).GetFeatureClass().GetDefinition();
            if (this.m_inspector.SubtypeAttribute != null)
            {
                var subtypeName = this.m_inspector.SubtypeAttribute.CurrentSubtype.Name;
                // The subtype is matched by the name of the inspector's current subtype, and First
                // throws if no subtype has that name.
                subtype = fcDef.GetSubtypes().First(st => st.GetName().Equals(subtypeName));
            }

            // Field names are matched exactly and case-sensitively, and First throws when no field
            // has the given name.
            var field = fcDef.GetFields().Where(f => f.Name == fieldName).First();
            if (field != null)
            {
                // Passing the subtype returns the domain for that subtype; with no subtype
                // attribute the subtype stays null.
                return field.GetDomain(subtype);
            }
            return null;
        }


        #endregion GetGeonameFeatureAsync
        #endregion
    }
}
