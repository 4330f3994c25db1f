using UnityEngine.Events;

namespace SELNOMEX.InitFirebase.API
{
	/// <summary>
	/// Contract with an Init call, an IsInitialized flag, and events for success and failure.
	/// </summary>
	public interface IFirebaseInitializer
	{
		bool IsInitialized { get; }
		event UnityAction OnInitializationSuccess;
		event UnityAction OnInitializationFailure;
		void Init();
	}
}
