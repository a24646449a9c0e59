/*
 * A bindable row that pairs a knowledge graph named-object instance with one of its entity
 * provenance records and exposes display text, an icon, a selection flag and a link taken from the
 * provenance source. The link is computed again on every read and never cached, so after
 * Provenance changes, UpdateHyperlink must be called for bound views to pick up the new link.
 */
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using System;
using ArcGIS.Core.Data.Knowledge;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class InstanceProvenanceSourceDataRow : PropertyChangedBase, ISupportSelection
    {
        private string _sourceDisplayExpression;
        private ImageSource _sourceDisplayIcon;
        private bool _isSelected;

        public QueryResultValue_NamedObject Instance { get; set; }

        public QueryResultValue_EntityProvenance Provenance { get; set; }

        // the associated value of this row
        public string Value { get; set; }

        /// <summary>
        /// Neither link property has a backing field, so setting Provenance alone raises no
        /// notification; this raises both, so views read them again.
        /// </summary>
        public void UpdateHyperlink()
        {
            NotifyPropertyChanged(nameof(Hyperlink));
            NotifyPropertyChanged(nameof(HasHyperlink));
        }
        public Uri Hyperlink => GetSourceUri();
        public bool HasHyperlink => Hyperlink != null;
        /// <summary>
        /// Returns null when the provenance has no source type, when Source is null or empty, when
        /// Source does not parse as an absolute URI, or when TableHyperlinkHelper.IsSafeUri rejects
        /// it; a relative text such as "docs/a.pdf" fails TryCreate. Provenance must be set before
        /// this is read.
        /// </summary>
        private Uri GetSourceUri()
        {
            if (Provenance.SourceType == null)
            {
                return null;
            }
            var value = Provenance.Source;
            if (!string.IsNullOrEmpty(value))
            {
                Uri uri = null;
                if (Uri.TryCreate(value, UriKind.Absolute, out uri)
                    && TableHyperlinkHelper.IsSafeUri(uri, true))
                {
                    return uri;
                }
            }

            return null;
        }
        public string SourceDisplayExpression
        {
            get => _sourceDisplayExpression;
            set => SetProperty(ref _sourceDisplayExpression, value);
        }
        public ImageSource SourceDisplayIcon
        {
            get => _sourceDisplayIcon;
            set => SetProperty(ref _sourceDisplayIcon, value);
        }
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
        // for IDataShell's ISupportSelection
        public object Key => this;

        public DataType SelectedDataType { get; set; }
    }
}
