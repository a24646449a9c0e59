using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    // What the relationship manager's FREL pass, its adding to a collection and its matching of
    // selected equipment to structures read from the view model.
    internal partial class RelationshipManagerVM
    {
        /// <summary>The owner of the progressor that the FREL pass moves while it reads the S-57 layers.</summary>
        private readonly object _progressHandler = new object();

        /// <summary>The structure/equipment pairs (GUIDs) the FREL pass has already listed.</summary>
        private readonly HashSet<Tuple<Guid, Guid>> distinctSlavePairs = new HashSet<Tuple<Guid, Guid>>();

        /// <summary>The tree's workspaces by connection string (the first of each).</summary>
        private Dictionary<string, S57GdbRelationships> m_mapS57GdbRelationships
        {
            get
            {
                var map = new Dictionary<string, S57GdbRelationships>();
                foreach (S57GdbRelationships gdbRelationships in S57GdbRelationships)
                    map.TryAdd(gdbRelationships.ConnectionString ?? "", gdbRelationships);
                return map;
            }
        }

        /// <summary>A workspace's structure shown by a map member.</summary>
        private readonly MapMemberToS57Lookup<S57Master> FAMS_MapMemberToS57_Master =
            new MapMemberToS57Lookup<S57Master>(gdbRelationships => gdbRelationships.Masters);

        /// <summary>A workspace's equipment (listed or candidate) shown by a map member.</summary>
        private readonly MapMemberToS57Lookup<S57RelationshipChild> FAMS_MapMemberToS57_Slave =
            new MapMemberToS57Lookup<S57RelationshipChild>(gdbRelationships =>
                gdbRelationships.Masters.SelectMany(master => master.Slaves.Concat(master.CandidateSlaves)));

        /// <summary>The tree's equipment whose features are selected in the map.</summary>
        private List<S57RelationshipChild> m_childrenSelectedList
        {
            get
            {
                var children = new List<S57RelationshipChild>();
                if (m_mapSelection == null)
                    return children;
                foreach (S57GdbRelationships gdbRelationships in S57GdbRelationships)
                {
                    foreach (S57Master master in gdbRelationships.Masters)
                    {
                        foreach (S57RelationshipChild child in master.Slaves.Concat(master.CandidateSlaves))
                        {
                            if (child.FeatureMapMember != null
                                && m_mapSelection.TryGetValue(child.FeatureMapMember, out List<long> oids)
                                && oids.Contains(child.OID)
                                && !children.Contains(child))
                                children.Add(child);
                        }
                    }
                }
                return children;
            }
        }

        /// <summary>The feature class of the named structure class in the workspace, as a layer of the active map shows it.</summary>
        private FeatureClass MasterObjectClass(string objectClassName, Datastore workspace)
        {
            IEnumerable<FeatureLayer> layers = m_activeMapView?.Map?.GetLayersAsFlattenedList().OfType<FeatureLayer>() ?? Enumerable.Empty<FeatureLayer>();
            foreach (FeatureLayer layer in layers)
            {
                FeatureClass featureClass = layer.GetFeatureClass();
                if (featureClass == null)
                    continue;
                if (MaritimeUtilities.CompareStringsIgnoreCase(featureClass.GetName(), objectClassName)
                    && MaritimeUtilities.HasSameConnectionPath(featureClass.GetDatastore(), workspace))
                    return featureClass;
                featureClass.Dispose();
            }
            return null;
        }

        /// <summary>Whether the geodatabase at the path holds the table (in the dataset, when one is named).</summary>
        private static Task<bool> TableExistsAsync(string datasetPath, string datasetName, string tableName)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (Geodatabase geodatabase = new S57GdbRelationships("", datasetPath, datasetName, datasetPath).OpenGeodatabase())
                    {
                        if (geodatabase == null)
                            return false;
                        return geodatabase.GetDefinitions<TableDefinition>()
                                          .Any(definition => MaritimeUtilities.CompareStringsIgnoreCase(definition.GetName(), tableName)
                                                             || definition.GetName().EndsWith("." + tableName, StringComparison.OrdinalIgnoreCase));
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                    return false;
                }
            });
        }

        /// <summary>Waits for one of the table checks still running; true while any was still running.</summary>
        private static bool TableExistBuildRowAsync(Dictionary<string, Task<bool>> hashTableTasks)
        {
            Task<bool>[] pending = hashTableTasks.Values.Where(task => !task.IsCompleted).ToArray();
            if (pending.Length == 0)
                return false;
            Task.WaitAny(pending);
            return true;
        }

        /// <summary>Finds the object of a workspace that a map member shows.</summary>
        private sealed class MapMemberToS57Lookup<T> where T : S57ObjectBase
        {
            private readonly Func<S57GdbRelationships, IEnumerable<T>> _objects;

            public MapMemberToS57Lookup(Func<S57GdbRelationships, IEnumerable<T>> objects)
            {
                _objects = objects;
            }

            public bool TryGetValue(MapMember mapMember, out T value, S57GdbRelationships gdbRelationships)
            {
                value = gdbRelationships == null ? null : _objects(gdbRelationships).FirstOrDefault(obj => obj.FeatureMapMember == mapMember);
                return value != null;
            }
        }
    }
}
