using UnityEngine.Events;

namespace SELNOMEX.Utils.Extensions
{
	/// <summary>
	/// Raises UnityAction events that may have no subscribers.
	/// </summary>
	public static class UnityActionExtensions
	{
		/// <summary>
		/// Does nothing when the action is null.
		/// </summary>
		public static void Dispatch(this UnityAction action)
		{
			action?.Invoke();
		}

		/// <summary>
		/// Does nothing when the action is null.
		/// </summary>
		public static void Dispatch<T>(this UnityAction<T> action, T arg)
		{
			action?.Invoke(arg);
		}
	}
}
