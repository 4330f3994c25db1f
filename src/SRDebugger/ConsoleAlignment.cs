/*
 * Two alignment values with implicit values, Top at 0 (the default) and Bottom at 1.
 */
namespace SRDebugger
{
	public enum ConsoleAlignment
	{
		Top,
		Bottom
	}
}
