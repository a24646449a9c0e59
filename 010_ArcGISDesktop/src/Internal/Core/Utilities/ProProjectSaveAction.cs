/*
 * Declares value sets for reconciling local and remote project copies on save (direction, item
 * kind, dialog outcome and per-item save action), plus two hyperlink-settings interfaces and a
 * security-change marker. Most enums pin 0 to an undefined or empty member, so an unset field
 * reads as that member. ConflictResolutionItemType instead reads as Resource.
 */
using System;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
    public enum ConflictResolutionDirection
    {
        Undefined = 0,
        Push = 1,
        Pull = 2,
        Conflict = 3,
        Ignore = 4
    };

    public enum ConflictResolutionItemType
    {
        Resource = 0,
        ProjectItem = 1
    };

    public enum ConflictUIResult
    {
        undefined = 0,
        confirmed = 1,
        cancelled = 2
    };

    public enum EsriProProjectSaveAction
    {
        esriProProjectSaveAction_Undefined = 0,

        esriProProjectSaveAction_Ignore = 1,
        esriProProjectSaveAction_IgnoreConflict = 2,

        // Add to ...
        esriProProjectSaveAction_AddToLocal = 3,
        esriProProjectSaveAction_AddToRemote = 4,

        // Update from/to ...
        esriProProjectSaveAction_UpdateLocalFromRemote = 5,
        esriProProjectSaveAction_UpdateRemoteFromLocal = 6,
        esriProProjectSaveAction_UpdateConflict = 7,

        // Delete from ...
        esriProProjectSaveAction_DeleteFromLocal = 8,
        esriProProjectSaveAction_DeleteFromRemote = 9,
        esriProProjectSaveAction_DeleteFromBoth = 10 ,

        esriProProjectSaveAction_DeletedFromLocalConflict = 11,
        esriProProjectSaveAction_DeletedFromRemoteConflict = 12
    };

    /// <summary>
    /// The Action passed to Initialize is the interface's only way for an implementer to call back.
    /// It takes no arguments, so a caller re-reads IsModified to learn the current state.
    /// </summary>
    public interface IInternalHyperlinkControlAccess
    {
        void Initialize(Action isModifiedCallback);
        void Commit();
        bool IsModified { get; }
    }

    public interface IInternalHyperlinkAccess
    {
        global::System.Windows.FrameworkElement CreateHyperlinkControl();
        IInternalHyperlinkControlAccess CreateHyperlinkControlAccess();
        bool AreUriSchemesSupported { get; }
        bool UriSchemesSupportedLockedByAdmin { get; }
        bool UriSchemesListLockedByAdmin { get; }
        string UriSchemesList { get; }
        bool AreUriFilesSupported { get; }
        bool UriFilesSupportedLockedByAdmin { get; }
        bool UriFilesListLockedByAdmin { get; }
        string UriFilesList { get; }
        bool AreUriFoldersSupported { get; }
    }

    public enum SecurityOptionChanges
    {
        None = 0,
        Hyperlinks = 1,
    };
}
