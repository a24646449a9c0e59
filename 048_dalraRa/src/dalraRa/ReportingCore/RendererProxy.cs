/*
 * Builds a renderer object through RemoteLoader.CreateProxy, which here instantiates it in the
 * current application domain, and forwards report requests to Renderer.CreateReport, passing null
 * as the third argument.
 */
using System;
using dalraRa.ReportingCoreBase;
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

	}
}
