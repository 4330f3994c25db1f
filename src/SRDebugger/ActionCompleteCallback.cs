/*
 * Delegate type taking a single bool named success and returning nothing.
 */
namespace SRDebugger
{
	public delegate void ActionCompleteCallback(bool success);
}
