/*
 * Wraps a map, layout or style project item so callers get its name, path and an export file name.
 * The constructor sets Type and Extension from the item's runtime type and keeps the item.
 * ToString and Path cast the stored object back according to Type. Because Type has a public
 * setter, those casts only work while Type matches the wrapped object.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.DefenseMapping.Dialogs
{
    internal class ProjectItem
    {
        public ProjectItem(object item)
        {
            if (item is MapProjectItem)
            {
                Type = ProjectItemType.map;
                Extension = ".mapx";
            }
            else if (item is LayoutProjectItem)
            {
                Type = ProjectItemType.layout;
                Extension = ".pagx";
            }
            else if (item is StyleProjectItem)
            {
                Type = ProjectItemType.style;
                Extension = ".stylx";
            }
            _projectItem = item;
        }

        object _projectItem;
        public ProjectItemType Type { get; set; }
        public string Extension { get; set; }
        /// <summary>
        /// The item name with its extension replaced, e.g. "Main Map" with ".mapx" gives "Main
        /// Map.mapx", but "Site.v2" gives "Site.mapx" because only the text after the last dot is
        /// swapped.
        /// </summary>
        public string FileName => System.IO.Path.ChangeExtension(ToString(), Extension);

        public override string ToString()
        {
            if (Type == ProjectItemType.layout)
                return (_projectItem as LayoutProjectItem).Name;
            else if (Type == ProjectItemType.map)
                return (_projectItem as MapProjectItem).Name;
            else if (Type == ProjectItemType.style)
                return (_projectItem as StyleProjectItem).Name;
            return base.ToString();
        }
        public string Path
        {
            get
            {
                if (Type == ProjectItemType.layout)
                    return (_projectItem as LayoutProjectItem).Path;
                else if (Type == ProjectItemType.map)
                    return (_projectItem as MapProjectItem).Path;
                else if (Type == ProjectItemType.style)
                    return (_projectItem as StyleProjectItem).Path;
                // Reached only when Type names none of the three handled item kinds.
                return "";
            }
        }

        public object Value
        {
            get
            {
                return _projectItem;
            }
        }
    }
}
