namespace QuaneniaSoftware.Text.Tagging.Implementation {

	/// <summary>
	/// The base of a language's tagger providers, each handing out taggers of type <typeparamref name="T"/>.
	/// </summary>
	public abstract class TaggerProviderBase<T> {
	}
}
