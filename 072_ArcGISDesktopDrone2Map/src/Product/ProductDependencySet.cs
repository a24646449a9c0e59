using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    // When determining the sort order for product levels and the levels that are independent/unrelated,
    // this is used to store a list products as values that are dependencies.
    // Products that are independent to other products but at same level use
    // this to determine if the product is at the same level as another product as they can be unrelated.
    // A product can have one or more other products that are dependencies - meaning the product is at
    // lower level than the the other dependencies.
    internal class ProductDependencySet
    {
        private IDerivedOutputCreator _derivedOutputCreator;

        /// <summary>
        /// Json.NET writes this non-public member because of the attribute, under the key "deps".
        /// Changing the key means JSON written earlier no longer fills this set.
        /// </summary>
        [JsonProperty(PropertyName = "deps")]
        protected HashSet<ProjectProductTypeEnum> _dependencies
        {
            get;
            set;
        }

        [JsonIgnore]
        public HashSet<ProjectProductTypeEnum> Dependencies => _dependencies;

        /// <summary>
        /// This leaves the set null unless the JSON supplies "deps". DerivedOutputCreator
        /// enumerates the set, so it needs a non-null one.
        /// </summary>
        internal ProductDependencySet()
        {
            // used for deserialization
        }
        internal ProductDependencySet(ProjectProductTypeEnum dependency)
        {
            _dependencies = new HashSet<ProjectProductTypeEnum>() { dependency };
        }

        [JsonIgnore]
        public IDerivedOutputCreator DerivedOutputCreator
        {
            get
            {
                // Only a found creator is cached, so while none exists every read repeats the
                // lookup. The first dependency in HashSet order wins, and with several candidates
                // the set does not define which one that is.
                if (_derivedOutputCreator == null)
                {
                    // only need to find one that has an implementation...
                    // don't want to accidentally derive from one that doesn't...
                    foreach (var dep in Dependencies)
                    {
                        var derivedOutputCreator = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(dep) as IDerivedOutputCreator;
                        if (derivedOutputCreator != null)
                        {
                            _derivedOutputCreator = derivedOutputCreator;
                            break;
                        }
                    }
                }
                return _derivedOutputCreator;
            }
        }
    }
}
