/*
 * Class-only attribute carrying two settable strings, ViewName and TemplateUrl, with no logic.
 */
using System;
using ArcGIS.Desktop.Core;


namespace ArcGIS.Desktop.Internal.Core
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ProjectViewDataTemplateAttribute : System.Attribute
	{
    public string ViewName { get; set; }

    public string TemplateUrl { get; set; }       
  }
}
