/*
 * Base for buttons that enable themselves only while the module reports a license and mark their
 * tooltip as unlicensed whenever they are disabled.
 */
namespace ArcGIS.Desktop.DefenseMapping.Internal
{
    internal class DefenseButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
        #region Overrides
        protected override void OnUpdate()
        {
            base.OnUpdate();
            base.Enabled = IsEnabled();

            if (!base.Enabled)
                ArcGIS.Desktop.DefenseMapping.Internal.Utilities.Utils.SetUnlicensedTooltip(this.ID, true);
        }

        /// <summary>
        /// Subclasses can override this to add their own conditions; the default relies only on the
        /// module's cached license check.
        /// </summary>
        protected virtual bool IsEnabled()
        {
            return DefenseMappingModule.IsLicensed;
        }
        #endregion
    }
}
