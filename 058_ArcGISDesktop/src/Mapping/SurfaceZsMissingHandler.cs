using System;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// This object is a representation of the operation that will occur on Z <c>NaN</c> values in the input geometry as well as being used to input settings to the library.
    /// </summary>
    /// <remarks>
    /// Here we will use the following terminology to describe the Z values that may exist in <c>NaN</c> format :
    /// * A Z value that is moved to a user specified value via <see cref="OutputZ"/> will be referred to as a &quot; Missing Z &quot;.
    /// * A Z value that is not <c>NaN</c> is considered a &quot; Valid Z &quot;.
    /// 
    /// In the event that <see cref="OnlyProcessMissingZs"/> is <c>true</c>, only those Z values that are <c>NaN</c> will be examined. 
    /// All 'Missing Z' will be processed via <see cref="OutputZ"/> and remain a 'Missing Z'.
    /// 
    /// In the event that <see cref="OnlyProcessMissingZs"/> is <c>false</c>, any Z's that are <c>NaN</c> will be computed via the available elevation data.
    /// Including re-computation of existing 'Missing Z's'.
    /// In the event 'Missing Z's' need to be re-computed and do not intersect with the available elevation data, then the 'Missing Z' will be assigned the <see cref="OutputZ"/> value.
    /// 
    /// Valid Z's will be returned from <see cref="InputZ"/> when <c>NaN</c>. <see cref="InputZ"/>'s value indicates the input geometry didn't 
    /// have a Z coordinate and the Z was added through ZSurface. This value should be used to distinguish geometries and select 
    /// geometries with Z values that were added from ZSurface. One use case for this might be to write a special color to the Z value in the 
    /// geometry columns of a table's row.
    /// </remarks>
    public sealed class SurfaceZsMissingHandler
    {
        /// <summary>
        /// The default value for <see cref="OutputZ"/>.
        /// </summary>
        public const double DefaultOutputZ = 0.0;

        /// <summary>
        /// The default value for <see cref="InputZ"/>.
        /// </summary>
        public const double DefaultInputZ = double.NaN;

        /// <summary>
        /// The default value for <see cref="OnlyProcessMissingZs"/>.
        /// </summary>
        public const bool DefaultOnlyProcessMissingZs = false;

        /// <summary>
        /// Save instance for reuse by commands and prevent need for releasing resource.
        /// </summary>
        private static SurfaceZsMissingHandler _defaultHandler = null;

        /// <summary>
        /// Specifies whether Z calculation only occurs for missing Zs.
        /// </summary>
        private bool _onlyProcessMissingZs = DefaultOnlyProcessMissingZs;

        /// <summary>
        /// Specified the Z value that will be returned in query cases when a Z value is not present.
        /// </summary>
        private double _outputZ = DefaultOutputZ;

        /// <summary>
        /// Specified the Z value that will be assigned when a Z value is not present.
        /// </summary>
        private double _inputZ = DefaultInputZ;

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        public SurfaceZsMissingHandler()
        {
        }

        /// <summary>
        /// Return value that indicates the input geometry didn't 
        /// have a Z coordinate and the Z was added through ZSurface.
        /// </summary>
        public double InputZ
        {
            // Reads never check Readonly, so the Default instance can always be queried.
            get => _inputZ;
            set
            {
                // The check runs before the assignment, so a rejected set leaves the Default
                // instance's value unchanged.
                ThrowOnReadonly(nameof(InputZ));
                _inputZ = value;
            }
        }

        /// <summary>
        /// Z value which is assigned when a valid Z coordinate is not found in the ZSurface.
        /// </summary>
        public double OutputZ
        {
            // Starts at DefaultOutputZ (0.0) unless the caller sets it.
            get => _outputZ;
            set
            {
                // Throws on the Default instance, like the other setters.
                ThrowOnReadonly(nameof(OutputZ));
                _outputZ = value;
            }
        }

        /// <summary>
        /// A <c>true</c> value will cause Z calculation to occur only for geometry where 
        /// <see cref="InputZ"/> is identified.
        /// </summary>
        public bool OnlyProcessMissingZs
        {
            // Starts at DefaultOnlyProcessMissingZs (false), so by default all NaN Zs are computed
            // from elevation data.
            get => _onlyProcessMissingZs;
            set
            {
                // Throws on the Default instance, like the other setters.
                ThrowOnReadonly(nameof(OnlyProcessMissingZs));
                _onlyProcessMissingZs = value;
            }
        }

        /// <summary>
        /// Default instance.
        /// This handler behaves as follows :
        /// <list type="bullet">
        ///     <item><c>InputZ</c> = <c>NaN</c></item>
        ///     <item><c>OutputZ</c> = zero (<c>0.0</c>)</item>
        ///     <item><c>OnlyProcessMissingZs</c> = <c>false</c></item>
        /// </list>
        /// </summary>
        public static SurfaceZsMissingHandler Default
        {
            get
            {
                // The instance is built on the first read and cached, so later reads return the
                // same object rather than a new one.
                var handler = _defaultHandler;
                if (handler is null)
                {
                    // Readonly has an init accessor, so only an object initializer in this class
                    // can set it. Every property setter on the Default instance then throws.
                    _defaultHandler = handler = new SurfaceZsMissingHandler() { Readonly = true };
                }
                // Callers needing other values must construct their own handler; Default cannot be
                // modified.
                return handler;
            }
        }

        /// <summary>
        /// Protects the Default object from accidental alteration.
        /// </summary>
        private bool Readonly { get; init; } = false;

        /// <summary>
        /// Instances from the public constructor keep Readonly false, so this only throws for the
        /// Default instance. The ArgumentException names the property being set.
        /// </summary>
        private void ThrowOnReadonly(string propertyName)
        {
            if (Readonly) throw new ArgumentException($"Attempting to set property {propertyName} of the read-only {nameof(Default)} {GetType().Name}");
        }

        /// <summary>
        /// Readonly is copied too, so a copy of the Default instance also rejects every setter.
        /// Copies of user-created handlers remain writable.
        /// </summary>
        internal SurfaceZsMissingHandler(SurfaceZsMissingHandler other)
        {
            Readonly = other.Readonly;
            _onlyProcessMissingZs = other._onlyProcessMissingZs;
            _outputZ = other._outputZ;
            _inputZ = other._inputZ;
        }
    }
}
