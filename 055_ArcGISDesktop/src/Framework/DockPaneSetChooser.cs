/*
 * Builds a popup menu of the application's dock pane sets and, when one is picked, replaces the
 * open dock panes with that set's panes. OnPopup rebuilds the menu items and _Sets in the same
 * order, so OnClick can map the clicked index back to its record; OnPopup must therefore run
 * before OnClick. Picking a set closes all open tool windows, then activates each listed pane.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Framework
{
    internal class DockPaneSetChooser : DynamicMenu
    {
        /// <summary>
        /// Parallel to the menu items: entry i is the record shown as item i.
        /// </summary>
        private List<Registry.Record> _Sets;

        public DockPaneSetChooser()
        {
            _Sets = new List<Registry.Record>();
        }

        protected internal override void OnPopup()
        {
            // Cleared so records from an earlier popup cannot shift the index mapping.
            _Sets.Clear();
            foreach (Registry.Record s in ((FrameworkApplication)System.Windows.Application.Current).DockPaneSets)
            {
                Add(s.Caption, "", false, true);
                _Sets.Add(s);
            }
        }

        protected internal override void OnClick(int index)
        {
            base.OnClick(index); // call this first.

            Registry.Record dpSet = _Sets[index];
            if (dpSet == null)
                return;

            Registry.DockPaneSetRecord dpSetRecord = dpSet as Registry.DockPaneSetRecord;
            // Records that are not dock pane sets are ignored, leaving open panes untouched.
            if (dpSetRecord == null)
                return;

            List<string> dockPaneIDs = dpSetRecord.GetDockPaneIDs();

            // close any open dockpanes
            foreach (var w in FrameworkWindow.Current.dockSite.ToolWindows)
            {
                w.Close();
            }

            // activate the dockpanes defined in the dockpaneset
            foreach (string dpID in dockPaneIDs)
            {
                // IDs with no registered pane are skipped.
                DockPane pane = FrameworkApplication.DockPaneManager.Find(dpID);
                if (pane != null)
                    pane.Activate();
            }
        }
    }
}
