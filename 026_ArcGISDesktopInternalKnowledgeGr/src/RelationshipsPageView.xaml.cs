/*
 * Code-behind for a details tab control whose constructor only loads the content defined in its
 * XAML.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class RelationshipsPageView  : DetailsTabBaseUserControl
  {
		public RelationshipsPageView()
		{
			this.InitializeComponent();
		}
	}
}
