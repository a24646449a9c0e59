using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Pro.Help
{
    /// <summary>
    /// Grafts an add-in help package's contents into the merged table of contents: under the
    /// graft point whose "graftbranch" names the package's title, else at the root.
    /// </summary>
    internal class BookProcessor
    {
        private XElement _targetRoot;
        private Script _script;
        internal BookProcessor(XElement targetRoot, Script script)
        {
            _targetRoot = targetRoot;
            _script = script;
        }

        internal void Process()
        {
            var graftPoint = _targetRoot.Descendants().FirstOrDefault(el => (string)el.Attribute("graftbranch") == _script.ID) ?? _targetRoot;
            // Copies the script root so its children are added without detaching them from the
            // package's document.
            var scriptNode = new XElement(_script.XMLDoc().Root);
            foreach (var element in scriptNode.Elements())
            {
                graftPoint.Add(element);
            }
        }
    }
}
