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
			// The new domain probes for assemblies in the folder that holds T's assembly.
			AppDomainSetup ads = new AppDomainSetup();
			ads.ApplicationBase = Path.GetDirectoryName(typeof(T).Assembly.Location);

			Evidence evidence = new Evidence();
			evidence.AddHostEvidence(new Zone(SecurityZone.MyComputer));

			var domain = AppDomain.CreateDomain("RemoteLoader Domain", evidence, ads);

			// The handler is attached only while the proxy is created and unwrapped, so this
			// domain can load the assemblies that crossing the boundary requires.
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

			var result = (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);

			AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;

			return result;
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			return Assembly.Load(args.Name);
		}
	}
}
