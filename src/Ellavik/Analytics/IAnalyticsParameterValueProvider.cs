/*
 * Contract that returns an object value for a given ParameterNameSource key; the return type is
 * untyped.
 */
namespace Ellavik.Analytics
{
	public interface IAnalyticsParameterValueProvider
	{
		object GetAnalyticsParameterValue(ParameterNameSource key);
	}
}
