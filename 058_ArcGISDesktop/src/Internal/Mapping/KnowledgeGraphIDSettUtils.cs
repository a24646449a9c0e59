using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
   /// <summary>
   /// Knowledge Graph Inclusion sets utility functions.
   /// </summary>
   public static class KnowledgeGraphIDSettUtils
   {
    internal static Dictionary<string, HashSet<long>> BuildDictionary(IKnowledgeGraphIdSetInterop idSetInterop)
      {
         if (idSetInterop == null)
            return null;

         idSetInterop.GetInclusionSets(out string[] namedObjectTypes, out long[] encodedIDs);

        int typesCount = namedObjectTypes != null ? namedObjectTypes.Length : 0;
        int idsCount = encodedIDs != null ? encodedIDs.Length : 0;
        // If either array is missing or empty, this returns an empty dictionary rather than null.
        // Null is returned only when no interop object is given.
        if (typesCount == 0 || idsCount == 0)
            return new Dictionary<string, HashSet<long>>();

        return BuildDictionary(namedObjectTypes.ToList<string>(), encodedIDs.ToList<long>());
      }

        /// <summary>
        /// Build a dictionary of <see cref="HashSet{Int64}"/> indexed by 'Named Object Type'.
        /// </summary>
        public static Dictionary<string, HashSet<long>> BuildDictionary(List<string> namedObjectTypes, List<long> encodedIDs)
    {
            return KGMappingUtils.EncodedListsToDictionaryOfHashSet(namedObjectTypes, encodedIDs);
        }

        /// <summary>
        /// Process a given selection into a Knowledge graph source and list Lists of actual IDs and Encoded IDs
        /// </summary>
        public static (KnowledgeGraphLayer kgLayer, Dictionary<string, List<long>> namedObjectTypeAndEncodedIDs, Dictionary<string, List<long>> namedObjectTypeAndActualIDs) ProcessSelectionSet(SelectionSet selection)
    {
            if (selection == null)
                throw new ArgumentNullException(nameof(selection));

            // This must run on a worker thread, because the selection and layer lookups below need
            // it.
            Utilities.EnsureWorkerThread();

            // Get raw selection dictionary
            var rawSelection = selection.ToDictionary();
            Dictionary<string, List<long>> namedObjectTypeAndActualIDs = new Dictionary<string, List<long>>();
            Dictionary<string, List<long>> namedObjectTypeAndEncodedIDs = new Dictionary<string, List<long>>();

            KnowledgeGraphLayer kgLayer = null;
            foreach (MapMember mapmemeber in rawSelection.Keys.Safe())
            {
                List<long> oids = rawSelection[mapmemeber];
                // Filter out ones without any selected Object IDs
                if (oids == null || oids.Count() == 0)
                    continue;

                // Check parent layers
                var currentKGLayer = KGMappingUtils.GetParentKnowledgeGraphLayer(mapmemeber);
                // Casting to object compares the reference itself and bypasses any overloaded
                // equality operator on the layer type.
                if ((object)currentKGLayer == null)
                    continue;

                if ((object)kgLayer == null)
                    kgLayer = currentKGLayer;
                else if (kgLayer.URI != currentKGLayer.URI)
                    continue;   // Only support 1 Knowledge Graph layer now. Can't do anything with the remaining selection sets

                // Add new
                namedObjectTypeAndEncodedIDs.Add(mapmemeber.URI, oids);

                // Get type and actual OIDs for the sets of sets from the selected MapMembers
                var typeName = KGMappingUtils.GetTypeName(mapmemeber);
                if (!String.IsNullOrEmpty(typeName))
                    namedObjectTypeAndActualIDs.Add(typeName, oids);
            }

            return (kgLayer, namedObjectTypeAndEncodedIDs, namedObjectTypeAndActualIDs);
        }
   }
}
