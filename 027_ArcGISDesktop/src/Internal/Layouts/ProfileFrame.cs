/*
 * Models a terrain obstacle profile frame tied to the obstacle-surface layer or table named by its
 * CIM OISLayerURI. Init resolves that map member, and on its first successful pass
 * UpdateOISLayerURI resolves it again and scans its fields. The scan sets FieldsValid and records
 * which fields hold the runway designator, description and name data. UpdateObstacles then asks
 * the aviation layout service for point and line obstacle sources using those field names, and
 * caches source, version, output method and kind per entry. IsShadowedAsync and
 * GetObstacleCalculationOption fill that cache on first use. The static CheckFields repeats the
 * field scan for any layer or table without touching instance state.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Application = System.Windows.Application;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
    internal class ProfileFrame : MapSurround
    {
        /// <summary>
        /// Set once Init has run UpdateOISLayerURI, so Init triggers the field scan only on its
        /// first pass that finds a map member.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Set at the end of UpdateObstacles even when FieldsValid is false and the cache stays
        /// empty, so the lazy lookups don't query again on every call.
        /// </summary>
        private bool _Obstaclesinitialized;
        #region Private variables
        /// <summary>
        /// Item1 is the source layer name, Item2 the version (2.2 when absent), Item3 the output
        /// method ("All" when absent), and Item4 is true for point sources and false for line
        /// sources. UpdateObstacles clears and refills it.
        /// </summary>
        private readonly List<System.Tuple<string, double, string, bool>> ObstacleInfoList;

        #endregion // Private variables

        #region Internal properties
        /// <summary>
        /// These hold field names in their original casing and are filled by GetFieldInformation. A
        /// later scan that finds no match keeps the earlier value. The first two are passed to the
        /// obstacle service.
        /// </summary>
        internal string RwydesignatorFieldName
        {
            get;
            private set;
        } = "";

        internal string SpecficationFieldName
        {
            get;
            private set;
        } = "";

        internal string SpecficationqueryFieldName
        {
            get;
            private set;
        } = "";
        #endregion // Internal properties

        internal ProfileFrame(IElementContainer container, Layout layout)
          : base(container, layout)
        {
            ObstacleInfoList = new List<System.Tuple<string, double, string, bool>>();
            // FieldsValid starts false, so UpdateObstacles leaves the cache empty until a field
            // scan has succeeded.
            FieldsValid = false;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it: the map member lookup and the first
        /// field scan finish after Init returns. Exceptions from GetMapMemberAsync are caught here.
        /// </summary>
        internal override async void Init(CIMElement cimElement)
        {
            base.Init(cimElement);

            ImagePath = "TerrainObstacleProfile16";

            ElementType = ServiceContracts.LayoutElementType.TerrainObstacleProfile;

            IsAspectRatioDisabled = true;

            IsRotationDisabled = true;

            try
            {
                // A failed or throwing lookup leaves MapMember at its previous value. A null
                // CIMProfileFrame passes a null URI.
                var mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(CIMProfileFrame?.OISLayerURI);
                MapMember = mapMember;
            }
            catch (System.Exception)
            {
                //do not rethrow here...
            }

            // failed to find the map member. Not concerned though as the profile frame can be 
            // created with a None setting so don't set MapMember to None here.
            if (MapMember == null)
                return;

            Map = MapMember?.Map;

            //Send a property changed so the ToolTip gets refreshed.
            NotifyPropertyChanged(nameof(ToolTip));

            // On the first successful Init, UpdateOISLayerURI looks the member up again and then
            // runs the field scan. Later Init calls refresh only MapMember, Map and the tooltip.
            if (!_initialized)
            {
                await UpdateOISLayerURI();
                this._initialized = true;
            }

        }

        #region Internal methods
        internal override bool SupportsExpander
        {
            get { return true; }
        }

        /// <summary>
        /// Re-resolves MapMember from the current OISLayerURI and rescans its fields. If no member
        /// is found, FieldsValid, hasPathID and the field names keep their earlier values.
        /// </summary>
        internal async Task UpdateOISLayerURI()
        {
            try
            {
                var mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(CIMProfileFrame?.OISLayerURI);
                MapMember = mapMember;
            }
            catch (System.Exception)
            {
                //do not rethrow here...
            }


            // failed to find the map member. Not concerned though as the profile frame can be 
            // created with a None setting so don't set MapMember to None here.
            if (MapMember == null)
                return;

            Map = MapMember?.Map;

            //Send a property changed so the ToolTip gets refreshed.
            NotifyPropertyChanged(nameof(ToolTip));

            await GetFieldInformation();
        }


        /// <summary>
        /// Rebuilds the obstacle cache from two service calls on the queued task. Results of the
        /// call passing true are recorded as point sources, and those of the call passing false as
        /// line sources; all other arguments match. The last argument tells the service whether
        /// ProfileType is ApproachVertical.
        /// </summary>
        internal async Task UpdateObstacles()
        {
            this.ObstacleInfoList.Clear();
            if (FieldsValid)
            {
                // An empty or null secondary OIS description is replaced by the primary one before
                // both calls.
                var sSecondarySurfDesc = string.IsNullOrEmpty(CIMProfileFrame.SecondaryOISDescription) ? CIMProfileFrame.PrimaryOISDescription : CIMProfileFrame.SecondaryOISDescription;
                var ptIncludedObstacles = await QueuedTask.Run(() => LayoutsModule.AviationLayoutService.GetPointObstacleSources(
                                                                                    Project.Current.GetID(),
                                                                                    ((IElementContainerInternal)this._host).URI,
                                                                                    CIMProfileFrame.MapFrame,
                                                                                    CIMProfileFrame.OISLayerURI,
                                                                                    CIMProfileFrame.RunwayDesignator,
                                                                                    CIMProfileFrame.PrimaryOISDescription,
                                                                                    sSecondarySurfDesc,
                                                                                    CIMProfileFrame.PrimarySurfaceDescription,
                                                                                    RwydesignatorFieldName,
                                                                                    SpecficationFieldName,
                                                                                    true, hasPathID,
                                                                                    CIMProfileFrame.ProfileType == ProfileFrameType.ApproachVertical));
                var lnIncludedObstacles = await QueuedTask.Run(() => LayoutsModule.AviationLayoutService.GetPointObstacleSources(
                                                                                    Project.Current.GetID(),
                                                                                    ((IElementContainerInternal)this._host).URI,
                                                                                    CIMProfileFrame.MapFrame,
                                                                                    CIMProfileFrame.OISLayerURI,
                                                                                    CIMProfileFrame.RunwayDesignator,
                                                                                    CIMProfileFrame.PrimaryOISDescription,
                                                                                    sSecondarySurfDesc,
                                                                                    CIMProfileFrame.PrimarySurfaceDescription,
                                                                                    RwydesignatorFieldName,
                                                                                    SpecficationFieldName,
                                                                                    false, hasPathID,
                                                                                    CIMProfileFrame.ProfileType == ProfileFrameType.ApproachVertical));

                ExtractObstacleInfo(ptIncludedObstacles, true);
                ExtractObstacleInfo(lnIncludedObstacles, false);

            }
            this._Obstaclesinitialized = true;
        }

        /// <summary>
        /// Returns the distinct names of point (true) or line (false) sources. Distinct compares
        /// exactly, so names that differ only in case both appear, while the lookups below ignore
        /// case.
        /// </summary>
        internal string[] GetObstacleSourceList(bool isPoint)
        {
            return ObstacleInfoList.Where(o => o.Item4 == isPoint).Select(o => o.Item1).Distinct().ToArray();
        }

        /// <summary>
        /// True when any cached entry for sSourceLayer, matched without regard to case, has a
        /// version above 2.4. For example, an entry without VERSION gets 2.2 and yields false, one
        /// with 2.5 yields true, and an unknown source yields false.
        /// </summary>
        internal async Task<bool> IsShadowedAsync(string sSourceLayer)
        {
            if (!_Obstaclesinitialized)
            {
                await QueuedTask.Run(() => UpdateObstacles());
            }
            return ObstacleInfoList.Count(o => (o.Item2 > 2.4 && string.Equals(o.Item1, sSourceLayer, System.StringComparison.InvariantCultureIgnoreCase))) > 0;
        }

        /// <summary>
        /// Returns the output method of the first cached entry for the source. That is "All" if the
        /// entry had no OUTPUTMETHOD key, or null if the source has no entry. The cache is filled
        /// on first call.
        /// </summary>
        internal async Task<string> GetObstacleCalculationOption(string sSourceLayer)
        {
            if (!_Obstaclesinitialized)
            {
                await QueuedTask.Run(() => UpdateObstacles());
            }
            return ObstacleInfoList.Where(o => (string.Equals(o.Item1, sSourceLayer, System.StringComparison.InvariantCultureIgnoreCase))).Select(o => o.Item3).FirstOrDefault();
        }

        /// <summary>
        /// Each string is deserialized as an XML PropertySet. Keys are matched by upper-casing, and
        /// a repeated key overwrites the earlier value.
        /// </summary>
        private void ExtractObstacleInfo(string[] obstacles, bool isPoint)
        {
            foreach (string obs in obstacles)
            {
                var ps = XmlUtil.DeserializeXML<PropertySet>(obs, false);
                string sSource = "";
                string sMethod = "All";
                // These defaults remain when the property set lacks the matching key.
                double osvVersion = 2.2;
                foreach (var prop in ps.PropertyArray)
                {
                    switch (prop.Key.ToUpper())
                    {
                        case "SOURCE":
                            sSource = prop.Value.ToString();
                            // continue moves on to the next property, the same as break would
                            // inside this switch.
                            continue;
                        case "VERSION":
                            // The unboxing cast requires the VERSION value to be a boxed double;
                            // any other type throws InvalidCastException, which leaves later
                            // strings unprocessed.
                            osvVersion = (double)prop.Value;
                            continue;
                        case "OUTPUTMETHOD":
                            sMethod = prop.Value.ToString();
                            continue;
                    }
                }
                // Entries with no SOURCE key or an empty source are not cached.
                if (!string.IsNullOrEmpty(sSource)) // we should never get back an empty source here
                    ObstacleInfoList.Add(new System.Tuple<string, double, string, bool>(sSource, osvVersion, sMethod, isPoint));
            }
        }

        /// <summary>
        /// Requires MapMember to implement IInternalMapMember, since the cast throws otherwise. A
        /// null field list returns early and leaves FieldsValid, hasPathID and the field names
        /// unchanged.
        /// </summary>
        private async Task GetFieldInformation()
        {
            var fields = await ((IInternalMapMember)MapMember).GetFieldDescriptions();

            if (fields == null)
            {
                return;
            }

            //assume the worst
            this.FieldsValid = false;

            var HasRwyDesig = false;
            var HasProfile = false;
            var hasFeature = false;
            var hasUseNote = false;
            var hasQueryFields = false;
            this.hasPathID = false;

            var validRwyFieldNames = new List<string>() { "rwydesg", "landingstripdesignatoridentifier", "landingstripdesigidentifier" };
            var validDesNames = new List<string>() { "descrip", "usernotetext" };
            var validFeatName = new List<string>() { "name" };

            foreach (var catField in fields)
            {
                // Fields whose type is Date or later in the FieldType enumeration are skipped, so
                // a date-typed column with a matching name is ignored.
                if (catField.Type >= ArcGIS.Core.Data.FieldType.Date)
                    continue;


                // Names are compared in invariant lower case, and the first matching field wins
                // and keeps its original casing. For example, a table with RwyDesg, Descrip, Name,
                // ProfileJSON and ObstacleJSON text fields but no PathID ends with FieldsValid
                // true, hasPathID false and RwydesignatorFieldName "RwyDesg".
                if (!HasProfile && catField.Name.ToLower(CultureInfo.InvariantCulture) == "profilejson")
                    HasProfile = true;
                if (!hasFeature && catField.Name.ToLower(CultureInfo.InvariantCulture) == "obstaclejson")
                    hasFeature = true;
                if (!HasRwyDesig && validRwyFieldNames.Contains(catField.Name.ToLower(CultureInfo.InvariantCulture)))
                {
                    HasRwyDesig = true;
                    RwydesignatorFieldName = catField.Name;
                }
                if (!hasUseNote && validDesNames.Contains(catField.Name.ToLower(CultureInfo.InvariantCulture)))
                {
                    hasUseNote = true;
                    SpecficationFieldName = catField.Name;
                }
                if (!hasQueryFields && validFeatName.Contains(catField.Name.ToLower(CultureInfo.InvariantCulture)))
                {
                    hasQueryFields = true;
                    SpecficationqueryFieldName = catField.Name;
                }
                if (!this.hasPathID && catField.Name.ToLower(CultureInfo.InvariantCulture) == "pathid")
                    this.hasPathID = true;

                // The loop stops early once all six fields, including pathid, are found. The check
                // after the loop shows that pathid is optional for validity.
                if (hasFeature && HasProfile && HasRwyDesig && hasUseNote && hasQueryFields && this.hasPathID)
                {
                    FieldsValid = true;
                    return;
                }
            }
            if (hasFeature && HasProfile && HasRwyDesig && hasUseNote && hasQueryFields)
            {
                FieldsValid = true;
                return;
            }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Only a successful lookup in Init or UpdateOISLayerURI assigns this; a failed one does
        /// not clear it.
        /// </summary>
        internal MapMember MapMember
        {
            get; private set;
        }

        internal Map Map {
            get; private set;
        }

        /// <summary>
        /// Whether the last field scan found a pathid field; it is forwarded to the obstacle
        /// service.
        /// </summary>
        internal bool hasPathID { get; private set; }

        internal bool FieldsValid
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when CIMElement is not a CIMProfileFrame.
        /// </summary>
        internal CIMProfileFrame CIMProfileFrame => CIMElement as CIMProfileFrame;

        internal override bool HasFixedFrame
        {
            get { return true; }
        }

        internal override string Category
        {
            get {
               return Resources.CategoryTerrainObstacleProfiles;
        }
        }

        protected override StyleItemType GetStyleType()
        {
            return StyleItemType.ProfileFrame;
        }

        /// <summary>The field check against the layout view's default map frame.</summary>
        internal static Task<System.Tuple<bool, string, string, string, bool>> CheckFields(LayoutViewInternal layoutView, string layerOrTableUri) =>
            CheckFields(layoutView, layoutView?.DefaultMapFrame?.Name, layerOrTableUri);

        /// <summary>
        /// Runs the same field scan for the layer or table at layerOrTableUri in the named map
        /// frame's map. The tuple holds validity, the runway, description and name field names, and
        /// whether pathid exists. A missing frame, map, member, field list or required field
        /// returns (false, "", "", "", false).
        /// </summary>
        internal static async Task<System.Tuple<bool, string, string, string, bool>> CheckFields(LayoutViewInternal layoutView, string mapFrameName, string layerOrTableUri)
        {
            var mapFrame = layoutView?.Layout?.FindElement(mapFrameName) as MapFrame;
            if (mapFrame == null)
            {
                return new System.Tuple<bool, string, string, string, bool>(false, "", "", "", false);
            }

            var map = mapFrame.Map;
            if (map == null)
            {
                return new System.Tuple<bool, string, string, string, bool>(false, "", "", "", false);
            }

            // Layers are searched first, with the true argument asking for a recursive search, and
            // then standalone tables.
            var member = map.FindLayer(layerOrTableUri, true) as IInternalMapMember;
            if (member == null)
            {
                member = map.FindStandaloneTable(layerOrTableUri) as IInternalMapMember;
            }
            
            if (member == null)
            {
                return new System.Tuple<bool, string, string, string, bool>(false, "", "", "", false);
            }

            var fields = await member.GetFieldDescriptions();
            if (fields == null)
            {
                return new System.Tuple<bool, string, string, string, bool>(false, "", "", "", false);
            }

            var HasRwyDesig = false;
            var HasProfile = false;
            var hasFeature = false;
            var hasUseNote = false;
            var hasQueryFields = false;
            var hasPathID = false;

            var validRwyFieldNames = new List<string>() { "rwydesg", "landingstripdesignatoridentifier", "landingstripdesigidentifier" };
            var validDesNames = new List<string>() { "descrip", "usernotetext" };
            var validFeatName = new List<string>() { "name" };
            var validRwyField = "";
            var validDesField = "";
            var validInfoField = "";

            foreach (var catField in fields)
            {
                if (catField.Type >= ArcGIS.Core.Data.FieldType.Date)
                    continue;


                if (!HasProfile && catField.Name.ToLower(CultureInfo.InvariantCulture) == "profilejson")
                    HasProfile = true;
                if (!hasFeature && catField.Name.ToLower(CultureInfo.InvariantCulture) == "obstaclejson")
                    hasFeature = true;
                if (!HasRwyDesig && validRwyFieldNames.Contains(catField.Name.ToLower(CultureInfo.InvariantCulture)))
                {
                    HasRwyDesig = true;
                    validRwyField = catField.Name;
                }
                if (!hasUseNote && validDesNames.Contains(catField.Name.ToLower(CultureInfo.InvariantCulture)))
                {
                    hasUseNote = true;
                    validDesField = catField.Name;
                }
                if (!hasQueryFields && validFeatName.Contains(catField.Name.ToLower(CultureInfo.InvariantCulture)))
                {
                    hasQueryFields = true;
                    validInfoField = catField.Name;
                }
                if (!hasPathID && catField.Name.ToLower(CultureInfo.InvariantCulture) == "pathid")
                    hasPathID = true;

                if (hasFeature && HasProfile && HasRwyDesig && hasUseNote && hasQueryFields && hasPathID)
                    return new System.Tuple<bool, string, string, string, bool>(true, validRwyField, validDesField, validInfoField, true);
            }
            if (hasFeature && HasProfile && HasRwyDesig && hasUseNote && hasQueryFields)
                return new System.Tuple<bool, string, string, string, bool>(true, validRwyField, validDesField, validInfoField, false);

            return new System.Tuple<bool, string, string, string, bool>(false, "", "", "", false);
        }

        #endregion
        #region Public properties
        /// <summary>
        /// The member name is shown only when MapMember is a Layer. A standalone table or no member
        /// shows the None label, and both cases use the layer label in the format.
        /// </summary>
        internal override string ToolTip
        {
            get
            {
                var layer = MapMember;
                if (layer is Layer)
                {
                    return string.Format(Resources.TableFrameTip, Resources.Layer, layer.Name);
                }
                return string.Format(Resources.TableFrameTip, Resources.Layer, Resources.None);
            }
        }

        #endregion

        /// <summary>
        /// Like the other surround icons, this falls back to the map surround icon of the same size
        /// when the specific entry is missing, and returns null if neither resolves.
        /// </summary>
        internal static ImageSource ImageUriPath(bool useSmall = false)
        {
            ImageSource ims = null;

            if (useSmall)
            {
                ims = Application.Current.Resources["TerrainObstacleProfile16"] as ImageSource;
                if (ims == null)
                {
                    ims = Application.Current.Resources["MapSurround16"] as ImageSource;
                }
            }
            else
            {
                ims = Application.Current.Resources["TerrainObstacleProfile32"] as ImageSource;
                if (ims == null)
                {
                    ims = Application.Current.Resources["MapSurround32"] as ImageSource;
                }
            }
            return ims;
        }
    }
}
