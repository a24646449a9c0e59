/*
 * Holds a user's name parts, email, thumbnail and assignable flag; the setters are internal, so
 * only this assembly fills them.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class UserDescription
    {
        public string Username { get; internal set; }
        public string FullName { get; internal set; }
        public string FirstName { get; internal set; }
        public string LastName { get; internal set; }
        public string Email { get; internal set; }
        public string Thumbnail { get; internal set; }
        public bool IsAssignable { get; internal set; }
    }
}
