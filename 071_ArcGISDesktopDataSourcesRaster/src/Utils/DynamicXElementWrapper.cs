/*
 * Lets an XElement be read through dynamic member access: a member name resolves first to an
 * attribute, then to child elements of that name. Children that have elements of their own come
 * back wrapped again, so chained access walks down the tree.
 */
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
    internal class DynamicXElementWrapper : DynamicObject
    {
        private XElement _wrappedElement;

        internal DynamicXElementWrapper(XElement element)
        {
            _wrappedElement = element;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;

            var attr = _wrappedElement.Attribute(binder.Name);
            if (attr != null)
            {
                result = attr.Value;
                return true;
            }

            // Children are matched only in the parent's own namespace.
            XName ns = _wrappedElement.Name.Namespace + binder.Name;

            var nodes = _wrappedElement.Elements(ns);
            // Repeated children become a list of wrappers.
            if (nodes.Count() > 1)
            {
                result = nodes.Select(e => new DynamicXElementWrapper(e)).ToList();
                return true;
            }

            var child = _wrappedElement.Element(ns);
            if (child != null)
            {
                if (child.HasElements)
                    result = new DynamicXElementWrapper(child);
                else
                    result = child.Value;

                return true;
            }

            // Unknown names yield null instead of raising a binder error.
            return true;
        }
    }
}
