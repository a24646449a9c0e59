/*
 * Bundles an activity type's numeric ID, name, description and message into one object, with all
 * four values set together by its constructor.
 */
namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    internal class ActivityType
    {
        public int ID { get; internal set; }

        public string Name { get; internal set; }

        public string Description { get; internal set; }

        public string Message { get; internal set; }

        public ActivityType(int id, string name, string description, string message)
        {
            this.ID = id;
            this.Name = name;
            this.Description = description;
            this.Message = message;
        }
    }
}
