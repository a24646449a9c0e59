/*
 * Declares two WPF-facing contracts: an editor that maps a page name to a Type and reports an
 * assembly location, and a host with five members, each receiving the DependencyObject it
 * concerns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor
{
    public interface IMetadataEditor
    {
        Type GetType(string pageName);

        string AssemblyLocation { get; }
    }

    /// <summary>
    /// Only GetCurrentProfile returns a value; every other host member returns void.
    /// </summary>
    public interface IMetadataEditorHost
    {
        string GetCurrentProfile(DependencyObject dep);

        void AddCommitPage(DependencyObject dep);

        void SetIsLoadingPage(DependencyObject dep, bool bLoading);

        void OnUpdateThumbnail(DependencyObject dep);

        void UpdateDataContext(DependencyObject dep);
    }
}
