/*
 * Four members with implicit values 0 to 3 in declaration order, so UriInvalid is the default
 * value.
 */
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
