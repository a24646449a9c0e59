using System;

namespace ArcGIS.Core.Graphics
{
    /// <summary>
    /// A <see cref="Texture"/> which is described by a URL instead of as data bytes.
    /// </summary>
    internal class URLTexture : Texture
    {
        internal URLTexture(string url)
        {
            if (url == null)
                throw new ArgumentNullException();

            _url = url;
            // Validate always returns true for this type, so this branch is never taken.
            if (!Validate())
                throw new ArgumentException();
        }

        /// <summary>
        /// Constructor for a copy of another <see cref="URLTexture"/>.
        /// </summary>
        /// <param name="other">The <see cref="URLTexture"/> which is to be copied.</param>
        public URLTexture(URLTexture other)
        {
            // Skips the null check and Validate; a null argument throws NullReferenceException.
            _url = other._url;
        }
        /// <inheritdoc />
        public override bool IsEqual(Texture other)
        {
            URLTexture otherTexture = other as URLTexture;

            // The comparison is ordinal and case-sensitive, and a different Texture subtype is
            // never equal.
            return otherTexture != null && _url.Equals(otherTexture._url);
        }
        internal override bool Validate()
        {
            return true;
        }

        private string _url = null;

    }
}
