/*
 * Keeps, for each table, the list of fields chosen for change reporting, loaded from a "tables"
 * array in the preference JSON. Loaded entries go into both the working list TableFields and the
 * _OriginalTables snapshot as the same objects, so the two lists share them. AddTable and
 * RemoveTable edit the working list and update the modified flag. UndoTableChanges asks each
 * working entry to undo its own value changes before restoring the list from the snapshot.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
    internal class ChangeReporterPreference : PreferenceModel
    {
        #region MemberVariables
        private List<KeyListPair> _OriginalTables;
        private bool _TablesModified = false;
        #endregion

        #region Constructors
        public ChangeReporterPreference(Preference p = null) : base(p)
        {
            _Type = PreferenceType.ChangeReporter;
            TableFields = new List<KeyListPair>();
            _OriginalTables = new List<KeyListPair>();

            if (p != null && !string.IsNullOrWhiteSpace(p.JSON))
                LoadFromJSON();
        }

        public ChangeReporterPreference(string json, string description, int oid) : base(json, description, oid)
        {
            TableFields = new List<KeyListPair>();
            _OriginalTables = new List<KeyListPair>();

            // The extra JSONObj check covers the case where parsing in the base constructor failed
            // and JSONObj was left null.
            if (!string.IsNullOrWhiteSpace(json) && JSONObj != null)
                LoadFromJSON();
        }
        #endregion

        public List<KeyListPair> TableFields { get; set; }
        /// <summary>
        /// Flag, indicating if the preference has been modified.
        /// </summary>
        public bool TablesModifiod { get { return _TablesModified; } }

        private void LoadFromJSON()
        {
            // Each array element is expected to have a name string and a fields array. A table
            // name already seen, in any letter case, is skipped, so the first entry for a name
            // wins.
            JArray j = JSONObj.Value<JArray>("tables");
            foreach (JToken token in j)
            {
                string tableName = token.Value<string>("name");
                JArray array = token.Value<JArray>("fields");

                if (!TableFields.Any(t => t.Key.Equals(tableName, StringComparison.OrdinalIgnoreCase)))
                {
                    List<string> selectedFields = new List<string>();
                    foreach (JToken t in array)
                    {
                        selectedFields.Add(t.ToString());
                    }

                    LoadJSONTable(tableName, selectedFields);
                }
            }
        }

        private void LoadJSONTable(string tableName, List<string> selectedFields)
        {
            // One KeyListPair instance goes into both lists, so the working entry and its original
            // are the same object.
            if (!_OriginalTables.Any(o => o.Key.Equals(tableName, StringComparison.OrdinalIgnoreCase)))
            {
                KeyListPair original = new KeyListPair(tableName, selectedFields);
                _OriginalTables.Add(original);
                TableFields.Add(original);
            }
        }

        public void AddTable(KeyListPair table)
        {
            // A table whose key is already present, ignoring case, is not added and leaves the
            // flag untouched.
            if (!TableFields.Any(o => o.Key.Equals(table.Key, StringComparison.OrdinalIgnoreCase)))
            {
                TableFields.Add(table);
                _TablesModified = true;
            }
        }

        public void RemoveTable(KeyListPair table)
        {
            if (TableFields.Any(o => o.Key.Equals(table.Key, StringComparison.OrdinalIgnoreCase)))
            {
                TableFields.Remove(table);
                // With counts equal, the flag ends false only if every remaining key is found
                // among the originals; one unknown key sets it true and stops the loop. Example:
                // with originals A,B, adding C and then removing it leaves A,B, both found, so the
                // flag clears.
                if (TableFields.Count != _OriginalTables.Count)
                {
                    _TablesModified = true;
                }
                else
                {
                    foreach (KeyListPair tableFields in TableFields)
                    {
                        // This means we most likely traversed back to the original set
                        if (_OriginalTables.Any(o => o.Key.Equals(tableFields.Key, StringComparison.OrdinalIgnoreCase)))
                            _TablesModified = false;
                        else
                        {
                            // This means we most likely haven't traversed back to the original set
                            _TablesModified = true;
                            break;
                        }
                    }
                }

            }
        }

        public void UndoTableChanges()
        {
            foreach (KeyListPair table in TableFields)
            {
                // Undo changes for each item in the table.
                table.UndoValueChanges();
            }
            // Clearing empties the old list object itself before a fresh copy of the snapshot
            // replaces it, so any other holder of the old list sees it empty.
            TableFields.Clear();

            TableFields = new List<KeyListPair>(_OriginalTables);

            _TablesModified = false;
        }
    }
}
