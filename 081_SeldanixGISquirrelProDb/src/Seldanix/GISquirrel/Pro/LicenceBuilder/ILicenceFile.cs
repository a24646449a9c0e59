using System;

namespace Seldanix.GISquirrel.Pro.LicenceBuilder
{
    //This is the interface that will be used to create and read licences.
    public interface ILicenceFile
    {
        /// <summary>
        /// Identifies the licence and is covered by the signature.
        /// </summary>
        Guid LicenceNumber { get; set; }
        string Licensee { get; set; }
        /// <summary>
        /// Number of seats the licensee may use at once.
        /// </summary>
        int Seats { get; set; }
        DateTimeOffset ExpirationDate { get; set; }
    }
    /// <summary>
    /// File names used when building and checking a licence; the signature is checked with the
    /// public key against licence.json.
    /// </summary>
    public static class LicenceFileConstants
    {
        /// <summary>
        /// The private key signs licences and must stay with the licence builder, not go out with
        /// the add-in.
        /// </summary>
        public const string PrivateKeyFileName = "private.key";
        public const string PublicKeyFileName = "public.key";
        public const string SignatureFileName = "signature.txt";
        public const string LicenceFileName = "licence.json";
    }
}
