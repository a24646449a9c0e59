using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    /// <summary>
    /// Represents a network source connection.
    /// </summary>
    internal sealed class NDSourceConnectionModel
    {
        public NDSourceConnectionModel(NDSourceConnectionData ndscd)
        {
            Data = ndscd;
        }

        /// <summary>
        /// Determines whether two <see cref="NDSourceConnectionData"/> objects are equivalent.
        /// </summary>
        /// <param name="ndscd1">The first object.</param>
        /// <param name="ndscd2">The second object.</param>
        /// <returns>True if they are equivalent; otherwise false.</returns>
        internal static bool AreEquivalent(NDSourceConnectionData ndscd1, NDSourceConnectionData ndscd2)
        {
            // Sources of different kinds are never equivalent, whatever their connection details.
            if (ndscd1.SourceType != ndscd2.SourceType) return false;
            var type = (NDSourceType)ndscd1.SourceType;
            // None means no network dataset is set; two None sources count as equal with no
            // further checks.
            var isNDExist = type != NDSourceType.None;
            var isService = type == NDSourceType.AGOL || type == NDSourceType.Portal;

            if (!isNDExist)
                return true;
            // Service sources (AGOL or Portal) are told apart by Url only, so their
            // DataConnectionXML is ignored; local sources must match on both the XML and the Url.
            if (!isService && (ndscd1.DataConnectionXML != ndscd2.DataConnectionXML))
                return false;
            if (ndscd1.Url != ndscd2.Url)
                return false;
            return true;
        }

        /// <summary>
        /// Determines whether this <see cref="NDSourceConnectionModel"/> object is equivalent with the specified one.
        /// </summary>
        /// <param name="other">The object to compare with.</param>
        /// <returns>True if they are equivalent; otherwise false.</returns>
        internal bool IsEquivalent(NDSourceConnectionModel other)
        {
            // Throws if other is null, since its Data is read unguarded.
            return AreEquivalent(Data, other.Data);
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses transportation service.
        /// </summary>
        /// <value><c>true</c> if this instance uses transportation service; otherwise, <c>false</c>.</value>
        public bool UsesService
        {
            // True for AGOL and Portal only; Enterprise does not count as a service here.
            get { return (UsesAGOL || UsesPortal); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses AGOL.
        /// </summary>
        /// <value><c>true</c> if this instance uses AGOL; otherwise, <c>false</c>.</value>
        public bool UsesAGOL
        {
            get { return SourceType == NDSourceType.AGOL; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses portal.
        /// </summary>
        /// <value><c>true</c> if this instance uses portal; otherwise, <c>false</c>.</value>
        public bool UsesPortal
        {
            get { return SourceType == NDSourceType.Portal; }
        }

        /// <summary>
        /// Gets the type of source.
        /// </summary>
        /// <value>The type of the source.</value>
        public NDSourceType SourceType
        {
            get { return (NDSourceType)Data.SourceType; }
        }

        /// <summary>
        /// Gets the geoprocessing service URL.
        /// </summary>
        /// <value>The gp URL.</value>
        public string GPUrl
        {
            get
            {
                // Enterprise prefers the connection file path, then the alias, and yields an empty
                // string if both are empty; every other type returns Url as it stands, which may
                // be null.
                if (SourceType == NDSourceType.Enterprise)
                {
                    if (!string.IsNullOrEmpty(Data.ConnectionFilePath))
                        return Data.ConnectionFilePath;
                    if (!string.IsNullOrEmpty(Data.Alias))
                        return Data.Alias;
                }
                else
                {
                    return Data.Url;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the describe URL.
        /// </summary>
        /// <value>The describe URL.</value>
        public string DescribeUrl
        {
            get
            {
                // Unlike GPUrl, an Enterprise source with no connection file path falls back to
                // Url, not to the alias.
                if (SourceType == NDSourceType.Enterprise && !string.IsNullOrEmpty(Data.ConnectionFilePath))
                    return Data.ConnectionFilePath;

                return Data.Url;
            }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        internal NDSourceConnectionData Data { get; set; }
    }

}
