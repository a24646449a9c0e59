using System;
using System.IO;
using System.Linq;
using System.Net;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Web based container
    /// </summary>
    public class WebFileContainer :  FileContainer
    {
        private string url;
        private byte[] buffer;
        private string fileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebFileContainer"/> class.
        /// </summary>
        /// <param name="url">The url.</param>
        public WebFileContainer(string url)
        {
            this.url = url;
            fileName = Path.GetFileName(url);
        }

        /// <summary>
        /// Determines whether the specified URL is supported.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns>
        ///   <c>true</c> if the specified URL is supported; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSupported(string url)
        {
            // Null, empty and whitespace-only addresses are never supported.
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }
            // these are checked by the WebRequest.Create. See WebRequest.RegisterPrefix and associated commands
            var supportedPrefixes = new[] {
                "http://",
                "https://",
                "ftp://",
                "file://"
            };

            foreach (var prefix in supportedPrefixes)
            {
                // explicitly url must start with one of the prefixes
                if (url.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #region FileContainer

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        /// <returns></returns>
        public override string Name
        {
            // Every web container reports the same fixed name, whatever its address.
            get { return "internet"; }
        }

        /// <summary>
        /// Gets the file names.
        /// </summary>
        /// <returns></returns>
        public override string[] Names
        {
            get
            {
                // There is always exactly one name, the one taken from the address.
                return new[]{fileName};
            }
        }

        /// <summary>
        /// Does the resource contains specified file
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Yes if the file exists</returns>
        public override bool Contains(string name)
        {
            return string.Equals(name, fileName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates new file.
        /// </summary>
        /// <param name="name">File name</param>
        /// <returns>Writable stream</returns>
        public override Stream Create(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the read.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public override Stream OpenRead(string name)
        {
            // Only the file name taken from the address can be opened. Any other name fails the
            // same way a missing file would.
            if (!Contains(name))
            {
                throw new FileNotFoundException();
            }
            return OpenRead();
        }
        #endregion

        private Stream OpenRead()
        {
            // The download happens on the first read only. Later reads reuse the stored bytes, so
            // changes at the address are not seen afterwards.
            if (buffer == null)
            {
                using (var response = WebRequest.Create(url).GetResponse())
                using (var responseStream = response.GetResponseStream())
                using (var memoryStream = new MemoryStream())
                {
                    // The whole response is copied into memory before any caller reads it.
                    responseStream.CopyTo(memoryStream);
                    buffer = memoryStream.ToArray();
                }
            }

            // Each call returns its own read-only stream over the shared bytes, so callers do not
            // share a position.
            return new MemoryStream(buffer, 0, buffer.Length, false, true);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override FileContainer Clone()
        {
            // they are both the same
            return this;
        }
    }
}
