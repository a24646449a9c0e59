/*
 * Backs a tile size control that holds two integers in _cz, index 0 for SizeCX and index 1 for
 * SizeCY. Value stores them as one space-separated string such as "256 256". Setting either size
 * updates the array and rebuilds Value, and setValueRaw parses a string back into both.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
    [ValueControlBase.gpControl("component/gpTileSize.xaml")]
    internal class gpTileSize : ValueControlBase
    {
        private int[] _cz = new int[2];

        private static string make_string_value(gpTileSize self)
        {
            return String.Format("{0} {1}", self._cz[0], self._cz[1]);
        }

        private void set_size(int val, int idx)
        {
            // An unchanged size returns early, which avoids a notification and a rewrite of Value.
            if (_cz[idx] == val)
                return;

            _cz[idx] = val;

            if (idx == 0)
                notify(() => SizeCX);
            else
                notify(() => SizeCY);

            Value = make_string_value(this);
        }

        public int SizeCX
        {
            get
            {
                return _cz[0];
            }
            set
            {
                set_size(value, 0);
            }
        }

        public int SizeCY
        {
            get
            {
                return _cz[1];
            }
            set
            {
                set_size(value, 1);
            }
        }

        public override void setValueRaw(string val)
        {
            // The base gets the raw string first. Empty or whitespace input leaves the previous
            // sizes in place but still notifies both.
            base.setValueRaw(val);

            if (!String.IsNullOrWhiteSpace(val))
            {
                string[] values = val.Split(' ');

                _cz[0] = Convert.ToInt32(values[0]);
                // A single number fills both sizes, so "512" gives 512 by 512.
                _cz[1] = values.Count() == 2 ? Convert.ToInt32(values[1]) : _cz[0];
            }

            notify(() => SizeCX);
            notify(() => SizeCY);
        }
    }
}
