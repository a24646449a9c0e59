namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>Serves as a conditional expression or barrier for a utility network trace.</para>
	/// </summary>
	public abstract class Condition
	{
		/// <summary>Returns a string that represents the Condition in ANSI SQL syntax.</summary>
		/// <returns>A string that represents the Condition in ANSI SQL syntax.</returns>
		public abstract override string ToString();
	}
}
