/*
 * Offers two alternative sets of numeric parameters: a variable set (point count and maximum
 * distance) and a fixed set (distance and minimum points). The constructor builds both sets and
 * binds them. setValueRaw lets the base parse the raw string, then blanks the fixed set when it is
 * selected with a zero distance.
 */
namespace Geoprocessing.Controls
{
    [ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase.gpControl("component/sa/saRadius.xaml")]
    internal class saRadius : fixed_group_control
    {
        private fixed_param_group[] _all;
        public override fixed_param_group[] Items { get { return _all; } }

        public saRadius()
        {
            // Order matters: index 1 must stay the fixed group, and its Params[0] must stay the
            // double distance, because setValueRaw reaches them by index and cast.
            _all = [
                new fixed_param_group
                {
                    Type = "VARIABLE", Name = Properties.Resources.saRadius_VARIABLE,
                    Params = new ParamNumber[] 
                    {
                        new simpleNumberT<int> { Name = Properties.Resources.saRadius_POINTS },
                        new simpleNumberT<double> { Name = Properties.Resources.saRadius_MAX_DISTANCE },
                    }
                },
                new fixed_param_group
                {
                    Type = "FIXED", Name = Properties.Resources.saRadius_FIXED,
                    Params = new ParamNumber[]
                    {
                        new simpleNumberT<double> { Name = Properties.Resources.saRadius_DISTANCE },
                        new simpleNumberT<int> { Name = Properties.Resources.saRadius_MIN_POINTS },
                    }
                },
            ];
            bind_params();
        }

        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);

            // _block is true only while the fixed group may be cleared.
            _block = true;
            if (CurSel == 1)
            {
                double? dis = (_all[1].Params[0] as simpleNumberT<double>).ValueT;
                // A null distance leaves the values alone. Only an exact zero blanks both the
                // distance and the minimum points, so a raw value that parses to distance 0 shows
                // as two empty fields.
                if (dis.HasValue && dis.Value == 0)
                {
                    foreach (paramBase p in _all[1].Params)
                    {
                        p.setValue_NoValidate(string.Empty);
                    }
                }
            }
            _block = false;
        }
    }
}
