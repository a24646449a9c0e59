/*
 * Holds one validation result for display: a message, its type, a description and the task XML
 * objects it concerns, which are the object, its parent and optionally a grandparent. Every field
 * is fixed at construction except IsVisible, which raises a change notification so that a view can
 * hide items. Every constructor starts IsVisible as true.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class ValidationItemViewModel : PropertyChangedBase
    {
        TaskAssistantXMLObject _obj = null;
        TaskAssistantXMLObject _parent = null;
        TaskAssistantXMLObject _gParent = null; // to get to the proper resource object (required if showing xml assembly_info)
        string _message = "";
        ValidationItemType _itemType;
        string _description;
        bool _isActionError = false;
        bool _isVisible;

        /// <summary>
        /// This constructor leaves the grandparent null, and obj and parent default to null when
        /// they are omitted.
        /// </summary>
        internal ValidationItemViewModel(string message, ValidationItemType itemType, string desc, TaskAssistantXMLObject obj = null, TaskAssistantXMLObject parent = null, bool isActionError = false)
        {
            _message = message;
            _itemType = itemType;
            _description = desc;
            _obj = obj;
            _parent = parent;
            _isActionError = isActionError;
            IsVisible = true;
        }

        /// <summary>
        /// Same as the first constructor, but it also stores the grandparent that is needed to
        /// reach the resource object.
        /// </summary>
        internal ValidationItemViewModel(string message, ValidationItemType itemType, string desc, TaskAssistantXMLObject obj, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent, bool isActionError = false)
        {
            _message = message;
            _itemType = itemType;
            _description = desc;
            _obj = obj;
            _parent = parent;
            _gParent = gParent;
            _isActionError = isActionError;
            IsVisible = true;
        }

        /// <summary>hasSR: the result is about a resource of a step's action (its layer or field), which counts as an action error.</summary>
        internal ValidationItemViewModel(string message, ValidationItemType itemType, string desc, TaskAssistantXMLObject obj, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent, bool? hasSR)
            : this(message, itemType, desc, obj, parent, gParent, hasSR == true)
        {
        }

        public string Name
        {
            get
            {
                // Only steps have a name here; any other object, or no object at all, gives an
                // empty string.
                TaskAssistantStep step = _obj as TaskAssistantStep;
                if (step != null)
                    return step.Name;
                return "";
            }
        }

        public string Message => _message;

        public ValidationItemType ValidationType => _itemType;

        public string Description => _description;

        /// <summary>
        /// Comes from the isActionError argument, or from a hasSR of true. A hasSR that is null or
        /// false gives false.
        /// </summary>
        public bool IsActionError => _isActionError;

        /// <summary>
        /// The setter goes through SetProperty with the name IsVisible, so bound views get the
        /// change.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value, "IsVisible"); }
        }

        /// <summary>
        /// True only for Error; any other ValidationItemType gives false.
        /// </summary>
        public bool IsError => _itemType == ValidationItemType.Error;

        internal TaskAssistantXMLObject Object => _obj;

        internal TaskAssistantXMLObject Parent => _parent;

        internal TaskAssistantXMLObject GrandParent => _gParent;
    }
}
