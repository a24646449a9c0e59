/*
 * Turns a finished network analysis task item into a view model for display. The constructor
 * records the task type, solve type, display name, result severity and the finish time converted
 * to local time, and fills an observable collection of geoprocessing messages. When the item has
 * no parameter source or no result, the collection holds a single warning in place of the result
 * messages. Header joins a localized task-type label, the formatted finish time and the quoted
 * item name, and format_date chooses between a date form and a time-of-day form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    internal sealed class NATaskItemViewModel : ViewModelBase
    {
        #region private vars
        private readonly NATaskType _taskType;
        /// <summary>
        /// Local-kind copy of the finish time, or null when the task item has no finish time; it
        /// has only a getter, so it is set only in the constructor.
        /// </summary>
        private DateTime? _localDateTime { get; }
        private readonly string _itemName = string.Empty;
        /// <summary>
        /// Lock object handed to WPF so that bindings and code that changes _messages use the same
        /// monitor.
        /// </summary>
        private readonly object _locks = new object();
        private ObservableCollection<IGPMessage> _messages = new ObservableCollection<IGPMessage>();
        #endregion

        #region public props
        public ArcGIS.Desktop.Mapping.NA.NASolveType SolveType { get; } = ArcGIS.Desktop.Mapping.NA.NASolveType.None;
        #endregion

        public NATaskItemViewModel(NATaskItem naTaskItem)
        {
            //define the collection of messages
            var msgs = new List<IGPMessage>();
            _messages = new ObservableCollection<IGPMessage>(msgs);
            // Registers the collection with WPF so that a bound view can take _locks when it reads
            // the collection and its change notifications.
            BindingOperations.EnableCollectionSynchronization((System.Collections.IEnumerable)_messages, _locks);

            // Without a task group descriptor, the task type falls back to the enum's default
            // value.
            _taskType = naTaskItem.TaskGroupDescriptor?.TaskType ?? default(NATaskType);
            ResultSeverityType = naTaskItem.ResultSeverityType;

            var layerIdentifier = naTaskItem.NALayerIdentifier;
            _itemName = naTaskItem.DisplayName;
            SolveType = layerIdentifier.SolveType;
            var localTsp = naTaskItem.UniversalTimeAtFinish;
            // ToLocalTime converts the universal finish time, and SpecifyKind marks the result as
            // Local so that later comparisons with DateTime.Today are made in local time.
            _localDateTime = (localTsp.HasValue)
                ? new DateTime?(DateTime.SpecifyKind(localTsp.Value.ToLocalTime(), DateTimeKind.Local))
                : (null);

            // A missing parameter source or result leaves nothing to list, so a single warning
            // naming the task type, with code -1, stands in for the result messages and
            // construction ends here.
            if ((naTaskItem.TaskGroupDescriptor?.ParameterValuesSource == null) || (naTaskItem.Result == null))
            {
                var noResultMsg =
                    new NATaskMessage(string.Format(LocalResources.NATaskItemsViewRes.
                             NoRecentResults_Format_TaskTypeArg,
                        _taskType), GPMessageType.Warning, -1);
                add_message(noResultMsg);
                return;
            }

            // Result messages are copied in the order the result lists them.
            foreach (var message in naTaskItem.Result.Messages)
            {
                add_message(message);
            }
        }

        #region public props
        public ObservableCollection<IGPMessage> Messages => _messages;

        internal void add_message(IGPMessage msg)
        {
            _messages.Add(msg);
        }

        public string Name => _itemName;

        public string Header
        {
            get
            {
                string taskTypeStr;
                // Only the MakeNewNALayer label includes the localized solve type name; any task
                // type not listed here gets an empty label.
                switch (_taskType)
                {
                    case NATaskType.Solve:
                        taskTypeStr = LocalResources.NATaskItemsViewRes.AnalysisTaskType_SolveType_Header;
                        break;

                    case NATaskType.MakeNewNALayer:
                        var solveTypeStr = Utility.Converters.NASolveTypeConverter.SolveTypeToLocalizedName(SolveType);
                        taskTypeStr = string.Format(
                            LocalResources.NATaskItemsViewRes.
                                AnalysisTaskType_MakeNewNALayer_Header_Format_SolveTypeArg, solveTypeStr);
                        break;

                    case NATaskType.LoadLocations:
                        taskTypeStr = LocalResources.NATaskItemsViewRes.AnalysisTaskType_LoadLocations_Header;
                        break;

                    default:
                        taskTypeStr = string.Empty;
                        break;
                }

                // For example, a Solve task named Route that finished today at 10:15 gives the
                // Solve label, then the bracketed today-time text, then ": 'Route'"; with no time
                // stamp the brackets are left out, and with an empty name the quoted part is left
                // out.
                var workingStr =
                    (TimeStamp.HasValue) ?
                        string.Format("{0} [{1}]", taskTypeStr, format_date(TimeStamp)) :
                        taskTypeStr;

                var nameStr = Name;
                return (!string.IsNullOrEmpty(nameStr)) ?
                    string.Format("{0}: '{1}'", workingStr, nameStr) :
                    workingStr;
            }
        }

        public DateTime? TimeStamp => _localDateTime;

        public NAResultSeverityType ResultSeverityType { get; }
        #endregion

        #region internals
        internal static string format_date(DateTime? dt)
        {
            if (dt == null) return string.Empty;

            // CompareTo returns less than 1 when dt is at or before today's midnight, so anything
            // before today shows its long date, while any moment after midnight today, later dates
            // included, shows the long time in the today format; yesterday at 17:00 gives a date,
            // and today at 09:30 gives a time.
            if (dt.Value.CompareTo(DateTime.Today) < 1)
                return dt.Value.ToLongDateString();
            return string.Format(LocalResources.NATaskItemsViewRes.TimeStamp_Today_Format_DateTimeArg, dt.Value.ToLongTimeString());
        }
        #endregion
    }
}
