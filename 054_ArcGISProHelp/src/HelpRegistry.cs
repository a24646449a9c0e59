/*
 * Merges help table-of-contents scripts into one XML document with an ArcGIS.Help root. The root
 * script is copied in first and its title becomes MainTitle, then each add-in entry's script goes
 * to BookProcessor, at most once per script title. Elements that carry a graftbranch attribute but
 * have no children are removed before the document is returned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace ArcGIS.Pro.Help
{
    class HelpRegistry
    {
        /// <summary>
        /// Titles of add-in scripts already merged; a repeated title is skipped.
        /// </summary>
        private HashSet<string> _processedScripts;
        private XDocument _xmlDoc;
        internal HelpRegistry()
        {
            _processedScripts = new HashSet<string>();
            var xmlRoot = new XElement("ArcGIS.Help");
            _xmlDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), xmlRoot);
        }

        internal string MainTitle { get; set; }

        /// <summary>
        /// If the root script is invalid, nothing is copied and MainTitle stays null, but the
        /// add-ins are still processed.
        /// </summary>
        internal XDocument ProcessHelpPackages(string rootFile, List<HelpEntry> HelpExtensions, string localeName = "en-US")
        {
            // Process ProductHelp first
            Script script = new Script(rootFile, localeName);
            if (script.IsValid())
            {
                ProcessRootScript(script);
                MainTitle = script.ID;
            }

            // Process add-Ins next
            foreach (var entry in HelpExtensions)
            {
                script = null;
                script = new Script(entry.Path, localeName);
                if (script.IsValid())
                {
                    ProcessScript(script);
                }
            }
            RemoveBlankRootElements();
            return _xmlDoc;
        }

        private void ProcessRootScript(Script script)
        {
            XDocument scriptDoc = script.XMLDoc();
            RootProcessor processor = new RootProcessor(_xmlDoc, scriptDoc.Root);
            processor.Process();
        }
        private void ProcessScript(Script script)
        {
            string id = script.ID;
            // Scripts without a title are never merged.
            if (string.IsNullOrEmpty(id))
                return;
            if (_processedScripts.Contains(id))
                return;
            _processedScripts.Add(id);
            XDocument scriptDoc = script.XMLDoc();
            BookProcessor processor = new BookProcessor(_xmlDoc.Root, script);
            processor.Process();
        }

        private void RemoveBlankRootElements()
        {
            // Drops graft points that nothing was grafted into, so they do not show as empty
            // entries.
            _xmlDoc.Root.Descendants().Where(el => el.Attribute("graftbranch") != null && !el.HasElements).Remove();
        }
    }
}
