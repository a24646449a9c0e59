/*
 * Represents a gallery entry for a utility network tool and keeps a matching XML "tool" element
 * that ToXML returns. The constructor and LoadFromXML both fill the properties and then build that
 * element, storing the tool name relative to the project path when the name lies inside it. Equals
 * compares text, name, type, group and image path, while GetHashCode uses only the name.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
    internal class UtilityNetworkGalleryItem : GalleryItem
    {
        //The element that stores this item's info
        private XElement _node;
        public static string rootNodeName = "un_project_root";
        // The tool's category name, eg. Indexing and associations
        public esriUtilityNetworkToolType ToolType;
        // The tool's name
        public string ToolName { get; set; }
        // The image's path
        public string ImagePath { get; set; }

        public UtilityNetworkGalleryItem(string text, string toolName, esriUtilityNetworkToolType toolType, string imagePath = "", string tooltip = "", string group = "")
            :base(text, imagePath, tooltip, group)
        {
            Text = text;
            ToolName = toolName;
            ToolType = toolType;
            ImagePath = imagePath;
            Tooltip = tooltip;
            Group = group;

            // If the base class set no thumbnail, the icon is used instead; the cast gives null
            // when the icon is not an ImageSource.
            if (Thumbnail == null && Icon != null)
            {
                Thumbnail = Icon as System.Windows.Media.ImageSource;
            }

            // The element is built only here and in LoadFromXML, so later changes made through the
            // property setters do not reach what ToXML returns.
            _node = new XElement("tool",
                                 new XAttribute("text", text),
                                 new XAttribute("name", GetRelativePath(toolName)),
                                 new XAttribute("type", toolType.ToString()),
                                 new XAttribute("imagePath", imagePath),
                                 new XAttribute("toolTip", tooltip),
                                 new XAttribute("group", group));
        }

        public override bool Equals(object obj)
        {
            UtilityNetworkGalleryItem item = obj as UtilityNetworkGalleryItem;
            if (item == null)
                return false;
            return Text == item.Text && ToolName == item.ToolName && ToolType == item.ToolType
                    && Group == item.Group && ImagePath == item.ImagePath;
        }

        public override int GetHashCode()
        {
            // Items that are equal always share ToolName, so hashing on it alone agrees with
            // Equals; a null ToolName makes this call throw.
            return ToolName.GetHashCode();
        }

        public XElement ToXML()
        {
            return _node;
        }

        public void LoadFromXML(XElement e)
        {
            // Every attribute must be present, because a missing one makes Attribute return null
            // and reading Value then throws.
            Text = e.Attribute("text").Value;
            ToolName = e.Attribute("name").Value;
            ToolType = StringToUtilityNetworkToolType(e.Attribute("type").Value);
            ImagePath = e.Attribute("imagePath").Value;
            Tooltip = e.Attribute("toolTip").Value;
            Group = e.Attribute("group").Value;

            // Unlike the constructor, loading builds the icon from the stored image path.
            Icon = NAFacilityUtil.GenerateImageSource(ImagePath);

            if (Thumbnail == null && Icon != null)
            {
                Thumbnail = Icon as System.Windows.Media.ImageSource;
            }

            _node = new XElement("tool",
                                 new XAttribute("text", Text),
                                 new XAttribute("name", GetRelativePath(ToolName)),
                                 new XAttribute("type", ToolType.ToString()),
                                 new XAttribute("imagePath", ImagePath),
                                 new XAttribute("toolTip", Tooltip),
                                 new XAttribute("group", Group));
        }

        /// <summary>
        /// Turns the names written by ToString back into values; any other string, including one
        /// that differs only in case, gives esriUNTTOther.
        /// </summary>
        private esriUtilityNetworkToolType StringToUtilityNetworkToolType(string str)
        {
            if (str == "esriUNTTTracing")
                return esriUtilityNetworkToolType.esriUNTTTracing;
            else if (str == "esriUNTTIndexAndAssociations")
                return esriUtilityNetworkToolType.esriUNTTIndexAndAssociations;
            else if (str == "esriUNTTRules")
                return esriUtilityNetworkToolType.esriUNTTRules;
            else if (str == "esriUNTTSourcesAndSubnetworks")
                return esriUtilityNetworkToolType.esriUNTTSourcesAndSubnetworks;
            else
                return esriUtilityNetworkToolType.esriUNTTOther;
        }

        private string GetRelativePath(string fullPath)
        {
            try
            {
                var projPath = NAFacilityUtil.GetProjectPath();
                // The full path is kept unless the project path is non-empty, is a
                // case-insensitive prefix, and the match ends on a folder boundary; for example,
                // with project C:\Proj, the path C:\Proj\a.py becomes .\a.py, but C:\Project2\a.py
                // stays whole.
                if (string.IsNullOrEmpty(projPath) || !fullPath.StartsWith(projPath, StringComparison.CurrentCultureIgnoreCase)
                    || (fullPath.Length > projPath.Length && !IsSeparator(fullPath[projPath.Length]) && !IsSeparator(projPath[projPath.Length - 1])))
                {
                    return fullPath;
                }
                return '.' + fullPath.Substring(projPath.Length);
            }
            catch
            {
                return fullPath;
            }
        }

        /// <summary>
        /// Both the main and the alternate separator count, so on Windows '\' and '/' are both
        /// accepted.
        /// </summary>
        private static bool IsSeparator(char c)
        {
            return c == System.IO.Path.DirectorySeparatorChar || c == System.IO.Path.AltDirectorySeparatorChar;
        }
    }
}
