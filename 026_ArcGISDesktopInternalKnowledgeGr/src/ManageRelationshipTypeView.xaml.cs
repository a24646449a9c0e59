/*
 * Code-behind for the relationship type window. After construction it runs a 100 ms timer at
 * Loaded priority that steps through a short sequence: the first tick focuses
 * RelationshipComboBox, the second opens its drop-down, and the third stops and releases the
 * timer.
 */
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Metro;
using EventArgs = System.EventArgs;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for ManageRelationshipTypeView.xaml
	/// </summary>
	internal partial class ManageRelationshipTypeView : MetroWindow
	{
		#region Fields

		private DispatcherTimer _timer;
		private int _state;

		#endregion Fields

		#region Constructors

		public ManageRelationshipTypeView()
		{
			InitializeComponent();

			_timer = new DispatcherTimer(DispatcherPriority.Loaded);
			_timer.Interval = System.TimeSpan.FromMilliseconds(100.0);
			_timer.Tick += new System.EventHandler(Timer_Tick);
			_timer.Start();
		}

		#endregion Constructors

		#region Private Methods

		/// <summary>
		/// _state counts ticks and picks the step. It keeps increasing after the third tick, but
		/// the timer has stopped by then, so no further tick reaches the switch.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			switch (_state)
			{
				case 0:
					RelationshipComboBox.Focus();
					break;

				case 1:
					RelationshipComboBox.IsDropDownOpen = true;
					break;

				case 2:
					_timer.Stop();
					_timer = null;
					break;
			}
			_state++;
		}

		#endregion Private Methods
	}
}
