using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// <para>Keyword-like code completion items are inserted without an explicit receiver name.</para>
    /// <para>Non-keyword-like code completion items are inserted with an explicit receiver name,<br/>
    /// which may either be that of the element object, or that of an element type object (like interanlly mapped to an enum).</para>
    /// </summary>
    public class ScriptEvaluatorCodeCompletionItemsManager
    {
        /// <summary>
        /// Completion items keyed by receiver name. The empty key holds items that are inserted
        /// with no receiver.
        /// </summary>
        private Dictionary<string, List<CompletionItem>> _completionItems = new Dictionary<string, List<CompletionItem>>();

        public ScriptEvaluatorCodeCompletionItemsManager(ScriptEvaluatorCodeCompleter[] codeCompleters)
        {
            Insert(codeCompleters);
        }

        internal ReadOnlyDictionary<string, List<CompletionItem>> CompletionItems => _completionItems.AsReadOnly();

        /// <summary>
        /// By default the existing map is discarded first. Pass reset false to add to it.
        /// </summary>
        internal void Insert(ScriptEvaluatorCodeCompleter[] codeCompleters, bool reset = true)
        {
            if (reset) { _completionItems = new Dictionary<string, List<CompletionItem>>(); }

            if (codeCompleters == null) { return; }

            foreach (ScriptEvaluatorCodeCompleter codeCompleter in codeCompleters)
            {
                Insert(codeCompleter);
            }
        }

        private void Insert(ScriptEvaluatorCodeCompleter codeCompleter)
        {
            if (codeCompleter == null) { return; }

            // A receiver-bound completer with no non-blank candidate names is not added at all.
            // One without a receiver is filed under the empty key.
            var names = codeCompleter.RequiresReceiverObject ? codeCompleter.CandidateExplicitReceiverObjectNames?.Where(s => !string.IsNullOrWhiteSpace(s))?.ToArray() ?? Array.Empty<string>() : [string.Empty];

            // The same CompletionItem instance is shared by every receiver name it is filed under.
            var ci = codeCompleter.CompletionItemFactory();

            foreach (string name in names)
            {
                if (_completionItems.TryGetValue(name, out var list))
                {
                    list.Add(ci);
                }
                else { _completionItems[name] = [ci]; }
            }
        }
    }
}
