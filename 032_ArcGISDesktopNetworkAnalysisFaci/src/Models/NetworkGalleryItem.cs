/*
 * Represents one gallery entry for a utility network tool and keeps an XML tool element that
 * mirrors its text, tool path, type, image path, tooltip and group. The constructor and
 * LoadFromXML each rebuild that element, so ToXML returns the snapshot from whichever ran last.
 * Tool paths under the current project folder are written into it relative to that folder.
 * Equality compares five fields while the hash uses only ToolName, so equal items share a hash.
 */
using System;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon;
using System.Windows.Media;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
    /// <summary>
    /// subclass of GalleryItem used to bring more information to the gallery
    /// </summary>
    internal class NetworkGalleryItem : GalleryItem
    {
        /// <summary>
        /// Cached XML form; property changes made after construction or LoadFromXML do not reach
        /// it.
        /// </summary>
        private XElement _node;
        public string ToolName { get; set; }
        public esriUtilityNetworkToolType ToolType;
        public static string rootNodeName = "un_project_root";

        /// <summary>
        /// allows specification of the image used in the gallery grid.
        /// </summary>
        public string ImagePath { get; set; }
        public NetworkGalleryItem(string text, string toolName, esriUtilityNetworkToolType toolType, string imagePath = "", string tooltip = "", string group = "")
            : base(text, imagePath, tooltip, group)
        {
            Text = text;
            ToolName = toolName;
            ToolType = toolType;
            ImagePath = imagePath;
            Tooltip = tooltip;
            Group = group;

            // If Thumbnail is null and Icon is an ImageSource, set Thumbnail directly
            if (Thumbnail == null && Icon != null)
            {
                // The as cast leaves Thumbnail null when Icon is not an ImageSource.
                Thumbnail = Icon as ImageSource;
            }

            // The name attribute holds the project-relative form of toolName, while ToolName keeps
            // the path as passed in.
            _node = new XElement("tool",
              new XAttribute("text", text),
              new XAttribute("name", GetRelativePath(toolName)),
              new XAttribute("type", toolType.ToString()),
              new XAttribute("imagePath", imagePath),
              new XAttribute("toolTip", tooltip),
              new XAttribute("group", group)
            );
        }

        public override bool Equals(object obj)
        {
            NetworkGalleryItem item = obj as NetworkGalleryItem;
            if (item == null)
                return false;

            return Text == item.Text && ToolName == item.ToolName 
                && ToolType == item.ToolType && Group == item.Group && ImagePath == item.ImagePath;
        }

        public override int GetHashCode()
        {
            return ToolName.GetHashCode();
        }

        public XElement ToXML()
        {
            return _node;
        }

        public void LoadFromXML(XElement e)
        {
            // Each attribute must be present, since a missing one makes Attribute return null and
            // the Value access throw.
            Text = e.Attribute("text").Value;
            // A relative name such as ".\tools\a.py" is kept as-is in ToolName, and
            // GetRelativePath leaves it unchanged unless it starts with the project path.
            ToolName = e.Attribute("name").Value;
            ToolType = StringToUtilityNetworkToolType(e.Attribute("type").Value);
            ImagePath = e.Attribute("imagePath").Value;
            Tooltip = e.Attribute("toolTip").Value;
            Group = e.Attribute("group").Value;
            Icon = NAFacilityUtil.GenerateImageSource(ImagePath);

            // If Thumbnail is null and Icon is an ImageSource, set Thumbnail directly
            if (Thumbnail == null && Icon != null)
            {
                Thumbnail = Icon as ImageSource;
            }

            _node = new XElement("tool",
              new XAttribute("text", Text),
              new XAttribute("name", GetRelativePath(ToolName)),
              new XAttribute("type", ToolType.ToString()),
              new XAttribute("imagePath", ImagePath),
              new XAttribute("toolTip", Tooltip),
              new XAttribute("group", Group)
            );
        }

        private esriUtilityNetworkToolType StringToUtilityNetworkToolType(string str)
        {
            esriUtilityNetworkToolType type;
            // Unknown or empty strings fall back to esriUNTTOther instead of throwing.
            if (Enum.TryParse(str, out type))
                return type;

            return esriUtilityNetworkToolType.esriUNTTOther;
        }

        private string GetRelativePath(string fullPath)
        {
            try
            {
                string projectPath = NAFacilityUtil.GetProjectPath();
                // The match ignores case and must end at a folder boundary: with project
                // "C:\Proj", "C:\Proj\tools\a.py" becomes ".\tools\a.py", but "C:\Projects\a.py"
                // is returned unchanged because its next character is 'e'. A path equal to the
                // project path becomes ".".
                if (string.IsNullOrEmpty(projectPath) || 
                    !fullPath.StartsWith(projectPath, StringComparison.CurrentCultureIgnoreCase) ||
                    (fullPath.Length > projectPath.Length &&
                     fullPath[projectPath.Length] != '\\' && fullPath[projectPath.Length] != '/' &&
                     !projectPath.EndsWith("\\") && !projectPath.EndsWith("/")))
                {
                    return fullPath;
                }

                return "." + fullPath.Substring(projectPath.Length);
            }
            catch
            {
                // Any exception, such as a null fullPath, yields the input path unchanged.
                return fullPath;
            }
        }
    }
}
