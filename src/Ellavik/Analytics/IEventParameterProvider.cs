/*
 * Contract supplying one read-only key and object value pair, plus a Persistent flag.
 */
namespace Ellavik.Analytics
{
	public interface IEventParameterProvider
	{
		string Key { get; }
		object Value { get; }
		bool Persistent { get; }
	}
}
