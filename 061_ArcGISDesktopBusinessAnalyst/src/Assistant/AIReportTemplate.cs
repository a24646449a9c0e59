/*
 * Pairs a report or infographic template name, meant for display, with a similarity score.
 */
using System.ComponentModel;

// Disable the warning.
#pragma warning disable CS8618

namespace ArcGIS.Desktop.BusinessAnalyst.Assistant;

[Description("Contains information about a report or infographic template.")]
public class AIReportTemplate
{
	public AIReportTemplate(string name, double similarity)
	{	
		Name = name;
		Similarity = similarity;
	}

	private bool IsValid()
    {
        return !string.IsNullOrEmpty(Name);
	}

	[Description("A report name. Use this field to print information about a report to the user.")]
	public string Name { get; set; }

	[Description("Similarity value.")]
	public double Similarity { get; }

	private AIReportTemplate()
	{
	}
}
