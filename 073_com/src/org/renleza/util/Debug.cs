namespace org.renleza.util
{
	/// <summary>Debug output of the algorithms, written as Console writes its debug lines.</summary>
	public static class Debug
	{
		public static void info(object msg)
		{
			Console.println(msg);
		}

		public static void warning(object msg)
		{
			Console.println(msg);
		}
	}
}
