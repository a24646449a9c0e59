/*
 * Abstract base for an image-viewer element. It keeps a host container, an optional parent, and a
 * backing CIMElement. Init copies a CIMElement's name, visibility and lock state into the element.
 * After that, IsVisible, IsLocked and IsExpanded read and write the CIMElement directly, while
 * Name keeps its own copy. CIMElement must therefore be assigned, through Init or its setter,
 * before any of those three properties is touched.
 */
using System.IO.Packaging;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NationalImagery.ImageUX
{
    public abstract class Element : PropertyChangedBase
    {
        #region Common Properties

        internal const string Property_Locked = "Locked";
        internal const string Property_LockEnabled = "LockEnabled";
        internal const string Property_IsExpanded = "IsExpanded";
        internal const string Property_IsVisible = "IsVisible";
        internal const string Property_Name = "Name";

        #endregion

        #region Ctor

        /// <summary>
        /// Parent may be null, and Parent then falls back to host. Container always returns host.
        /// </summary>
        internal Element(IElementContainer parent, IElementContainer host)
        {
            _parent = parent;
            _host = host;
        }
        #endregion

        #region Properties
        internal virtual string Category
        {
            get { return string.Empty; }
        }

        internal IElementContainer Container
        {
            get
            {
                return _host;
            }
        }

        /// <summary>
        /// For example, an element built with (null, h) reports h as its parent until Parent is
        /// assigned.
        /// </summary>
        internal IElementContainer Parent
        {
            get
            {
                if (_parent != null)
                    return _parent;
                return _host;
            }
            set
            {
                _parent = value;
            }
        }

        internal CIMElement CIMElement
        {
            get { return _cimElement; }
            set { _cimElement = value; }
        }

        internal virtual bool SupportsExpander
        {
            get { return false; }
        }
        #endregion

        #region Public Methods

        internal string ImagePath { get; set; }

        internal virtual void Init(CIMElement cimElement)
        {
            NationalImageryUtilities.EnsureWorkerThread();
            Name = cimElement.Name;
            // This must run before the next two lines, because IsVisible and IsLocked write
            // through to CIMElement. Assigning them first would dereference the previous or null
            // element.
            CIMElement = cimElement;
            IsVisible = cimElement.Visible;
            IsLocked = cimElement.Locked;
        }

        internal virtual string Tooltip
        {
            get { return "";  }
        }

        internal ServiceContracts.ImageViewerElementType ElementType { get; set; }
        /// <summary>
        /// Held in its own field rather than read from CIMElement, so renaming the CIMElement after
        /// Init does not change it.
        /// </summary>
        public string Name
        {
            get {  return _name;  }
            internal set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }
        public void SetName(string name)
        {
        }
        /// <summary>
        /// There is no local copy: the value lives only in CIMElement.Visible, so reading or
        /// writing it requires a non-null CIMElement.
        /// </summary>
        public bool IsVisible
        {
            get { return CIMElement.Visible; }
            set { CIMElement.Visible = value; }
        }
        public void SetVisible(bool isVisible)
        {
        }
        public virtual bool IsLocked
        {
            get { return CIMElement.Locked; }
            internal set { CIMElement.Locked = value; }
        }
        public void SetLocked(bool isLocked)
        {
        }

        internal virtual bool IsExpanded
        {
            get { return CIMElement.Expanded;}
            set { CIMElement.Expanded = value; }
        }

        internal void SetExpanded(bool isExpanded)
        {
        }
        #endregion

        #region Members

        /// <summary>
        /// A null _parent means Parent returns _host instead.
        /// </summary>
        internal IElementContainer _host;
        internal IElementContainer _parent;
        private CIMElement _cimElement = null;
        private string _name;
        #endregion
    }
}
