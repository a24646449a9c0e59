using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Class for storing mappable content in a simple content object.
    /// </summary>
    public class PopupContent : PropertyChangedBase
    {
        /// <summary>
        /// Sentinels: -1 ids mean none, NaN positions mean unset, and an empty coordinate string
        /// means not yet computed.
        /// </summary>
        private MapMember _mapMember = null;
        /// <summary>
        /// Set to -1 when there is no map member or it exposes no internal ID. The MapMember setter
        /// keeps it in step.
        /// </summary>
        private int _mapMemberId = -1;
        private long _id = -1;
        private string _title = null;
        private string _htmlContent = null;
        private Uri _htmlUri = null;
        private bool _isDynamicContent = false;
        private string _category = null;
        /// <summary>
        /// When true, Dispose deletes the file behind HtmlURI.
        /// </summary>
        private bool _ownsContentPathFile = false;
        private WKSPointZ? _worldClickPoint = null;
        private double _refreshIntervalSeconds = 0.0;
        private bool _useDefaultTitle = true;
        private bool _includeNameInTitle = true;
        private string _id_string = null;
        /// <summary>
        /// While either coordinate is NaN, the coordinate update may fall back to WorldClickPoint.
        /// </summary>
        private double _xPosition = Double.NaN;
        private double _yPosition = Double.NaN;
        private string _coordinateString = string.Empty;
        private string _mValueString = "";
        private List<string> _imagePaths = new List<string>();
        private string _relatedDataCIMDefinitionXML = null;
        private string _titleField = "";
        private string _recordStr = string.Empty;
        private string _tableHeader = string.Empty;
        private LinkChartLayerFlag _linkChartLayerType = 0;
        /// <summary>
        /// The count of AddRef calls. Dispose decrements it and removes temporary files only once
        /// it drops to zero.
        /// </summary>
        private uint _referenceCount;

        /// <summary>
        /// Popup Content Constructor.
        /// </summary>
        public PopupContent()
        {
        }

        /// <summary>
        /// Popup Content Constructor.
        /// </summary>
        /// <param name="htmlContent">The html content.</param>
        /// <param name="title">The title.</param>
        public PopupContent(string htmlContent, string title)
        {
            _htmlContent = htmlContent;
            _title = title;
        }

        /// <summary>
        /// Popup Content Constructor.
        /// </summary>
        /// <param name="htmlURI"></param>
        /// <param name="title"></param>
        public PopupContent(Uri htmlURI, string title)
        {
            _htmlUri = htmlURI;
            _title = title;
        }

        /// <summary>
        /// Popup Content Constructor.
        /// </summary>
        /// <param name="mapMember"></param>
        /// <param name="oid"></param>
        public PopupContent(MapMember mapMember, long oid)
        {
            _mapMember = mapMember;
            // The id is derived from the member here, so it matches the member passed in.
            _mapMemberId = ((mapMember as IInternalMapMember)?.ID) ?? -1;
            _id = oid;
        }

        /// <summary>
        /// Popup Content Constructor.
        /// </summary>
        /// <param name="mapMember"></param>
        /// <param name="id_string"></param>
        public PopupContent(MapMember mapMember, string id_string) :
            this(mapMember, id_string, -1)
        { }

        /// <summary>
        /// Popup Content Constructor.
        /// </summary>
        /// <param name="mapMember"></param>
        /// <param name="id_string"></param>
        /// <param name="oid"></param>
        public PopupContent(MapMember mapMember, string id_string, Int64 oid)
        {
            _mapMember = mapMember;
            _mapMemberId = ((mapMember as IInternalMapMember)?.ID) ?? -1;
            _id_string = id_string;
            _id = oid;
        }

        /// <summary>
        /// The map member the content is associated with.
        /// </summary>
        public MapMember MapMember
        {
            get
            {
                return this._mapMember;
            }
            set
            {
                // The id is recomputed only when the member actually changed.
                if (SetProperty(ref _mapMember, value, () => this.MapMember))
                {
                    _mapMemberId = ((_mapMember as IInternalMapMember)?.ID) ?? -1;
                }
            }
        }

        /// <summary>
        /// The object ID of the feature within the map member
        /// </summary>
        public Int64 ObjectID
        {
            get
            {
                return this._id;
            }
            set
            {
                SetProperty(ref _id, value, () => this.ObjectID);
            }
        }

        /// <summary>
        /// The title is an optional caption that can be associated with mappable content.
        /// </summary>
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                SetProperty(ref _title, value, () => this.Title);
            }
        }

        /// <summary>
        /// The category is an optional value that can be associated with mappable content.
        /// </summary>
        public string Category
        {
            get
            {
                return this._category;
            }
            set
            {
                SetProperty(ref _category, value, () => this.Category);
            }
        }

        /// <summary>
        /// The html content to display.
        /// </summary>
        public string HtmlContent
        {
            get
            {
                return this._htmlContent;
            }
            set
            {
                SetProperty(ref _htmlContent, value, () => this.HtmlContent);
            }
        }

        /// <summary>
        /// Optional URI in the even the content is html and is stored in an external file.
        /// </summary>
        public Uri HtmlURI
        {
            get
            {
                return this._htmlUri;
            }
            set
            {
                SetProperty(ref _htmlUri, value, () => this.HtmlURI);
            }
        }

        /// <summary>
        /// Optional flag to say if the content is dynamic or static.
        /// </summary>
        public bool IsDynamicContent
        {
            get
            {
                return this._isDynamicContent;
            }
            set
            {
                SetProperty(ref _isDynamicContent, value, () => this.IsDynamicContent);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [include name in title] when a caption exists.
        /// </summary>
        /// <value>
        /// <c>true</c> if [include name in title]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeNameInCaption
        {
            get
            {
                return this._includeNameInTitle;
            }
            set
            {
                SetProperty(ref _includeNameInTitle, value, () => IncludeNameInCaption);
            }
        }

        /// <summary>
        /// The string id associated with this popup.
        /// </summary>
        public string IDString
        {
            get
            {
                return this._id_string;
            }
            set
            {
                SetProperty(ref _id_string, value, () => IDString);
            }
        }

        /// <summary>
        /// Gets or sets the position x coordinate in map units (or Route Id after the first '#')
        /// </summary>
        public double XPosition
        {
            get
            {
                return this._xPosition;
            }
            set
            {
                // Clears the cached string, because the coordinate update returns early while that
                // string is non-empty.
                if (SetProperty(ref _xPosition, value, () => XPosition))
                {
                    CoordinateString = string.Empty;//reset, will be recreated when requested
                }
            }
        }

        /// <summary>
        /// Gets or sets the position y coordinate in map units 
        /// </summary>
        public double YPosition
        {
            get
            {
                return this._yPosition;
            }
            set
            {
                if (SetProperty(ref _yPosition, value, () => YPosition))
                {
                    CoordinateString = string.Empty;//reset, will be recreated when requested
                }
            }
        }

        /// <summary>
        /// The setter raises no notification and is not tied to MapMember. A later MapMember
        /// assignment overwrites it.
        /// </summary>
        internal int MapMemberID
        {
            get
            {
                return this._mapMemberId;
            }
            set
            {
                _mapMemberId = value;
            }
        }

        internal bool OwnsContentPathFile
        {
            get
            {
                return this._ownsContentPathFile;
            }
            set
            {
                SetProperty(ref _ownsContentPathFile, value, () => OwnsContentPathFile);
            }
        }

        internal WKSPointZ? WorldClickPoint
        {
            get { return this._worldClickPoint; }
            set { SetProperty(ref _worldClickPoint, value, () => WorldClickPoint); }
        }

        internal bool UseDefaultTitle
        {
            get { return this._useDefaultTitle; }
            set { SetProperty(ref _useDefaultTitle, value, () => UseDefaultTitle); }
        }

        /// <summary>
        /// There is no setter. Callers add paths to this list, and Dispose deletes each file and
        /// clears the list.
        /// </summary>
        internal List<string> ImagePaths
        {
            get { return this._imagePaths; }
        }

        /// <summary>
        /// The cooridnate used for the flash display and the measure display.
        /// Must be set through <seealso cref="UpdateCoordinate(ArcGIS.Desktop.Internal.Mapping.MapViewInternal)"/>
        /// before you can do the flash and the measure.
        /// </summary>
        public string CoordinateString
        {
            get { return this._coordinateString; }
            internal set
            {
                // HasCoordinates is derived from this string, so both notify together.
                if (SetProperty(ref _coordinateString, value, () => CoordinateString))
                {
                    NotifyPropertyChanged(() => HasCoordinates);
                }
            }
        }

        internal bool HasCoordinates
        {
            get { return !string.IsNullOrEmpty(this._coordinateString); }
        }

        internal WKSPointZ? RouteLocation { get; private set; } = null;

        internal double? MValue { get; private set; } = null;

        /// <summary>
        /// This is async void, so callers cannot await it. MValueString stays empty until
        /// formatting completes. Both notifications fire on every path, including failure.
        /// </summary>
        internal async void SetMValue(double? value, WKSPointZ? routeLocation)
        {
            MValue = value;
            RouteLocation = routeLocation;
            // Cleared before formatting, so HasMValue reads false while the format is pending.
            _mValueString = string.Empty;
            // With either value missing, the string stays empty and HasMValue is false.
            if (!MValue.HasValue || !RouteLocation.HasValue)
            {
                NotifyPropertyChanged(() => HasMValue);
                NotifyPropertyChanged(() => MValueString);
                return;
            }
            string mValueStr = "";
            try
            {
                // NaN is shown as the literal text "NaN" rather than formatted.
                if (Double.IsNaN(MValue.Value))
                {
                    mValueStr = "NaN";
                }
                else if (DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit?.NumericFormat != null)
                {
                    mValueStr = await new NumberFormat<ArcGIS.Core.CIM.CIMNumericFormat>(DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit.NumericFormat).FormatNumberAsync(MValue.Value);
                }
                else
                {
                    // Fallback of seven decimals with culture grouping. Example: 1234.5 gives
                    // "1,234.5000000" under en-US.
                    int decimals = 7;
                    mValueStr = string.Format("{0:N" + decimals.ToString() + "}", MValue);
                }
                _mValueString = string.Format(PopupsDockPaneRes.MValueFormat, mValueStr);
            }
            catch (Exception)
            {
                // Any failure leaves the string empty, so HasMValue reports false.
                _mValueString = "";
            }
            finally
            {
                NotifyPropertyChanged(() => HasMValue);
                NotifyPropertyChanged(() => MValueString);
            }
        }

        /// <summary>
        /// Returns early when there is no view or a string already exists. Only the first call
        /// after a coordinate change queries the view.
        /// </summary>
        internal async Task UpdateCoordinate(MapViewInternal mapView)
        {
            if (mapView == null || !string.IsNullOrEmpty(CoordinateString))
            {
                return;
            }
            double x = XPosition;
            double y = YPosition;
            // With no position, the click point is used only when the flag test below passes.
            // Otherwise the NaN stays.
            if (double.IsNaN(x) || double.IsNaN(y))
            {
                if (WorldClickPoint == null)
                {
                    return;
                }

                //For the link chart layer, XPosition and YPosition will be NaN, but the Geometry will exist
                //use this instead of failing out
                if(LinkChartLayerFlag.HasFlag(LinkChartLayerFlag.None) && LinkChartLayerFlag.HasFlag(LinkChartLayerFlag.Geometry))
                {
                    x = WorldClickPoint.Value.X;
                    y = WorldClickPoint.Value.Y;
                }
            }
            // Still NaN means there is no usable point, and the string stays empty.
            if (double.IsNaN(x) || double.IsNaN(y))
            {
                return;
            }
            CoordinateString = await mapView.GetCoordinateString(x, y);
        }
        /// <summary>
        /// Synchronous counterpart that obtains the string from DoGetCoordinateString.
        /// </summary>
        internal void DoUpdateCoordinate(MapViewInternal mapView)
        {
            if (mapView == null || !string.IsNullOrEmpty(CoordinateString))
            {
                return;
            }
            double x = XPosition;
            double y = YPosition;
            if (double.IsNaN(x) || double.IsNaN(y))
            {
                if (WorldClickPoint == null)
                {
                    return;
                }
                if(LinkChartLayerFlag.HasFlag(LinkChartLayerFlag.None) && LinkChartLayerFlag.HasFlag(LinkChartLayerFlag.Geometry))
                {
                    x = WorldClickPoint.Value.X;
                    y = WorldClickPoint.Value.Y;
                }
            }
            if (double.IsNaN(x) || double.IsNaN(y))
            {
                return;
            }
            CoordinateString = mapView.DoGetCoordinateString(x, y);
        }

        /// <summary>
        /// The M value is available only for mouse events (pro will return 0.0 for keyboard events).
        /// The value is the M value from the route and can be accessed only for Route features.
        /// Returns False if the mouse click was on any other kind of feature.
        /// </summary>
        public bool HasMValue
        {
            get
            {
                // Requires a route location with non-NaN X and Y, an M value, and a non-empty
                // formatted string. A NaN M value still counts, since it formats as "NaN".
                return RouteLocation != null && RouteLocation.HasValue &&
                    !Double.IsNaN(RouteLocation.Value.X) && !Double.IsNaN(RouteLocation.Value.Y) &&
                    MValue != null && MValue.HasValue &&
                    !String.IsNullOrEmpty(MValueString);
            }
        }

        /// <summary>
        /// The M value as a string.
        /// </summary>
        public string MValueString => _mValueString;

        /// <summary>
        /// The related data (Airport, FeatureReduction, RouteId) encoded as a CIMDefinition XML String
        /// </summary>
        public string RelatedDataCIMDefinitionXML
        {
            get { return _relatedDataCIMDefinitionXML; }
            set { SetProperty(ref _relatedDataCIMDefinitionXML, value, () => RelatedDataCIMDefinitionXML); }
        }

        internal LayerHitResultFlags HitResultFlags { set; get; }

        /// <summary>
        /// True for bin or cluster results.
        /// </summary>
        internal bool IsFeatureReductionPopup
        {
            get
            {
                if (HitResultFlags.HasFlag(LayerHitResultFlags.UsesBins))
                    return true;
                if (HitResultFlags.HasFlag(LayerHitResultFlags.UsesClusters))
                    return true;
                return false;
            }
        }

        internal double RefreshIntervalSeconds 
        {
            get { return _refreshIntervalSeconds; }
            set { SetProperty(ref _refreshIntervalSeconds, value, () => RefreshIntervalSeconds); }
        }

        internal string TitleField
        {
            get { return _titleField; }
            set { SetProperty(ref _titleField, value, () => TitleField); }
        }

        internal string RecordString
        {
            get { return _recordStr; }
            set { SetProperty(ref _recordStr, value, () => RecordString); }
        }

        internal string TableHeader
        {
            get { return _tableHeader; }
            set { SetProperty(ref _tableHeader, value, () => TableHeader); }
        }

        /// <summary>
        /// False for bin and cluster results and for raster, 3D tile and service sublayer or table
        /// members. A null MapMember matches no case and returns true.
        /// </summary>
        internal bool IsFlashable
        {
            get
            {
                if (HitResultFlags.HasFlag(LayerHitResultFlags.UsesBins))
                    return false;
                if (HitResultFlags.HasFlag(LayerHitResultFlags.UsesClusters))
                    return false;
                switch (MapMember)
                {
                    case BasicRasterLayer:
                    case Tiles3DLayer:
                    case ServiceSubLayer:
                    case ServiceSubTable:
                        return false;
                }
                return true;
            }
        }

        internal LinkChartLayerFlag LinkChartLayerFlag
        {
            get { return _linkChartLayerType; }
            set { SetProperty(ref _linkChartLayerType, value, () => LinkChartLayerFlag); }
        }

        /// <summary>
        /// Override for individual content categories to provide the default html content.
        /// </summary>
        protected internal virtual Task<string> OnCreateHtmlContent()
        {
            // The base class supplies no default content.
            return Task.FromResult("");
        }

        /// <summary>
		/// Increase the ref count for this content
		/// </summary>
		/// <returns></returns>
		internal uint AddRef()
        {
            if (_referenceCount < 0)
                return 0;
            // Each AddRef needs a matching Dispose before the temporary files are removed.
            _referenceCount++;
            return _referenceCount;
        }

        /// <summary>
        /// Return the ref count for this content
        /// </summary>
        /// <returns></returns>
        internal uint RefCount()
        {
            if (_referenceCount <= 0)
                return 0;
            return _referenceCount;
        }

        /// <summary>
        /// Every error is swallowed. Null or empty paths, non-file URIs and paths Uri cannot parse
        /// as absolute are never deleted.
        /// </summary>
        private static void SafeDeleteFile(string filePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    Uri htmlFileUri = new Uri(filePath);
                    if (htmlFileUri.IsFile)
                    {
                        File.Delete(htmlFileUri.LocalPath);
                    }
                }
            }
            catch { }
        }

        internal void Dispose()
        {
            // Decrement first. While other references remain, the files are kept.
            _referenceCount--;
            if (_referenceCount > 0)
                return;

            //Clean up temp files (if any)
            if (OwnsContentPathFile && this.HtmlURI != null)
            {
                // The URI text is parsed again by SafeDeleteFile, which deletes only when it is a
                // file URI.
                SafeDeleteFile(this.HtmlURI.ToString());
            }
            //Clean up temp files (if any)
            if (ImagePaths.Count > 0)
            {
                foreach (string image in ImagePaths)
                {
                    SafeDeleteFile(image);
                }
                // Cleared so a later Dispose does not try to delete the same paths again.
                ImagePaths.Clear();
            }
        }
    }
}
