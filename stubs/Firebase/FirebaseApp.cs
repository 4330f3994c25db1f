// Stand-in for the Firebase core SDK: the default app and its dependency check.
using System;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableMissing, UnavailableOther }

	public sealed class FirebaseApp
	{
		private static readonly object gate = new object();
		private static FirebaseApp defaultInstance;

		/// <summary>What the dependency check reports; a device without the needed services would report another status.</summary>
		public static DependencyStatus DependencyCheckResult = DependencyStatus.Available;

		private FirebaseApp() { }

		public static FirebaseApp DefaultInstance
		{
			get
			{
				lock (gate)
				{
					if (defaultInstance == null)
					{
						defaultInstance = new FirebaseApp();
						Console.WriteLine("[Firebase] default app created");
					}
					return defaultInstance;
				}
			}
		}

		/// <summary>Does the check at the call and gives back a completed task (so the host's frames see the result at once).</summary>
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			var task = new Task<DependencyStatus>(() =>
			{
				DependencyStatus status = DependencyCheckResult;
				Console.WriteLine($"[Firebase] dependency check: {status}");
				return status;
			});
			task.RunSynchronously();
			return task;
		}
	}
}
