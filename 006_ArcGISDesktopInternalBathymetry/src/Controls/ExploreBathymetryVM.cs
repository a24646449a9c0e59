using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    /// <summary>
    /// View model of the explore pane (esri_bathymetry_exploreBathymetryDockPane). It holds the
    /// metadata filters of the active BIS source, joins their clauses when the filters are applied
    /// and keeps the last applied clause of each source for the compose pane.
    /// </summary>
    internal class ExploreBathymetryVM : DockPane
    {
        internal BISSource? m_activeBISSource;
        private readonly Dictionary<IntPtr, string> m_lastAppliedClauses = new Dictionary<IntPtr, string>();

        public ObservableCollection<MetadataFilterVM> Filters { get; } = new ObservableCollection<MetadataFilterVM>();

        private bool _autoApply;
        public bool AutoApply
        {
            get { return _autoApply; }
            set { SetProperty(ref _autoApply, value, () => AutoApply); }
        }

        /// <summary>
        /// The filters' non-empty clauses joined with AND; empty when no filter constrains.
        /// </summary>
        internal string GetFilterClause()
        {
            return string.Join(" AND ", Filters.Select(f => f.GetQueryClause()).Where(c => !string.IsNullOrEmpty(c)));
        }

        /// <summary>
        /// Keeps the current filter clause as the last applied clause of the active source.
        /// </summary>
        internal Task ApplyFiltersAsync()
        {
            if (m_activeBISSource != null)
                m_lastAppliedClauses[m_activeBISSource.Handle] = GetFilterClause();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The clause last applied for the source, or an empty string when none was applied.
        /// </summary>
        internal string GetLastAppliedFilterClause(BISSource source)
        {
            return m_lastAppliedClauses.TryGetValue(source.Handle, out string? clause) ? clause : "";
        }
    }
}
