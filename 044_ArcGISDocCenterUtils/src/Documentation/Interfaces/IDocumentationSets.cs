using System;
using System.Collections.Generic;
using ArcGIS.DocCenter.Utils.Documentation.Models;
using ArcGIS.DocCenter.Utils.XRefMap.Models;

namespace ArcGIS.DocCenter.Utils.Documentation.Interfaces;

/// <summary>
/// Provides methods and properties related to the installed documentation sets on the system.
/// Implementations are responsible for locating, parsing, and indexing documentation content.
/// </summary>
public interface IDocumentationSets : IDisposable
{
    /// <summary>
    /// Gets a value indicating whether documentation is installed and available on the current system.
    /// </summary>
    /// <value>
    /// True when one or more documentation sets are installed and accessible; otherwise, false.
    /// </value>
    bool IsInstalled { get; }

    /// <summary>
    /// Gets the language code or culture identifier of the installed documentation.
    /// </summary>
    /// <value>
    /// A string representing the language or culture (for example, "en-US").
    /// May be null or empty if not detected.
    /// </value>
    string Language { get; }

    /// <summary>
    /// Gets the documentation set's product identifier.
    /// </summary>
    /// <value>
    /// The product name or identifier associated with the installed documentation.
    /// May be null or empty when unavailable.
    /// </value>
    string Product { get; }

    /// <summary>
    /// Gets the version string of the installed documentation.
    /// </summary>
    /// <value>
    /// The documentation version, or null if not available.
    /// </value>
    string Version { get; }

    /// <summary>
    /// Gets the install path containing the documentation content on disk.
    /// </summary>
    /// <value>
    /// The absolute file system path to the installed documentation root.
    /// </value>
    string Path { get; }

    /// <summary>
    /// Gets the list of topics or help entries discovered in the installed documentation.
    /// </summary>
    /// <value>
    /// A list of <see cref="TopicModel"/> objects representing individual help topics or pages.
    /// The list may be empty when no topics are available.
    /// </value>
    List<TopicModel> Topics { get; }

    /// <summary>
    /// Gets a value for the specified topic unique identifier (UID).
    /// </summary>
    /// <param name="uid">The unique identifier of the topic to retrieve.</param>
    /// <returns>
    /// An object containing information about the requested topic. 
    /// Returns null when the topic cannot be found.
    /// </returns>
    DocumentationSetResultModel this[string uid] { get; }
}
