/*
 * A catalog project item for a knowledge graph, built from an index record passed to the
 * ProjectItemInfoCrawl base. It carries the dataset kind, investigation CIM path and name, graph
 * name and workspace connection; only IsLoading raises change notification, through the base
 * SetProperty.
 */
using ArcGIS.Core.CIM;
using System.ComponentModel.Design;
using ArcGIS.Desktop.Internal.Catalog;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class BaseKnowledgeGraphProjectItem : ProjectItemInfoCrawl
    {
        public BaseKnowledgeGraphProjectItem(ItemInfoValue iiv) : base(iiv)
        {
        }

        public KnowledgeGraphItemType Dataset { get; set; }

        public string InvestigationCimPath { get; internal set; }

        public string InvestigationName { get; internal set; }

        public string KnowledgeGraphName { get; internal set; }

        public CIMWorkspaceConnection DataConnection { get; internal set; }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
    }
}
