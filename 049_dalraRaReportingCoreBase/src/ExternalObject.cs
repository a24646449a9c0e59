using System;
using System.Xml.Serialization;

namespace dalraRa.ReportingCoreBase
{
	/// <summary>
	/// Base class for any external object inseretd into the report, such an image or multimedia flash.
	/// External object's coordinates are specified in twips.
	/// </summary>
	public abstract class ExternalObject : FloatingElement
	{
		/// <summary>
		/// Assigned in the static constructor so the property is registered before any instance
		/// reads or writes Source.
		/// </summary>
		public static readonly ReportProperty SourceProperty;

		static ExternalObject()
		{
			Type type = typeof (ExternalObject);
			// Source defaults to null when never set.
			SourceProperty = ReportProperty.Register("Source", typeof(FileSource), type, null);
		}

		public FileSource Source
		{
			get { return (FileSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		protected ExternalObject()
			: base()
		{
		}		
	}
}
