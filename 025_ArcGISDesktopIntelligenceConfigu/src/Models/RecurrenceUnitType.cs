/*
 * Units numbered 1 to 3, so a default 0 matches none; each member carries a LocalizableDescription
 * naming a resource key and the Resources type.
 */
using ArcGIS.Desktop.Intelligence.Attributes;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    public enum RecurrenceUnitType
    {
        [LocalizableDescription("EnumRecurrenceUnitMinutes", typeof(Properties.Resources))]
        Minutes = 1,
        [LocalizableDescription("EnumRecurrenceUnitHours", typeof(Properties.Resources))]
        Hours = 2,
        [LocalizableDescription("EnumRecurrenceUnitDays", typeof(Properties.Resources))]
        Days = 3
    }
}
