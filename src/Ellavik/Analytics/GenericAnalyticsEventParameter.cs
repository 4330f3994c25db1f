/*
 * Holds an immutable key, value and persistence flag for one event parameter, set only by the
 * constructor.
 */
namespace Ellavik.Analytics {
	public class GenericAnalyticsEventParameter : IEventParameterProvider {
		public string Key { get; private set; }

		public object Value { get; private set; }

		public bool Persistent { get; private set; }

		public GenericAnalyticsEventParameter(string key, object value, bool persistent) {
			Key = key;
			Value = value;
			Persistent = persistent;
		}
	}
}
