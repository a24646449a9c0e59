using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Policy;

namespace dalraRa.ReportingCore
{
	static class RemoteLoader
	{
		public static T CreateProxy<T>()
		{
			// This runtime has a single application domain, so the proxy is made in the current
			// one.
			var result = Activator.CreateInstance<T>();

			return result;
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			return Array.Find(AppDomain.CurrentDomain.GetAssemblies(), assembly => assembly.FullName == args.Name);
		}
	}
}
