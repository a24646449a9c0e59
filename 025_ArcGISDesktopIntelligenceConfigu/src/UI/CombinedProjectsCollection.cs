using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    /// <summary>
    /// The start page's one list of projects, made of several lists in the order given (pinned before
    /// recent) and kept up to date with them; its view shows the projects whose name or path holds
    /// the filter text.
    /// </summary>
    internal sealed class CombinedProjectsCollection
    {
        private readonly IEnumerable<BackstageProject>[] _sources;
        private readonly ObservableCollection<BackstageProject> _projects = new ObservableCollection<BackstageProject>();
        private string _filterText = string.Empty;

        public CombinedProjectsCollection(IEnumerable<IEnumerable<BackstageProject>> sources)
        {
            _sources = sources?.Where(s => s != null).ToArray() ?? Array.Empty<IEnumerable<BackstageProject>>();
            foreach (var source in _sources.OfType<INotifyCollectionChanged>())
                source.CollectionChanged += (s, e) => Fill();
            Fill();
            ListCollectionView = new ListCollectionView(_projects) { Filter = Matches };
        }

        public ListCollectionView ListCollectionView { get; }

        /// <summary>The number of projects in all the lists, whatever the filter.</summary>
        public int Count => _projects.Count;

        public string FilterText
        {
            get => _filterText;
            set
            {
                _filterText = value ?? string.Empty;
                ListCollectionView?.Refresh();
            }
        }

        private void Fill()
        {
            _projects.Clear();
            foreach (var project in _sources.SelectMany(s => s))
                _projects.Add(project);
        }

        private bool Matches(object item)
        {
            if (string.IsNullOrWhiteSpace(_filterText))
                return true;
            return item is BackstageProject project
                && ((project.Name?.IndexOf(_filterText, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0
                    || (project.Path?.IndexOf(_filterText, StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0);
        }
    }
}
