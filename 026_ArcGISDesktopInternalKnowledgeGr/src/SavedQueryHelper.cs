/*
 * Reports and saves edits to a named saved knowledge graph query within one investigation.
 * QueryHasEdits looks through the open knowledge graph views and the search and filter pane and
 * returns one flag for each kind of pane, telling whether that query is selected there with
 * unsaved edits. SaveOrSaveAs checks whether the name is already stored in the investigation and
 * then either adds the definition or hands it to UpdateQuery. UpdateQuery replaces the stored copy
 * through QueryDefinitionHelper and turns any exception into false.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Search;

using esriDataSourcesGDB;

using quaraRel;

using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Diagram.Styles;
using yWorks.Layout;
using yWorks.Layout.Organic;
using yWorks.Layout.Orthogonal;
using yWorks.Layout.Router.Polyline;
using yWorks.Layout.Tree;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.GraphMLSupport;
using yWorks.Graph.Styles;

using Point = System.Windows.Point;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Automation.Peers;

using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Automation;
using static ArcGIS.Core.Internal.Interop;

using ArcGIS.Core.Internal.CIM;
using System.ComponentModel.DataAnnotations;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        internal static class SavedQueryHelper
        {
            /// <summary>
            /// Item1 is the view flag and Item2 the search pane flag; both stay false when no
            /// matching pane is open.
            /// </summary>
            internal static Tuple<bool, bool> QueryHasEdits(string queryName, string investigationCimPath)
            {
                var kgPanes = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.KnowledgeGraphViewID);
                bool graphTabEdits = false;
                bool searchFilterEdits = false;
                foreach (var tab in kgPanes.Safe())
                {
                    // Views for other investigations are skipped, so the same query name in
                    // another investigation never counts.
                    if (tab is KnowledgeGraphViewVM kgvm && kgvm.InvestigationCimPath.Equals(investigationCimPath))
                    {
                        
                        // The static string.Equals is ordinal and accepts nulls, so a null
                        // queryName also matches a view with no selected saved query; the first
                        // match ends the scan.
                        if (string.Equals(kgvm.SavedQueryManager.SelectedSavedQuery?.Name, queryName) && kgvm.SavedQueryManager.HasEdits)
                        {
                            graphTabEdits = true;
                            break;
                        }
                    }
                }


                var searchPane = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM;
                // A null selected query makes the IsNewItem comparison false, and a new,
                // never-saved item is ignored, so only a stored query with a matching
                // investigation and name is checked.
                if (searchPane != null && searchPane.SavedQueryManager.SelectedSavedQuery?.IsNewItem == false &&
                    searchPane.SavedQueryManager.SelectedSavedQuery.InvestigationCimPath.Equals(investigationCimPath)
                    && searchPane.SavedQueryManager.SelectedSavedQuery.Name.Equals(queryName))
                {
                    // Unlike the view loop, this copies HasEdits directly, so a matching query can
                    // still give false here.
                    searchFilterEdits = searchPane.SavedQueryManager.HasEdits;

                }
                return new Tuple<bool, bool>(graphTabEdits, searchFilterEdits);
            }

            /// <summary>
            /// Adds the definition when its name is not yet in the investigation and otherwise
            /// replaces the stored one. Returns false for null input or a failed add or update.
            /// </summary>
            internal static bool SaveOrSaveAs(CIMKnowledgeGraphQueryDefinition queryDef, string investigationCimPath)
            {
                if (queryDef == null)
                    return false;
                var project = Project.Current;
                var investigationID = investigationCimPath;
                // Example: with stored names A and B, saving B takes the replace path and saving C
                // the add path.
                var isExisting = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(Project.Current.ID, investigationCimPath).Contains(queryDef.Name);
                var currentNameIsNew = isExisting;
                if (!currentNameIsNew)
                {
                    if (!QueryDefinitionHelper.AddQueryDefinition(project, investigationID, queryDef))
                        return false;
                }

                else
                {
                    // A failed replace makes this path return false.
                    if (!UpdateQuery(queryDef, investigationCimPath))
                        return false;
                }
                return true;
            }
    

            /// <summary>
            /// Returns the result of UpdateQueryDefinition, or false when it throws.
            /// </summary>
            internal static bool UpdateQuery(ArcGIS.Core.CIM.CIMKnowledgeGraphQueryDefinition queryDef, string investigationCimPath)
            {
                if (queryDef == null)
                    return false;
                // The catch takes every exception from any step inside UpdateQueryDefinition, so
                // callers see only false and get no error detail.
                try
                {
                    var project = Project.Current;
                    // That call removes the stored definition by name before adding the new XML,
                    // so a false result can come after the old copy has already been removed.
                    return QueryDefinitionHelper.UpdateQueryDefinition(project, investigationCimPath, queryDef);
                }
                catch
                {
                }
                return false;

            }

        }
    }
}
