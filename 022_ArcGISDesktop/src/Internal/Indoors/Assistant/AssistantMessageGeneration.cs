/*
 * Search results are filtered by status, deduplicated by name and turned into at most two summary
 * messages plus one message per repeated name. The layer and table entry points pass their own
 * resource strings to one generic builder, so both kinds of result share the same rules and
 * message order.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    /// <summary>
    /// Turns search results into messages: one for the missing names, one for the names with the
    /// wrong schema and one for the names found more than once; found results add nothing.
    /// </summary>
    internal static class AssistantMessageGeneration
    {
        internal static MessageList GenerateMessageForLayerSearchResults(List<MapContentsSearch.SearchResult<Layer>> results)
        {
            return GenerateMessages(results, AIAssistantRes.MissingLayer, AIAssistantRes.MissingLayers,
                AIAssistantRes.LayerIncorrectSchema, AIAssistantRes.LayersIncorrectSchema, AIAssistantRes.MultipleLayers);
        }

        internal static MessageList GenerateMessageForTableSearchResults(List<MapContentsSearch.SearchResult<StandaloneTable>> results)
        {
            return GenerateMessages(results, AIAssistantRes.MissingTable, AIAssistantRes.MissingTables,
                AIAssistantRes.TableIncorrectSchema, AIAssistantRes.TablesIncorrectSchema, AIAssistantRes.MultipleTables);
        }

        /// <summary>
        /// Each of the five strings is used as a format with a single argument: one name or a
        /// comma-joined list of names.
        /// </summary>
        private static MessageList GenerateMessages<T>(List<MapContentsSearch.SearchResult<T>> results, string missingOne, string missingMany,
            string schemaOne, string schemaMany, string multiple)
        {
            var messages = new MessageList(new List<string>());
            // Missing names are added first and wrong-schema names second, so the messages keep
            // this order whatever order the results come in.
            AddNames(messages, NamesWith(results, MapContentsSearch.SearchStatus.NotFound), missingOne, missingMany);
            AddNames(messages, NamesWith(results, MapContentsSearch.SearchStatus.IncorrectSchema), schemaOne, schemaMany);
            // Duplicates give one result each; the name is reported once.
            foreach (var name in NamesWith(results, MapContentsSearch.SearchStatus.MultipleResults))
                messages.AddMessage(string.Format(multiple, name));
            return messages;
        }

        private static List<string> NamesWith<T>(List<MapContentsSearch.SearchResult<T>> results, MapContentsSearch.SearchStatus status)
        {
            // Distinct keeps first-seen order, so matching results named A, B, A give the list A,
            // B.
            return results.Where(result => result.Status == status).Select(result => result.Name).Distinct().ToList();
        }

        private static void AddNames(MessageList messages, List<string> names, string one, string many)
        {
            // An empty list adds no message; "Rooms" alone uses the singular format, while "Rooms"
            // and "Units" become "Rooms, Units" in the plural one.
            if (names.Count == 1)
                messages.AddMessage(string.Format(one, names[0]));
            else if (names.Count > 1)
                messages.AddMessage(string.Format(many, string.Join(", ", names)));
        }
    }
}
