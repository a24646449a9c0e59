/*
 * Keeps one shared list of alerts raised by conditions, guarded by a lock, and lets the user
 * delete the selected ones. ProcessConditionEvent turns each group of object IDs in an alert event
 * into its own alert, newest first. A repeat of an existing alert is merged into that entry by
 * raising its count and updating its timestamp. DeleteAlert asks for confirmation and then removes
 * the selected alerts. Both methods take _lockAlertsCollection before touching AlertsCollection,
 * so other code that reads or changes the collection needs the same lock to see a consistent list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
    internal class AlertService
    {
        #region Declarations
        internal static readonly object _lockAlertsCollection = new object();
        #endregion Declarations

        internal static ObservableCollection<AlertRecord> AlertsCollection { get; set; } = new ObservableCollection<AlertRecord>();

        #region Methods
        /// <summary>
        /// A caller may pass its own prompt; when messageBox is null, a Yes/No confirmation whose
        /// default answer is No is built here.
        /// </summary>
        internal static void DeleteAlert(IMessageBox messageBox = null)
        {
            if (messageBox == null)
            {
                messageBox = new MessageBoxProxy(AlertsAndConditionsRes.MsgConfirmDeleteOfItem,
                    AlertsAndConditionsRes.Delete,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Information,
                    MessageBoxResult.No);
            }

            // Only an explicit No cancels; any other result, such as Yes, goes on to delete.
            if (messageBox.Show() == MessageBoxResult.No)
                return;

            lock (_lockAlertsCollection)
            {
                // The selection is copied to a list first, because removing items while
                // enumerating the live collection would throw.
                var selectedItems = AlertsCollection?.Where(p => p.IsSelected == true).ToList();
                if (selectedItems != null && selectedItems.Any())
                {
                    foreach (var item in selectedItems)
                        AlertsCollection?.Remove(item);
                }
            }              
        }

        internal static void ProcessConditionEvent(AlertEventArgs args)
        {
            // An event with no result or no ID groups adds nothing; otherwise each inner list of
            // Oids becomes a separate alert.
            if (args.Result?.Oids == null || args.Result.Oids.Count < 1)
                return;

            var groupOIDs = new List<GroupOID>();
            foreach (var ids in args.Result.Oids)
            {
                var groupOID = new GroupOID();

                var oids = new ObservableCollection<OIDRecord>();
                foreach (var id in ids)
                {
                    oids.Add
                    (
                        new OIDRecord()
                        {
                            IsSelected = false,
                            OID = id.ToString()
                        }
                    );
                }
                oids = new ObservableCollection<OIDRecord>(oids.OrderBy(p => p));

                groupOID.TreeOIDList.Add
                (
                    new TreeOID()
                    {
                        Name = args.ConditionRecord.Name,
                        OIDList = oids
                    }
                );
                groupOIDs.Add(groupOID);
            }

            lock (_lockAlertsCollection)
            {
                foreach (var groupOID in groupOIDs)
                {
                    // Each alert gets its own ConditionRecord, made by Clone, rather than the
                    // event's instance.
                    var alert = new AlertRecord()
                    {
                        ConditionRecord = args.ConditionRecord.Clone(),
                        TimeStamp = args.TimeStamp,
                        GroupOID = groupOID
                    };

                    // An alert that AlertRecord.Equals matches counts as the same alert firing
                    // again. It moves to index 0, its Count rises by one and it takes the event's
                    // TimeStamp. For example, a match at index 3 with Count 2 ends at index 0 with
                    // Count 3. An alert with no match is inserted at index 0.
                    var foundItem = AlertsCollection?.FirstOrDefault(p => p.Equals(alert));
                    if (foundItem == null)
                        AlertsCollection?.Insert(0, alert);
                    else
                    {
                        if(AlertsCollection != null)
                        {
                            var index = AlertsCollection.IndexOf(foundItem);
                            AlertsCollection?.Move(index, 0);
                        }
                        
                        foundItem.Count++;
                        foundItem.TimeStamp = args.TimeStamp;
                    }
                }
            }           
        }
        #endregion Methods
    }
}
