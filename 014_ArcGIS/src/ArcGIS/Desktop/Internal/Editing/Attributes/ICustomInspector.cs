using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
    /// <summary>
    /// An attributes pane (ICustomAttributesPane) that keeps its own edits: the attributes pane asks it whether
    /// they are dirty and valid, and applies, cancels and loads them through it. A pane loads from templates,
    /// prompts and merges only where it says it supports them (none by default).
    /// </summary>
    public interface ICustomInspector
    {
        bool IsDirty { get; }

        bool IsValid { get; }

        Task ApplyAsync();

        Task CancelAsync();

        bool SupportsTemplates => false;

        bool SupportsMerge => false;

        bool SupportsPromptAttributes => false;

        /// <summary>Loads the selected features' attributes; a pane that loads them itself as they are handed to it does nothing here.</summary>
        Task LoadFromFeaturesAsync() => Task.CompletedTask;

        Task LoadFromTemplateAsync(bool isPromptInspector) => Task.CompletedTask;

        Task LoadFromMergeAsync(bool isMergingIntoNewFeature) => Task.CompletedTask;
    }
}
