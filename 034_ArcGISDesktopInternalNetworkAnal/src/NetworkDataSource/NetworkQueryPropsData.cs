using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

using ESRI.ArcGIS.ItemIndex;


using Interop = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using Converters = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using NAStructFactory = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NAStructFactory;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource {

    /// <summary>
    /// Query settings of a network data source: travel mode source, its name or context XML,
    /// temporal settings and the last results time stamp. Equality compares only the source type,
    /// the name or XML and the temporal settings.
    /// </summary>
    public struct NetworkQueryPropsData : IEquatable<NetworkQueryPropsData> {
        #region ctor's and InteropFactory
        /// <summary>
        /// The results time stamp always starts at its default; the owning data source updates it
        /// later.
        /// </summary>
        internal NetworkQueryPropsData(Interop.NDTravelModeContextSourceType travelModeCtxtSourceType, string travelModeCtxtSourceLayerPath, string travelModeNameOrCtxtXML, NetworkQueryTemporalPropsData temporalPropsData) {
            TravelModeContextSourceType = travelModeCtxtSourceType;
            TravelModeContextSourceLayerPath = travelModeCtxtSourceLayerPath;
            TravelModeNameOrContextXML = travelModeNameOrCtxtXML;
            TemporalPropsData = temporalPropsData;
            QueryResultsTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory;
        }
        internal NetworkQueryPropsData(Interop.NASynchronizeUsageType synchronizeUsageType, Interop.NDNetworkQuerySettingsData qsd,
                                       string travelModeCtxtSourceLayerPath = null) {
            TravelModeContextSourceType = (Interop.NDTravelModeContextSourceType)qsd.TravelModeContextSourceType;
            // A missing layer path is stored as an empty string, not null.
            TravelModeContextSourceLayerPath = travelModeCtxtSourceLayerPath ?? string.Empty;
            TravelModeNameOrContextXML = qsd.TravelModeNameOrContextXML;

            TemporalPropsData = new NetworkQueryTemporalPropsData(synchronizeUsageType, qsd);

            //Convert to query time stamp from the interop structure back to the external structure
            // Just in case.  Reject HasQueryResultsTimeStampData if IsTemporalQuery is false...
            NetworkQueryResultsTimeStampData resultsTimeStampData;
            // A results time stamp is kept only when the interop data has one and also marks the
            // query as temporal. Otherwise the default time stamp is used, so a stray flag on a
            // non-temporal query carries nothing over.
            if (Convert.ToBoolean(qsd.HasQueryResultsTimeStampDataFlag) && Convert.ToBoolean(qsd.IsTemporalQueryFlag)) {
                resultsTimeStampData = new NetworkQueryResultsTimeStampData(qsd); }
            else { resultsTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory; }

            QueryResultsTimeStampData = resultsTimeStampData;
        }

        /// <summary>
        /// When ndxqContextInterop is null, the source type is None, the path and the name or XML
        /// stay null rather than empty, and the temporal settings are default. The caller's layer
        /// path is dropped in that case.
        /// </summary>
        internal NetworkQueryPropsData(Interop.NASynchronizeUsageType synchronizeUsageType, INDXQueryContextInterop ndxqContextInterop,
                                       string travelModeCtxtSourceLayerPath = null) {
            // define a default in case ndxqContextInterop is null
            Interop.NDTravelModeContextSourceType travelModeCtxtSourceType = Interop.NDTravelModeContextSourceType.None;
            string travelModeCtxtSourceLayerPathUse = null, travelModeNameOrCtxtXML = null;
            NetworkQueryTemporalPropsData temporalPropsData = default;
            NetworkQueryResultsTimeStampData resultsTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory;
            if (ndxqContextInterop != null) {
                travelModeCtxtSourceType = (Interop.NDTravelModeContextSourceType)ndxqContextInterop.GetTravelModeContextSourceTypeEnumValue();
                travelModeCtxtSourceLayerPathUse = travelModeCtxtSourceLayerPath ?? string.Empty;
                travelModeNameOrCtxtXML = ndxqContextInterop.GetTravelModeNameOrContextXML();
                temporalPropsData = new NetworkQueryTemporalPropsData(synchronizeUsageType, ndxqContextInterop);
                // Convert to query time stamp from the interop structure back to the external structure
                if (Convert.ToBoolean(ndxqContextInterop.GetHasQueryResultsTimeStampDataFlag()) && Convert.ToBoolean(ndxqContextInterop.GetIsTemporalQueryFlag())) {
                    resultsTimeStampData = new NetworkQueryResultsTimeStampData(ndxqContextInterop);
                }
            }

            TravelModeContextSourceType = travelModeCtxtSourceType;
            TravelModeContextSourceLayerPath = travelModeCtxtSourceLayerPathUse;
            TravelModeNameOrContextXML = travelModeNameOrCtxtXML;

            TemporalPropsData = temporalPropsData;

            QueryResultsTimeStampData = resultsTimeStampData;
        }

        /// <summary>
        /// The results time stamp always starts at its default here.
        /// </summary>
        internal NetworkQueryPropsData(TravelModeQueryContextData tmqctxtDataFromActive, NetworkQueryTemporalPropsData temporalPropsData) {
            string travelModeNameOrCtxtXML = string.Empty;
            // A network dataset source is identified by its context name. Layer and Custom sources
            // are identified by their CIM context XML. Any other source type leaves the value
            // empty.
            if (tmqctxtDataFromActive.ContextSourceType == Interop.NDTravelModeContextSourceType.NetworkDataset) {
                travelModeNameOrCtxtXML = tmqctxtDataFromActive.ContextName;
            } else if (tmqctxtDataFromActive.ContextSourceType == Interop.NDTravelModeContextSourceType.Layer
                       || tmqctxtDataFromActive.ContextSourceType == Interop.NDTravelModeContextSourceType.Custom) {
                travelModeNameOrCtxtXML = tmqctxtDataFromActive.CIMTravelModeContextXML;
            }

            TravelModeContextSourceType = tmqctxtDataFromActive.ContextSourceType;
            TravelModeContextSourceLayerPath = tmqctxtDataFromActive.SourceLayerPath;
            TravelModeNameOrContextXML = travelModeNameOrCtxtXML;

            TemporalPropsData = temporalPropsData;

            QueryResultsTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory;
        }

        /// <summary>
        /// Network query properties with no travel mode context and default temporal settings.
        /// </summary>
        public static NetworkQueryPropsData DefaultFactory
            => new NetworkQueryPropsData() {
                TravelModeContextSourceType = Interop.NDTravelModeContextSourceType.None,
                TravelModeContextSourceLayerPath = string.Empty,
                TravelModeNameOrContextXML = string.Empty,
                TemporalPropsData = NetworkQueryTemporalPropsData.DefaultFactory,
                QueryResultsTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory
            };

        /// <summary>
        /// When forceResetQueryTimeStamp is true, the outgoing data never claims a results time
        /// stamp, even if this instance holds one.
        /// </summary>
        internal readonly Interop.NDNetworkQuerySettingsData InteropFactory(bool forceResetQueryTimeStamp) {
            // OADate 0.0 is the shared reset date. It stands in for "no date" in non-temporal
            // queries and in the Now and Today cases.
            DateTime modelResetDate = DateTime.FromOADate(0.0d);
            var qsData = NAStructFactory.NDNetworkQuerySettingsDataFactory();

            qsData.TravelModeContextSourceType = (int)this.TravelModeContextSourceType;
            qsData.TravelModeNameOrContextXML = this.TravelModeNameOrContextXML;
            // 1 for a temporal query and 0 otherwise; the branch below reads this flag rather than
            // IsTemporalQuery.
            qsData.IsTemporalQueryFlag = Convert.ToInt16(this.IsTemporalQuery);
            if (qsData.IsTemporalQueryFlag != 0) {
                var temporalPropsData = this.TemporalPropsData;

                TimeSpan spanOfTimeOfDay = default;
                DateTime datePartExtDateTime;
                if (temporalPropsData.SynchronizeUsage == Interop.NASynchronizeUsageType.Now
                    || temporalPropsData.SynchronizeUsage == Interop.NASynchronizeUsageType.Today) {
                    datePartExtDateTime = modelResetDate;
                }
                else if (temporalPropsData.SynchronizeUsage == Interop.NASynchronizeUsageType.DayOfWeek) {
                    // Day-of-week usage is encoded as an OLE Automation day number one past the
                    // enum value. For example, an enum value of 2 gives FromOADate(3), three days
                    // after the OADate zero date.
                    datePartExtDateTime = DateTime.FromOADate(
                        (int)temporalPropsData.DayOfWeek + 1); // add one to account for day of week source default value start of daysOfWeek[] array
                } else {
                    datePartExtDateTime = temporalPropsData.CalendarDate;
                }
                if (temporalPropsData.SynchronizeUsage != Interop.NASynchronizeUsageType.Now) {
                    spanOfTimeOfDay = temporalPropsData.TimeOfDay.TimeOfDay;
                }
                bool isGeoLocalUsage = Converters.NATimeReferenceEnumsConverter.IsGeneralUTCUsageIndicated(temporalPropsData.TimeReferenceUsage);

                qsData.ExtendedDateTime = datePartExtDateTime.Add(spanOfTimeOfDay);
                // The flag is 1 only when IsGeneralUTCUsageIndicated returns false for the time
                // reference usage.
                qsData.HintIsGeoLocalQueryFlag = Convert.ToInt16(!isGeoLocalUsage);
            } else // the query times are non temporal, set appropriate default values
              {
                // Non-temporal queries send the reset date with no time of day and set the
                // geo-local hint to 1.
                qsData.ExtendedDateTime = modelResetDate;
                qsData.HintIsGeoLocalQueryFlag = Convert.ToInt16(true);
            }

            // always force reset if the flag says we should (ie. reset caller sticky values), otherwise use 'this' value
            qsData.HasQueryResultsTimeStampDataFlag = Convert.ToInt16(forceResetQueryTimeStamp != true && Convert.ToBoolean(qsData.IsTemporalQueryFlag) && this.HasQueryResultsTimeStampData);

            // The Out fields are copied even when the has-time-stamp flag above was cleared. The
            // flag, not these values, says whether they apply.
            qsData.OutIsGeoLocalQueryFlag = Convert.ToInt16(this.QueryResultsTimeStampData.OutIsGeoLocalQuery);
            qsData.OutQueryCalendarDateTime = this.QueryResultsTimeStampData.OutQueryCalendarDateTime;
            qsData.OutTimeStampOfQuery = this.QueryResultsTimeStampData.OutTimeStampOfQuery;

            return qsData;
        }
        #endregion ctor's and InteropFactory

        #region NDX query request location/time related properties
        #region Query Context Source Type and Source Path
        internal Interop.NDTravelModeContextSourceType TravelModeContextSourceType { get; private set; } = Interop.NDTravelModeContextSourceType.None;

        /// <summary>
        /// Travel Mode definition Layer's path. Valid when the Context type indicates Layer or Custom.
        /// </summary>
        public string TravelModeContextSourceLayerPath { get; private set; } = null;
        #endregion Query Context Source Type and Source Path

        /// <summary>
        /// The travel mode name or context XML of the associated layer.  Only valid when the Context type indicates NDS, Layer, or Custom.
        /// </summary>
        public string TravelModeNameOrContextXML { get; private set; } = null;

        /// <summary>
        /// Synchronization parameters that determine temporal inputs in a query or a validation request.
        /// </summary>
        internal NetworkQueryTemporalPropsData TemporalPropsData { get; private set; } = default;

        /// <summary>
        /// Derived from the implied synchronize usage of the stored time stamp. A default time
        /// stamp counts as absent only if its implied usage is None.
        /// </summary>
        internal readonly bool HasQueryResultsTimeStampData
            => QueryResultsTimeStampData.ImpliedSynchronizeUsage != Interop.NASynchronizeUsageType.None;

        /// <summary>
        /// The results time stamp of this network query settings.  Updated by owning network data source.
        /// </summary>
        internal NetworkQueryResultsTimeStampData QueryResultsTimeStampData { get; private set; }
        #endregion NDX query request location/time related properties


        /// <summary>
        /// Query activation.  True if query is a temporally synchronized query.  False if intended to be a fixed input query.
        /// </summary>
        public readonly bool IsTemporalQuery
            => TemporalPropsData.SynchronizeUsage != Interop.NASynchronizeUsageType.None
               && TemporalPropsData.SynchronizeUsage != Interop.NASynchronizeUsageType.Now;

        /// <summary>
        /// Same rule as IsTemporalQuery: true for every synchronize usage except None and Now.
        /// </summary>
        public readonly bool IsTimeAware
            => TemporalPropsData.SynchronizeUsage != Interop.NASynchronizeUsageType.None
               && TemporalPropsData.SynchronizeUsage != Interop.NASynchronizeUsageType.Now;

        /// <summary>
        /// Query settings' CalendarDate is valid.
        /// </summary>
        public readonly bool UsesCalendarDate
            => TemporalPropsData.SynchronizeUsage == Interop.NASynchronizeUsageType.CustomDateAndTimeOfDay;

        public readonly bool UsesDayOfWeek
            => TemporalPropsData.SynchronizeUsage == Interop.NASynchronizeUsageType.DayOfWeek;

        public readonly bool UsesToday
            => TemporalPropsData.SynchronizeUsage == Interop.NASynchronizeUsageType.Today;

        /// <summary>
        /// Query settings' TimeOfDay is valid.
        /// </summary>
        public readonly bool UsesTimeOfDay => UsesCalendarDate || UsesDayOfWeek || UsesToday;


        /// <summary>
        /// Determine whether this struct instance is equal to another.
        /// </summary>
        /// <param name="other">The object to be compared.</param>
        /// <returns>True means the instances have equal values.</returns>
        /// <remarks>
        /// This structure implements <see cref="IEquatable{NetworkQueryPropsData}"/> to support
        /// strongly typed overloading when this structure is used in collections, etc.
        ///
        /// This method must not be confused with the <see cref="System.Object.Equals(object)"/>
        /// overload that overrides <see cref="System.Object.Equals(object)"/>.  For consistency,
        /// the equivalent operator overload methods simply use this method.
        /// </remarks>
        public readonly bool Equals(NetworkQueryPropsData other) => !QueryAlteredFields(other).Any();

        /// <summary>
        /// Returns the names of the fields that differ, or an empty list when none do. The layer
        /// path and the results time stamp are not compared, so two settings differing only there
        /// count as equal.
        /// </summary>
        internal readonly IEnumerable<string> QueryAlteredFields(NetworkQueryPropsData other) {
            var alteredFields = new List<string>();

            if (TravelModeContextSourceType != other.TravelModeContextSourceType) {
                alteredFields.Add(nameof(TravelModeContextSourceType));
            }

            if (TravelModeNameOrContextXML != other.TravelModeNameOrContextXML) {
                alteredFields.Add(nameof(TravelModeNameOrContextXML));
            }

            if (!NetworkQueryTemporalPropsData.AreEquivalent(TemporalPropsData, other.TemporalPropsData)) {
                alteredFields.Add(nameof(TemporalPropsData));
            }

            return alteredFields;
        }

        /// <summary>
        /// Determine whether this struct instance is equal to an object
        /// </summary>
        /// <param name="objOther">The object to be compared.</param>
        /// <returns>True means the instances have equal values.</returns>
        /// <remarks>
        /// This method must not be confused with the <see cref="IEquatable{NetworkQueryPropsData}"/>
        /// overload that implements <see cref="IEquatable{NetworkQueryPropsData}"/> to support
        /// strongly typed overloading when this structure is used in collections, etc.
        /// </remarks>
        public override readonly bool Equals(object objOther) {
            // A null object, or one of any other type, is never equal.
            if (!(objOther is NetworkQueryPropsData other))
                return false;
            return Equals(other);
        }

        public static bool operator ==(
            NetworkQueryPropsData left,
            NetworkQueryPropsData right)
            => left.Equals(right);

        public static bool operator !=(
            NetworkQueryPropsData left,
            NetworkQueryPropsData right)
            => !(left == right);

        /// <summary>
        /// Uses only the source type, the name or XML and the synchronize usage. This leaves out
        /// the path and the results time stamp, as equality does. A null name or XML hashes as 51,
        /// and the sum wraps on overflow in the default unchecked context.
        /// </summary>
        public override readonly int GetHashCode()
            => 42 // arbitrary non zero starting point
               + TravelModeContextSourceType.GetHashCode() * 17
               + (TravelModeNameOrContextXML?.GetHashCode() ?? 51) * 5
               + TemporalPropsData.SynchronizeUsage.GetHashCode() * 13;

    }
}
