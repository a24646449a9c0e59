using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace OBVOZO.ElraVo
{
    internal class ModuleMain : Module
    {
        private static ModuleMain _this = null;

        /// <summary>
        /// Retrieve the singleton instance to this module here
        /// </summary>
        public static ModuleMain Current
        {
            get
            {
                // Lazily looks up the module by its registered id and caches it; if the id does
                // not match the add-in's declared module id, FindModule returns null and Current
                // stays null.
                return _this ??
                    (_this = (ModuleMain)FrameworkApplication.FindModule("JPDataCnv_Module"));
            }
        }

        /// <summary>
        /// Returning true never blocks the application from closing.
        /// </summary>
        protected override bool CanUnload()
        {
            //return false to ~cancel~ Application close
            return true;
        }

    }
}
