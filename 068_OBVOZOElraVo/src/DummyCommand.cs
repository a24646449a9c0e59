/*
 * An ArcGIS Pro button that stays enabled and has an empty click handler.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace OBVOZO.ElraVo
{
    internal class DummyCommand : Button 
    {
        protected override void OnUpdate()
        {
            this.Enabled = true;
        }
        protected override void OnClick()
        {
        }
    }
}
