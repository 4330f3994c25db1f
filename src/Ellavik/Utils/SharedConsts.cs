/*
 * Holds GDPR_KEY, a compile-time string constant whose value is inlined into every referencing
 * assembly.
 */
namespace Ellavik.Utils
{
	public static class SharedConsts
	{
		public const string GDPR_KEY = "GDPR_accepted";
	}
}
