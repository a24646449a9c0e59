/*
 * Extends the results item manager with related-feature operations and passes each one to the
 * datasource manager when it implements IRelatedFeatureDatasourceManager. Every such call throws
 * NotSupportedException otherwise, except for null-argument early returns. The extent methods
 * build an n-by-2 object array: column 0 holds a relationship name and column 1 holds an int array
 * of item indices for that relationship. The manager returns the extent of those related features
 * as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    internal class ValidationResultsItemManager<T> : ResultsItemManager<T>, IRelatedFeatureItemManager where T : IValidatedItem
    {
        public ValidationResultsItemManager(IDatasourceManager datasource, string[] requiredProperties) :
            base(datasource, requiredProperties)
        {
        }

        /// <summary>
        /// Passes the relationship's name, target datasource, source, target and return properties
        /// to the datasource manager. It does not initialize first.
        /// </summary>
        public async Task AddRelationshipAsync(DatasourceRelationship relationship)
        {
            if (!(_datasourceManager is IRelatedFeatureDatasourceManager))
            {
                throw new NotSupportedException(string.Format("Method not supported if datasource manager does not implement {0}",
                                                              typeof(IRelatedFeatureDatasourceManager).Name));
            }

            await (_datasourceManager as IRelatedFeatureDatasourceManager).AddRelationshipAsync(relationship.Name,
              relationship.TargetDatasource, relationship.SourceProperties,
              relationship.TargetProperties,
              relationship.ReturnProperties);
        }

        /// <summary>
        /// Removes a relationship by name through the datasource manager, without initializing
        /// first.
        /// </summary>
        public async Task RemoveRelationshipAsync(string name)
        {
            if (!(_datasourceManager is IRelatedFeatureDatasourceManager))
            {
                throw new NotSupportedException(string.Format("Method not supported if datasource manager does not implement {0}",
                                                              typeof(IRelatedFeatureDatasourceManager).Name));
            }

            await (_datasourceManager as IRelatedFeatureDatasourceManager).RemoveRelationshipAsync(name);
        }

        public async Task<string> GetRelatedFeatureExtentAsync(IRelatedFeatureItem item)
        {
            // A null item, or one without a related feature, gives an empty string with no
            // datasource call and no initialization.
            if (item == null)
            {
                return "";
            }
            if (!item.HasRelatedFeature)
            {
                return "";
            }
            if (!(_datasourceManager is IRelatedFeatureDatasourceManager))
            {
                throw new NotSupportedException(string.Format("Method not supported if datasource manager does not implement {0}",
                                                              typeof(IRelatedFeatureDatasourceManager).Name));
            }
            if (!this.Initialized)
            {
                await this.Initialize();
            }
            // Each relationship is projected to a nullable value before FirstOrDefault, so a
            // missing name gives null instead of a default relationship. Names are compared
            // case-insensitively.
            DatasourceRelationship? relationship = (_datasourceManager as IRelatedFeatureDatasourceManager).Relationships.Select(relation => (DatasourceRelationship?)relation).FirstOrDefault(relation => string.Equals(relation.Value.Name, item.RelationshipName, StringComparison.OrdinalIgnoreCase));
            if (relationship == null)
            {
                throw new Exception(string.Format("Relationship {0} for item {1} was not.", item.ID, item.RelationshipName));
            }

            // A single-row filter. For an item at index 7 in relationship "R1", the filter is
            // [["R1", {7}]].
            var queryFilter = new object[1, 2];

            queryFilter[0, 0] = relationship.Value.Name;
            queryFilter[0, 1] = new[] {item.Index};
            string extent = await (_datasourceManager as IRelatedFeatureDatasourceManager).GetRelatedFeaturesExtentAsync(queryFilter);
            return extent;
        }

        /// <summary>
        /// Groups the indices of items that have related features under their relationship names
        /// and asks for one combined extent. Unlike the single-item overload, it does not
        /// initialize first.
        /// </summary>
        public async Task<string> GetRelatedFeatureExtentAsync(IEnumerable<IRelatedFeatureItem> items)
        {
            if (items == null)
            {
                return "";
            }
            if (!(_datasourceManager is IRelatedFeatureDatasourceManager))
            {
                throw new NotSupportedException(string.Format("Method not supported if datasource manager does not implement {0}",
                                                              typeof(IRelatedFeatureDatasourceManager).Name));
            }
            var relationships =
                new List<Tuple<string, List<int>>>();
            // Creates one empty bucket for every relationship the datasource manager currently
            // knows, so items naming unknown relationships are dropped.
            foreach (var relationship in (_datasourceManager as IRelatedFeatureDatasourceManager).Relationships)
            {
                relationships.Add(
                    new Tuple<string, List<int>>(relationship.Name, new List<int>()));
            }
            foreach (IRelatedFeatureItem item in items)
            {
                if (item.HasRelatedFeature)
                {
                    DatasourceRelationship? relationship = (_datasourceManager as IRelatedFeatureDatasourceManager).Relationships.FirstOrDefault(relation => string.Equals(relation.Name, item.RelationshipName, StringComparison.OrdinalIgnoreCase));
                    if (relationship != null)
                    {

                        if (string.Equals(item.RelationshipName,
                                          relationship.Value.Name,
                                          StringComparison.OrdinalIgnoreCase))
                        {
                            Tuple<string, List<int>> relationshipItem =
                                relationships.FirstOrDefault(
                                    listItem =>
                                    string.Equals(listItem.Item1, relationship.Value.Name, StringComparison.OrdinalIgnoreCase));
                            if (relationshipItem != null)
                            {
                                // Example: items at index 4 and 9 in "R1" and index 2 in "R2" give
                                // buckets R1 {4, 9} and R2 {2}.
                                relationshipItem.Item2.Add(item.Index);
                            }
                        }
                    }
                }
            }
            // Empty buckets and unnamed relationships are left out. If no item qualifies, a
            // zero-row array is still sent to the datasource manager.
            var filters = relationships.Where(listItem =>
                                              listItem.Item2.Count > 0 &&
                                              !string.IsNullOrEmpty(listItem.Item1));
            var queryFilters = new object[filters.Count(), 2];
            int iCounter = 0;
            // Rows are filled in relationship order, and each index list is copied to an int
            // array.
            foreach (Tuple<string, List<int>> filter in filters)
            {
                queryFilters[iCounter, 0] = filter.Item1;
                queryFilters[iCounter, 1] = filter.Item2.ToArray();
                iCounter++;
            }

            string extent = await (_datasourceManager as IRelatedFeatureDatasourceManager).GetRelatedFeaturesExtentAsync(queryFilters);
            return extent;
        }
    }
}
