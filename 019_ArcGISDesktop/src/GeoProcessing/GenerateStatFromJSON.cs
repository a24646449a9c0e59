/*
 * Converts a statistics JSON payload into StatField rows for display. Every Update call refills
 * one ObservableCollection and returns that same instance, so existing bindings see the new rows.
 * Collection synchronization uses a lock that is static and shared by all instances. Update holds
 * that lock while it clears and refills, so background threads can update the bound collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    class GenerateStatFromJSON
    {
        private static object _lock = new object();
        private ObservableCollection<StatField> _current = new ObservableCollection<StatField>();

        public GenerateStatFromJSON()
        {
            BindingOperations.EnableCollectionSynchronization(_current, _lock);           
        }

        public ObservableCollection<StatField> Update(dynamic value, string type)
        {
            lock (_lock)
            {
                   
           // Clearing first means that a type other than the three handled ones returns an empty
           // collection.
           _current.Clear();
            if (type == "Numeric")
            {
                // Each listed key is read from the first element of series; a missing key yields
                // null, whose ToString throws. A row is kept only when CheckValue accepts it.
                JArray j = (JArray)value["series"];
                List<string> listNumStat = new List<string>() { "min", "max", "interval", "bin_count", "max_count", "count", "nulls", "sum", "mean", "stddev", "median", "skewness", "kurtosis" };
                foreach (string s in listNumStat)
                {
                    StatField sf = new StatField( s, j[0][s].ToString(), false);
                    if (sf.CheckValue()) { 
                        _current.Add(sf);
                    }
                }
              


            } if (type == "Date")
            {
                JArray j = (JArray)value["series"];
                List<string> listNumStat = new List<string>();
                listNumStat.Add("min_time");
                listNumStat.Add("max_time");
                listNumStat.Add("interval_size");
                listNumStat.Add("interval_units");
                listNumStat.Add("bin_count");
                foreach(string s in listNumStat)
                {
                    StatField sf = new StatField(s, j[0][s].ToString(), false);
                    if (sf.CheckValue()) {
                        _current.Add(sf);
                    }
                }
            }if (type=="Categoric")
            {
                JArray j = (JArray)value["series"];
                JToken listCatStat = j[0];
                bool b = true;
                int i = 0;
                // Items are read by index until indexing, or a missing x or y, throws. For
                // example, three items add indices 0 to 2, and index 3 ends the loop.
                while (b == true)
                {
                    try
                    {
                        JToken t = listCatStat[i];
                        StatField sf = new StatField( t["x"].ToString(), t["y"].ToString().ToString(), true);
                       _current.Add(sf);

                    }
                    catch
                    {
                        b = false;
                    }
                    i++;
                }
            }
            

            }
            return _current;

        }




    }


}
