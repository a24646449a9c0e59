using System;
using dalraRa.ReportingCoreBase;
using System.Runtime.Remoting.Lifetime;
using System.Security.Policy;
using System.Security;

namespace dalraRa.ReportingCore
{
	public class RendererProxy: MarshalByRefObject
	{
		public static RendererProxy Create()
		{
			return RemoteLoader.CreateProxy<RendererProxy>();
		}

		public void CreateReport(ReportTemplateInfo[] templates, IReportOutput[] outputs)
		{
			Renderer.CreateReport(templates, outputs, null);
		}

		/// <summary>
		/// A zero initial lease time makes the lease never expire, so the proxy stays alive for the
		/// life of its domain. The time can be set only while the lease is in the Initial state.
		/// </summary>
		public override Object InitializeLifetimeService()
		{
			ILease lease = (ILease)base.InitializeLifetimeService();
			if (lease.CurrentState == LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.Zero;
			}
			return lease;
		}
	}
}
