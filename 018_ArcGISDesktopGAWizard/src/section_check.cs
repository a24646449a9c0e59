/*
 * Section checkboxes that serialize only their checked state, as element text true or false, in
 * place of the base XML; section_toggle adds nothing beyond its own type.
 */
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    class section_check : param_auto
    {
        public section_check(string res_key) : base(res_key)
        {
        }

        public override XElement ToXML()
        {
            return new XElement("param", new XAttribute("name", Key), _isCheck ? "true" : "false");
        }
    }

    sealed class section_toggle : section_check
    {
        public section_toggle(string res_key) : base(res_key)
        {
        }
    }
}
