/*
 * Holds one data collection variable as two strings: an alias that may be shown to the user and an
 * identifier that must not be. The public constructor sets both values, and the Description
 * attributes carry that guidance as text readable through reflection.
 */
using System;
using System.ComponentModel;

// Disable the warning.
#pragma warning disable CS8618

namespace ArcGIS.Desktop.BusinessAnalyst.Assistant;

[Description("Contains information about a data collection varaible.")]
public class AIDataCollectionVariable
{
    public AIDataCollectionVariable(
		string description, 
		string id)
	{	
		Description = description;
		Id = id;
	}

	/// <summary>
	/// Returns true only when both strings are non-null and non-empty; an instance built by the
	/// private constructor fails because both stay null.
	/// </summary>
	public bool IsValid()
    {
        return
			!String.IsNullOrEmpty(Description) &&
			!String.IsNullOrEmpty(Id);
	}

	[Description("An alias for a data collection variable. Use this field to print information about variable to the user.")]
	public string Description { get; set; }

	[Description("An identificator of a data collection variable. You must not show this information to the user.")]
	public string Id { get; set; }

	private AIDataCollectionVariable()
	{
	}
}
