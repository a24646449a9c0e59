using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.JavaScript;

namespace ArcGIS.Core.Data.Analyst3D
{
    /// <summary>
    /// Base for the elements read from a TIN. Equality is defined by element type and index, not by
    /// the underlying handle.
    /// </summary>
    public abstract class TinElement : CoreObjectsBase
    {
        /// <summary>
        /// -1 means the index is not yet known. It is then fetched from the native side on first
        /// read of Index.
        /// </summary>
        internal int _index = -1;

        internal TinElement(IntPtr handle, int index = -1)
        {
            Attach(handle);
            _index = index;
        }

        public abstract TinElementType ElementType { get; }

        /// <summary>
        /// Gets the number of nodes is associated with the element.
        /// </summary>
        /// <value>The node count.</value>
        public abstract int NodeCount { get; }

        /// <summary>
        /// Gets a value indicating whether the element has a void z value.
        /// <para><c>true</c> means void (no Z value).</para>
        /// <para><c>false</c> means that the vertical coordinate system of the tin must be set to allow Z values.</para>
        /// <seealso cref="TinEditor.SetSpatialReference(SpatialReference)"./>
        /// </summary>
        /// <value><c>true</c> if the element has a void z; otherwise, <c>false</c>.</value>
        public abstract bool HasVoidZ { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TinElement"/> is empty.
        /// </summary>
        /// <value><c>true</c> if it's empty; otherwise, <c>false</c>.</value>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TinElement"/> is inside data area.
        /// </summary>
        /// <value><c>true</c> if it's inside data area; otherwise, <c>false</c> If the nodes are outside data area.</value>
        public abstract bool IsInsideDataArea { get; }

        /// <summary>
        /// Determines whether this element is inside the specified extent (only evaluates the feature's first coordinate).
        /// <para>If Z is defined (HasVoidZ): Envelope must have Z as well otherwise it raise exception.</para>
        /// <para>If Z is NOT  defined (!HasVoidZ): but Envelope has Z then is inside extent xy plane and all Z values.</para>
        /// </summary>
        /// <param name="extent">The extent.</param>
        /// <returns><c>true</c> if this instance is inside the specified extent; otherwise, <c>false</c>.</returns>
        public abstract bool IsInsideExtent(Envelope extent);

        public int Index
        {
            get
            {
                // If the element type is not Node, Edge or Triangle, the index stays -1 and is
                // queried again on every read.
                if (_index == -1)
                    GetIndexinternal();

                return _index;
            }
        }

        /// <summary>
        /// Gets the tag value.
        /// </summary>
        /// <value>The tag value.</value>
        public virtual int TagValue { get { return 0; } }

        /// <summary>
        /// Gets the length of the element.
        /// <para><c>node</c> returns always 0.</para>
        /// </summary>
        /// <value>The length.</value>
        public virtual double Length { get { return 0; } }

        /// <summary>
        /// Determines whether this instance has equal properties as the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns><c>true</c> if the properties of <paramref name="other"/> are equal to the properties of this instance; otherwise, <c>false</c>.</returns>
        /// <remarks>This method only considers the following properties: Type, Index</remarks>
        public bool IsEqual(TinElement other)
        {
            // Returns true only for same type and same index. Elements with equal indexes taken
            // from different TINs therefore compare equal.
            if (PropertiesAreEqual(other) == 0)
                return false;

            return true;
        }

        #region Private methods

        private void GetIndexinternal()
        {
            ValidateCall();

            try
            {
                // Each element type has its own native index query. Only these three types set
                // _index.
                switch (ElementType)
                {
                    case TinElementType.Node:
                        _index = Internal.Interop.TinNode.TinNode_GetIndex(_handle);
                        break;

                    case TinElementType.Edge:
                        _index = Internal.Interop.TinEdge.TinEdge_GetIndex(_handle);
                        break;

                    case TinElementType.Triangle:
                        _index = Internal.Interop.TinTriangle.TinTriangle_GetIndex(_handle);
                        break;
                }
            }
            catch (COMException comEx)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comEx);
            }
        }

        private int PropertiesAreEqual(TinElement other)
        {
            if (other == null)
                return 0;

            // Same instance is equal without reading Index, so this case makes no native call.
            if (ReferenceEquals(this, other))
                return 1;

            if (this.ElementType != other.ElementType)
                return 0;
            
            // Reading Index here may make a native call on either element the first time it is
            // read.
            if (this.Index != other.Index)
                return 0;

            return 1;
        }
        #endregion
    }
}
