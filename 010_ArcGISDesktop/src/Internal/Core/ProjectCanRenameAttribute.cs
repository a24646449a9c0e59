/*
 * Class-only attribute recording type IDs in TypeIDs for IProjectTypeIDAttribute.
 */
using System;

using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ProjectCanRenameAttribute : Attribute, IProjectTypeIDAttribute
    {
        public string[] TypeIDs { get; private set; }

        public ProjectCanRenameAttribute(string typeid)
        {
            this.TypeIDs = new string[] { typeid };
        }

        /// <summary>
        /// With params, several string arguments bind here; a single string picks the other
        /// constructor.
        /// </summary>
        public ProjectCanRenameAttribute(params string[] typeids)
        {
            this.TypeIDs = typeids;
        }
    }
}
