namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Languages.RFxXprsn {
	
	/// <summary>
	/// Provides a tagger for RFxXprsn token classification.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("LanguageDesigner", "19.1.683.0")]
	public class RFxXprsnTokenTaggerProvider : QuaneniaSoftware.Text.Tagging.Implementation.TaggerProviderBase<RFxXprsnTokenTagger>, QuaneniaSoftware.Text.Tagging.ICodeDocumentTaggerProvider {
		
		private IRFxXprsnClassificationTypeProvider classificationTypeProviderValue;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RFxXprsnTokenTaggerProvider"/> class.
		/// </summary>
		/// <param name="classificationTypeProvider">The classification type provider.</param>
		public RFxXprsnTokenTaggerProvider(IRFxXprsnClassificationTypeProvider classificationTypeProvider) {
			if (classificationTypeProvider == null) {
				throw new System.ArgumentNullException("classificationTypeProvider");
			}
			classificationTypeProviderValue = classificationTypeProvider;
		}
		
		/// <summary>
		/// Gets a new or cached tagger associated with the specified document for a specified tagger type.
		/// </summary>
		/// <typeparam name="T">The desired tagger tag type.</typeparam>
		/// <param name="document">The code document for which to get a tagger.</param>
		/// <returns>The tagger, if one is available.</returns>
		public QuaneniaSoftware.Text.Tagging.ITagger<T> GetTagger<T>(QuaneniaSoftware.Text.ICodeDocument document)
               where T : QuaneniaSoftware.Text.Tagging.ITag {
			if (typeof(QuaneniaSoftware.Text.Tagging.ITagger<T>).IsAssignableFrom(typeof(RFxXprsnTokenTagger))) {
				TaggerFactory factory = new TaggerFactory(this, document);
				return ((QuaneniaSoftware.Text.Tagging.ITagger<T>)(document.Properties.GetOrCreateSingleton(((System.Type)(typeof(QuaneniaSoftware.Text.Tagging.ITagger<QuaneniaSoftware.Text.Tagging.ITokenTag>))), new QuaneniaSoftware.Text.Utility.PropertyDictionary.Creator<RFxXprsnTokenTagger>(factory.CreateTagger))));
			}
			else {
				return null;
			}
		}
		
		/// <summary>
		/// A factory that creates a specific tagger.
		/// </summary>
		public class TaggerFactory {
			
			private QuaneniaSoftware.Text.ICodeDocument documentValue;
			
			private RFxXprsnTokenTaggerProvider providerValue;
			
			internal TaggerFactory(RFxXprsnTokenTaggerProvider provider, QuaneniaSoftware.Text.ICodeDocument document) {
				providerValue = provider;
				documentValue = document;
			}
			
			public RFxXprsnTokenTagger CreateTagger() {
				return new RFxXprsnTokenTagger(documentValue, providerValue.classificationTypeProviderValue);
			}
		}
	}
}
