/*
 * Wraps one XML element that describes a geoprocessing entry (a tool, toolbox or toolset) and
 * exposes it through the IGPItemInfo members. The kind and validity of the entry come straight
 * from the element's local name and attributes. The display name, paths, image, description,
 * category and keys are handed off to toolInfoExt and SysToolsUtil, which receive either the
 * element or this object. Several values are computed on first read and stored in fields, so later
 * reads return that first result even if the element changes.
 */
namespace ArcGIS.Desktop.GeoProcessing
{
    internal class ToolInfo : ArcGIS.Desktop.Core.Geoprocessing.IGPItemInfo
    {
        /// <summary>
        /// The backing element may be null; ToolType, IsValid, Limits and toolboxalias handle that
        /// case and return "unknown", false, null and an empty string respectively.
        /// </summary>
        protected System.Xml.Linq.XElement _node;
        private string _imageSource;
        /// <summary>
        /// These nullable flags have three states: null means not yet computed, so a false result
        /// is cached as well and is not recomputed.
        /// </summary>
        private bool? _isValid;
        private bool? _isSystem;
        private bool? _isPortal;
        private System.Collections.Generic.ISet<string> _keys;

        
        public string Name
        {
          get
          {
            return toolInfoExt.getDisplayName(in this._node);
          }
        }

        public string ToolType
        {
          get
          {
            if (this._node == null)
              return "unknown";
            string localName = this._node.Name.LocalName;
            // A "tool" element carries its kind in its type attribute, while any other element,
            // such as a toolbox or toolset, uses its own local name as the type.
            if (localName == "tool")
              return this._node.Attribute((System.Xml.Linq.XName) "type").Value;
            return localName;
          }
        }

        public bool HasImage
        {
          get
          {
            return !string.IsNullOrEmpty(this.ImageSource);
          }
        }

        public string ImageSource
        {
          get
          {
            string cached = this._imageSource;
            // Only a non-null result is cached: if get_image returns null it is called again on
            // the next read, whereas an empty string is kept and makes HasImage false.
            if (cached != null)
              return cached;
            string image = toolInfoExt.get_image(this);
            this._imageSource = image;
            return image;
          }
        }

        public System.Windows.Media.DrawingImage TypeIcon { get; internal set; }

        public string ToolBoxName
        {
          get
          {
            return toolInfoExt.getToolBoxName(this);
          }
        }

        [System.Obsolete("use IsExecutable")]
        internal bool executable
        {
          get
          {
            if (!this.IsValid)
              return false;
            System.Xml.Linq.XElement node = this._node;
            string localName;
            if (node == null)
            {
              localName = null;
            }
            else
            {
              System.Xml.Linq.XName name = node.Name;
              localName = name.LocalName;
            }
            return localName == "tool";
          }
        }

        [System.Obsolete("use GetPhysicalPath()")]
        public string FullPath
        {
          get
          {
            string fullPath = toolInfoExt.getFullPath(in this._node);
            return fullPath;
          }
        }

        public string Title
        {
          get
          {
            return this.Name;
          }
        }

        public string ItemName
        {
          get
          {
            // Containers are identified by their display name, and every other kind by the
            // element's name attribute.
            if (!this.IsContainer)
              return this.toolName;
            return this.Name;
          }
        }

        public string ItemID
        {
          get
          {
            // A toolbox is identified by its alias (empty when the attribute is absent), a toolset
            // has no identifier, and every other kind uses the short execute path computed with
            // the flag set to false.
            switch (this.ToolType)
            {
              case "toolbox":
                return this.toolboxalias;
              case "toolset":
                return string.Empty;
              default:
                string pathShort = toolInfoExt.getExecutePathShort(this, false);
                return pathShort;
            }
          }
        }

        public string Description
        {
          get
          {
            return toolInfoExt.description(this);
          }
        }

        public string ItemType
        {
          get
          {
            return this.ToolType;
          }
        }

        public bool IsValid
        {
          get
          {
            bool? cached = this._isValid;
            // GetValueOrDefault yields false before the first computation, but that value is
            // replaced below before it is returned.
            bool isValid = cached.GetValueOrDefault();
            if (!cached.HasValue)
            {
              // An entry is valid when it has an element and that element has no failed attribute;
              // the attribute's value is not inspected, so failed="false" still marks the entry
              // invalid.
              isValid = this._node != null && this._node.Attribute((System.Xml.Linq.XName) "failed") == null;
              this._isValid = new bool?(isValid);
            }
            return isValid;
          }
        }

        public bool IsSystem
        {
          get
          {
            // Worked out once from the entry's path and cached.
            bool? isSystem = this._isSystem;
            if (!isSystem.HasValue)
              this._isSystem = isSystem = SysToolsUtil.isSystem(this);
            return isSystem.Value;
          }
        }

        public bool IsPortal
        {
          get
          {
            bool? isPortal = this._isPortal;
            // Uses the same compute-once caching as IsSystem, with SysToolsUtil.isPortal supplying
            // the value.
            if (!isPortal.HasValue)
              this._isPortal = isPortal = SysToolsUtil.isPortal(this);
            return isPortal.Value;
          }
        }

        public bool IsContainer
        {
          get
          {
            string itemType = this.ItemType;
            // ItemType is the same as ToolType, so a "tool" element whose type attribute is
            // "toolbox" or "toolset" also counts as a container.
            return itemType == "toolbox" || itemType == "toolset";
          }
        }

        public bool IsExecutable
        {
          get
          {
            // An entry is executable when it is valid and is neither a toolbox nor a toolset, so
            // an invalid tool is never executable.
            return this.IsValid && !this.IsContainer;
          }
        }

        public string Limits
        {
          get
          {
            return this._node?.Attribute((System.Xml.Linq.XName) "limits")?.Value;
          }
        }

        [System.Obsolete("use GetCategory()")]
        public string Category
        {
          get
          {
            return this.GetCategory();
          }
        }

        public string GetCategory()
        {
          string category = toolInfoExt.getCategory(this);
          return category;
        }

        public string GetPath()
        {
          string executePath = toolInfoExt.get_execute_path(this);
          return executePath;
        }

        public string GetPhysicalPath()
        {
          string fullPath = toolInfoExt.getFullPath(in this._node);
          return fullPath;
        }

        public string GetContainerPath()
        {
          string toolboxPath = toolInfoExt.getToolboxPath(this);
          // For a toolbox the container is the directory that holds it, so a toolbox path of
          // C:\Data\My.tbx gives C:\Data; for every other kind the toolbox path itself is
          // returned.
          if (this.ItemType != "toolbox")
            return toolboxPath;
          string directoryName = System.IO.Path.GetDirectoryName(toolboxPath);
          return directoryName;
        }

        internal string toolboxalias
        {
          get
          {
            string alias = this._node?.Attribute((System.Xml.Linq.XName) "toolboxalias")?.Value;
            // A missing element and a missing attribute both give an empty string rather than
            // null.
            return alias ?? string.Empty;
          }
        }

        public string toolName
        {
          get
          {
            if (this._node == null && this is FavoritesToolInfoViewModel)
              return string.Empty;
            return this._node.Attribute((System.Xml.Linq.XName) "name").Value;
          }
        }

        internal System.Xml.Linq.XElement Node
        {
          get
          {
            return this._node;
          }
        }

        public ToolInfo(System.Xml.Linq.XElement element)
        {
            // The element is stored as given and nothing is validated here; every derived value is
            // read lazily from it later.
            this._node = element;
        }

        public string overlay_style
        {
          get
          {
            // Because IsValid is false whenever the element is null, the element dereference below
            // only runs when an element exists; a valid entry without the attribute also gets an
            // empty string.
            if (!this.IsValid)
              return string.Empty;
            System.Xml.Linq.XAttribute attribute = this._node.Attribute((System.Xml.Linq.XName) "overlay_style");
            if (attribute != null)
              return attribute.Value;
            return string.Empty;
          }
        }

        public System.Collections.Generic.ISet<string> keys
        {
          get
          {
            // The key set is computed once by toolInfoExt.getKeys; a null result is not cached, so
            // getKeys is called again on the next read.
            return this._keys ?? (this._keys = toolInfoExt.getKeys(this));
          }
        }
    }
}
