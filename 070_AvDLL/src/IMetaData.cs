using System;

namespace AvDLL
{
    /// <summary>
    /// An interface for metadata management.
    /// </summary>
    public interface IMetaData
    {
        /// <summary>
        /// Gets a description of the metadata.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the expected .NET System.Type value for the metadata.
        /// </summary>
        Type SystemType { get; }

        /// <summary>
        /// Gets the metadata value.
        /// </summary>
        object Value { get; }
    }
}
