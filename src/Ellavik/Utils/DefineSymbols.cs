/*
 * Enum of four symbol names with implicit values 0 to 3 in declaration order.
 */
namespace Ellavik.Utils
{
	public enum DefineSymbols
	{
		DUMMY_ANALYTICS,
		REMOTE_CONFIGS,
		VERSION_CHECK,
		SELNOMEX_v_1_5
	}
}
