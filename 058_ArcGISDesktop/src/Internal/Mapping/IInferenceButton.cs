/*
 * Declares one read-only Action property, ClosePopup, for inference buttons.
 */
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInferenceButton
	{
		Action ClosePopup { get; }
	}
}
