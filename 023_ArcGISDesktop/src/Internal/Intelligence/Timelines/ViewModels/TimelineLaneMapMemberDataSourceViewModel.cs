/*
 * Backs a timeline lane whose items come from a map member: it exposes the model's map member URI,
 * category and display settings, and refreshes the lane's temporal items when those settings
 * change. Each property reads through the Model cast and yields null when the model is absent.
 * HookEvents must be called before change notifications can arrive. The handler walks the event's
 * parallel arrays, keeps only entries for this lane on its timeline, and starts at most one
 * refresh per event.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
    internal sealed class TimelineLaneMapMemberDataSourceViewModel : TimelineLaneDataSourceViewModel
    {
        /// <summary>
        /// Kept so the subscription can be released before resubscribing and when unhooking.
        /// </summary>
        private ArcGIS.Core.Events.SubscriptionToken _timelineLaneDataSourcePropertiesChangedEventSubscriptionToken;

        #region Constructors

        internal TimelineLaneMapMemberDataSourceViewModel(TimelineLaneMapMemberDataSource mapMemberDataSource)
            : base(mapMemberDataSource)
        { }

        #endregion

        #region Properties

        #region TimelineLaneMapMemberDataSource Properties

        public TimelineLaneMapMemberDataSource Model =>
            base.Model as TimelineLaneMapMemberDataSource;

        public string MapMemberUri =>
            Model?.MapMemberURI;

        public string CategoryField =>
            Model?.CategoryField;

        /// <summary>
        /// Falls back to the string type when there is no model.
        /// </summary>
        public esriFieldType CategoryValueType =>
            Model?.CategoryValueType ?? esriFieldType.esriFieldTypeString;

        public object CategoryValue =>
            Model?.CategoryValue;

        public string DisplayField =>
            Model?.DisplayField;

        #endregion

        #endregion

        #region Internal Methods

        internal override void HookEvents(bool hook = true)
        {
            base.HookEvents(hook);

            // The old subscription is dropped on every call, so calling HookEvents twice never
            // leaves two handlers attached.
            _timelineLaneDataSourcePropertiesChangedEventSubscriptionToken =
                WPFHelper.UnsubscribeToken(_timelineLaneDataSourcePropertiesChangedEventSubscriptionToken,
                TimelineLaneDataSourcePropertiesChangedEvent.Unsubscribe);
            // Unhooking ends here, after the release above.
            if (!hook)
            {
                return;
            }

            _timelineLaneDataSourcePropertiesChangedEventSubscriptionToken =
                TimelineLaneDataSourcePropertiesChangedEvent.Subscribe(
                    OnTimelineLaneDataSourcePropertiesChangedEvent, false);
        }

        internal void OnTimelineLaneDataSourcePropertiesChangedEvent(TimelineLaneDataSourcePropertiesChangedEventArgs obj)
        {
            if (IsProjectClosing)
            {
                return;
            }

            // The timeline URI decides which event entries belong here; without it nothing can
            // match, so the event is ignored.
            var timelineId = (Model as TimelineLaneDataSource)?.Timeline?.URI;
            if (string.IsNullOrWhiteSpace(timelineId))
            {
                return;
            }

            if (obj == null)
            {
                return;
            }

            if (obj.Timelines.Length == 0)
            {
                return;
            }

            if (obj.TimelineLaneDataSources?.Length == 0)
            {
                return;
            }

            var laneIds = new System.Collections.Generic.List<string>();
            // Timelines, TimelineLaneDataSources and Properties are read at the same index ii, so
            // each index pairs one timeline, one lane and one changed property; for example, if
            // entry 2 names this timeline, this lane's ID and CategoryField, the ID is added.
            for (int ii = 0; ii < obj.TimelineLaneDataSources.Length; ii++)
            {
                var timeline = obj.Timelines[ii];
                // URIs are compared case-insensitively.
                if (string.Equals(timelineId, ((MapMember)timeline).URI, StringComparison.OrdinalIgnoreCase))
                {
                    var laneDataSource = obj.TimelineLaneDataSources?[ii];
                    if (laneDataSource != null)
                    {
                        //This is the same instance, because project items are singletons
                        if (string.Equals(Id, laneDataSource.ID, StringComparison.OrdinalIgnoreCase))
                        {
                            var property = obj.Properties[ii];
                            switch (property)
                            {
                                // These five properties change which temporal items the lane
                                // shows, so they call for a refresh.
                                case TimelineLaneDataSourceProperty.MapMemberUri:
                                case TimelineLaneDataSourceProperty.CategoryField:
                                case TimelineLaneDataSourceProperty.CategoryValue:
                                case TimelineLaneDataSourceProperty.DisplayField:
                                case TimelineLaneDataSourceProperty.DisplayFieldType:
                                    laneIds.Add(laneDataSource.ID);
                                    break;
                                //These do not affect the temporal items
                                case TimelineLaneDataSourceProperty.ShowTimeStops:
                                case TimelineLaneDataSourceProperty.OfflineMode:
                                case TimelineLaneDataSourceProperty.OfflineFeaturesStatistics:
                                    break;
                                default:
                                    // Any property value not listed above throws.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                    }
                }
            }

            // Only IDs equal to Id are ever added, so several matching entries still lead to a
            // single refresh.
            if(laneIds.Contains(Id))
            {
                // The refresh is started without awaiting it, so the handler returns at once.
                ProHelper.NonAwaitCall(RefreshTemporalItemsAsync());
            }
        }
        #endregion
    }
}
