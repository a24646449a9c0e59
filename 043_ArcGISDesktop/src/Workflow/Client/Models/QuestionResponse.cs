/*
 * Pairs a response name with an integer value, both publicly settable.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    public class QuestionResponse
    {
        public string Name { get; set; }

        public int Value { get; set; }
    }
}
