/*
 * A user control exposing one dependency property that holds an AggregationLimitManager, so markup
 * can bind a manager into it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for AggregationLimitManagerControl.xaml
	/// </summary>
	public partial class AggregationLimitManagerControl : UserControl
	{
		/// <summary>
		/// The default is null, so the control holds no manager until one is set or bound; the
		/// AggregationLimitMgr property reads and writes through this.
		/// </summary>
		public static readonly DependencyProperty AggregationLimitMgrProperty = DependencyProperty.Register(
			"AggregationLimitMgr", typeof(AggregationLimitManager), typeof(AggregationLimitManagerControl), new PropertyMetadata(default(AggregationLimitManager)));

		public AggregationLimitManagerControl()
		{
			InitializeComponent();
		}

		public AggregationLimitManager AggregationLimitMgr
		{
			get { return (AggregationLimitManager) GetValue(AggregationLimitMgrProperty); }
			set { SetValue(AggregationLimitMgrProperty, value); }
		}
	}
}
