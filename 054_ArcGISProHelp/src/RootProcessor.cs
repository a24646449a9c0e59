/*
 * Copies every top-level child of a script's root element into the target document's root, keeping
 * their order.
 */
using System.Xml.Linq;
using System.Linq;

namespace ArcGIS.Pro.Help
{
    internal class RootProcessor
    {
        private XDocument _targetdoc;
        private XElement _scriptNode;
        internal RootProcessor(XDocument targetDoc, XElement scriptNode)
        {
            _targetdoc = targetDoc;
            _scriptNode = scriptNode;
        }

        internal void Process()
        {
            // Works on a deep copy, so the script's own document is left unchanged.
            var scriptNode = new XElement(_scriptNode);
            var segments = from seg in scriptNode.Elements() select seg;
            foreach (var element in segments)
            {
                _targetdoc.Root.Add(element);
            }
        }
    }
}
