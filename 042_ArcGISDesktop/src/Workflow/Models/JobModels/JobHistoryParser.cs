/*
 * Reads job history XML into a list of activity records. Date, user and message come from each
 * root child element whose name starts with Item. Each item's ActivityType GUID is matched against
 * the root's ActivityType elements to fill the record's type ID and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    class JobHistoryParser
    {
        internal static IEnumerable<ActivityRecord> Parse(string xml)
        {
            XElement root = XElement.Parse(xml);
            IEnumerable<XElement> activityTypes = root.Elements("ActivityType");
            IEnumerable<XElement> records = root.Elements();
            List<ActivityRecord> lst = new List<ActivityRecord>(records.Count());
            foreach (XElement activity in records)
            {
                if (activity.Name.ToString().StartsWith("Item"))
                {
                    ActivityRecord record = new ActivityRecord();
                    record.Date = DateTime.Parse(activity.Element("Date").Value);
                    record.User = activity.Element("User").Value;
                    record.Message = activity.Element("Message").Value;
                    string type = activity.Element("ActivityType").Attribute("GUID").Value;

                    // Every type is scanned, so if two share a GUID the last match wins; with no
                    // match, TypeID and Type keep their defaults.
                    foreach (XElement element in activityTypes)
                    {
                        if (element.Attribute("GUID").Value == type)
                        {
                            record.TypeID = Convert.ToInt32(element.Element("ID").Value);
                            record.Type = element.Element("Name").Value;
                        }
                    }
                    lst.Add(record);
                }
            }
            return lst;
        }
    }
}
