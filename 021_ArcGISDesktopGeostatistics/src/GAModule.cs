/*
 * Holds the running geostatistics add-in module and gives static access to it and to shared
 * objects. The constructor records the instance so GetModule can return it without a lookup;
 * before that, or after Uninitialize clears it, GetModule asks the framework for the module by its
 * id and throws if the result is not a GAModule. The service is looked up once and cached until
 * Uninitialize, while the mapping module is looked up on every access.
 */
using System;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;

using System.Windows.Interop;

namespace ArcGIS.Desktop.Geostatistics
{
    internal class GAModule : Module
    {
        private static GAModule _this = null;
        private IGAService _service;

        internal GAModule()
        {
            _this = this;
        }

        protected override void Uninitialize ()
        {
            base.Uninitialize();
            _service = null;
            _this = null;
        }

        internal IGAService Service
        {
            get
            {
                if (_service == null)
                    _service = ServiceManager.Find<IGAService>();

                return _service;
            }
        }

        internal static GAModule GetModule()
        {
            if (_this != null)
                return _this;

            var module = FrameworkApplication.FindModule("esri_geostatistics") as GAModule;
            if (module == null)
                throw new Exception("Unable to loading GA module");

            return module;
        }

        internal static IInternalMappingModule MappingInternal
        {
            get { return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule; }
        }

        /// <summary>
        /// Created on first access and kept for the life of the process; Uninitialize does not
        /// reset it.
        /// </summary>
        private static Commands _DAML_commands = null;
        internal static Commands Commands {
            get {
                if (_DAML_commands == null)
                    _DAML_commands = new Commands();

                return _DAML_commands;
            }
        }
    }
}
