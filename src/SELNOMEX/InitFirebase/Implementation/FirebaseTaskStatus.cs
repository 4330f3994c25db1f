/*
 * Four task states with explicit values 0, 1, 2 and 4; Unknown is 0 and so the default.
 */
namespace SELNOMEX.InitFirebase.Implementation
{
	public enum FirebaseTaskStatus
	{
		Unknown = 0,
		Running = 1,
		Completed = 2,
		Cancelled = 4
	}
}
