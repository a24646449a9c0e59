using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Sharing.AnalyzePerformanceDrawMetrics
{
	/// <summary>
	/// The combination of an override bool for the column's visibility and the evaluation of whether the visibility should 
	/// be true or false.
	/// </summary>
	public class OverridableShowColumn : PropertyChangedBase
	{
		private bool _evaluation;

		public bool Value
		{
			get { return _evaluation; }
			set
			{
				SetProperty(ref _evaluation, value);
			}
		}

		/// <summary>
		/// A null Override means Value decides visibility; it is set without raising change
		/// notification.
		/// </summary>
		public bool? Override { get; set; }

		internal void Reset()
		{
			Value = false;
			Override = null;
		}
	}
}
