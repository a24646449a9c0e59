/*
 * Gives the network dataset property pages one access point to the evaluator builder service. The
 * service is looked up through ServiceManager on first use and cached in a static field; a null
 * result is not cached, so the lookup repeats on the next access. Both wrappers forward to the
 * service and turn a COMException into a general Exception with a fixed message, so callers must
 * catch Exception rather than COMException.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal class NetworkEvaluatorBuilderModule
    {
        private static INetworkEvaluatorBuilderService _networkEvaluatorBuilderService;
        internal static INetworkEvaluatorBuilderService NetworkEvaluatorBuilderService
        {
            get
            {
                if (_networkEvaluatorBuilderService == null)
                {
                    _networkEvaluatorBuilderService = Desktop.Internal.Framework.Utilities.ServiceManager.Find<INetworkEvaluatorBuilderService>();
                }
                return _networkEvaluatorBuilderService;
            }
        }

        internal static bool VerifyScriptEvaluator(INetworkEvaluatorBuilderServiceSync sync, INativePropertySet properties)
        {
            try
            {
                return NetworkEvaluatorBuilderService.ValidateScriptEvaluator(sync, properties);
            }
            catch (COMException) { throw new Exception("-----> NetworkEvaluatorBuilderService : Failed to validate script evaluator"); }
        }

        internal static string LoadScriptEvaluatorFromFile(string filePath)
        {
            try
            {
                return NetworkEvaluatorBuilderService.LoadScriptEvaluatorFromFile(filePath);
            }
            catch (COMException) { throw new Exception("-----> NetworkEvaluatorBuilderService : Failed to load script evaluator from file"); }
        }
    }
}
