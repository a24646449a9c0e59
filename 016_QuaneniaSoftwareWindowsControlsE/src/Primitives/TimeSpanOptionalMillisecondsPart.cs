namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	
	/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanOptionalMillisecondsPart.xml' path='Get[@for="TimeSpanOptionalMillisecondsPart.Class"]/*'/>
	internal class TimeSpanOptionalMillisecondsPart : TimeSpanMillisecondsPart {
		
		/// <include file='../Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.TimeSpanOptionalMillisecondsPart.xml' path='Get[@for="TimeSpanOptionalMillisecondsPart.IsOptional"]/*'/>
		public override bool IsOptional { get => true;  }
	}
}
