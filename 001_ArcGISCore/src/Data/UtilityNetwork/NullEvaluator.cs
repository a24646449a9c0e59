using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	/// <summary>
	/// This class and its methods are for developer use. This class and its methods are subject to change without notice.
	/// </summary>
	internal sealed class NullEvaluator : NetworkEvaluator
	{
		/// <summary>
		/// This constructor and its signature are for internal use. This constructor and its signature are subject to change without notice.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NullEvaluator(NetworkSource networkSource, NetworkAttribute networkAttribute)
			: base(networkSource, networkAttribute)
		{ }

		/// <summary>
		/// This method is for developer use. This method is subject to change without notice.
		/// </summary>
		public override object Value
		{
			get
			{
				// Always null, whatever source and attribute were passed to the constructor, so
				// callers must accept a missing value.
				return null;
			}
		}
	}
}
