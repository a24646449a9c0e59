/*
 * Pairs a trace function with the value it produced. Only library code can create one, through the
 * internal constructor.
 */
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class FunctionOutput
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Function _function;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly object _globalValue;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FunctionOutput(Function function, object globalValue)
		{
			_function = function;
			_globalValue = globalValue;
		}

		public Function Function => _function;

		/// <summary>
		/// Returns the object passed in as globalValue, unconverted and possibly null.
		/// </summary>
		public object Value => _globalValue;
	}
}
