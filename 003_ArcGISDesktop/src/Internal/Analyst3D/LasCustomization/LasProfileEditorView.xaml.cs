/*
 * Builds the profile editor view from its XAML markup and defines a record that pairs a FileInfo
 * with a LasTemplate.
 */
using System.IO;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;

/// <summary>
/// Interaction logic for LasProfileEditorView.xaml
/// </summary>
internal partial class LasProfileEditorView
{
	public LasProfileEditorView()
	{
		// Loads the markup-defined controls, which stay null until this call runs.
		InitializeComponent();
	}
}

public record TemplateFile(FileInfo File, LasTemplate Template);
