namespace Ellavik.Analytics {

	/// <summary>
	/// An analytics event described by its parameter providers. Subclasses append to
	/// cachedProviders; CachedProviders creates the empty array on first read.
	/// </summary>
	public class AnalyticsEvent {

		protected IEventParameterProvider[] cachedProviders;

		public IEventParameterProvider[] CachedProviders =>
			cachedProviders ?? (cachedProviders = new IEventParameterProvider[0]);
	}
}
