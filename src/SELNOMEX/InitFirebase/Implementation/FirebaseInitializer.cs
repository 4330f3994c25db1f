using Firebase;
using SELNOMEX.InitFirebase.API;
using UnityEngine.Events;

namespace SELNOMEX.InitFirebase.Implementation
{
	/// <summary>
	/// Checks Firebase's dependencies once. The check finishes off the main thread, so the watcher
	/// raises the result on the main thread.
	/// </summary>
	public class FirebaseInitializer : IFirebaseInitializer
	{
		public bool IsInitialized { get; private set; }
		public event UnityAction OnInitializationSuccess;
		public event UnityAction OnInitializationFailure;

		private readonly FirebaseTaskWatcher watcher = new FirebaseTaskWatcher();
		private bool isInitializing;

		/// <summary>
		/// Ignored while a check runs or after success; after a failure it checks again.
		/// </summary>
		public void Init()
		{
			if (IsInitialized || isInitializing)
				return;

			isInitializing = true;
			watcher.Start();
			FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
			{
				bool available = task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion &&
				                 task.Result == DependencyStatus.Available;
				watcher.Complete(() => Finish(available));
			}, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
		}

		private void Finish(bool available)
		{
			isInitializing = false;
			IsInitialized = available;
			if (available)
				OnInitializationSuccess?.Invoke();
			else
				OnInitializationFailure?.Invoke();
		}
	}
}
