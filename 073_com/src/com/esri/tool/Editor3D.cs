namespace com.esri.tool
{
	/// <summary>
	/// Registry of the geometry generators that rule parameters name: a generator is found by the
	/// class name that PRTParams writes into its JSON.
	/// </summary>
	public class Editor3D : java.lang.Object
	{
		public static readonly java.util.Map generators = new java.util.HashMap();

		public static void addGenerator(IGeometryGenerator generator)
		{
			lock (generators)
			{
				generators.put(java.lang.Object.instancehelper_getClass(generator).getName(), generator);
			}
		}
	}
}
