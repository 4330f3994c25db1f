/*
 * A static front for Firebase setup that forwards the initialized flag, both result events and
 * Init to a single FirebaseInitializer. That instance is created on first use of any member, so
 * subscribers added before Init attach to the same object that later raises the events.
 */
using SELNOMEX.InitFirebase.Implementation;
using SELNOMEX.Utils;
using JetBrains.Annotations;
using UnityEngine.Events;

namespace SELNOMEX.InitFirebase.API
{
	public static class HInitFirebase
	{	
		private static IFirebaseInitializer initializer;
		private static IFirebaseInitializer Initializer => initializer ?? (initializer = new FirebaseInitializer());

		[PublicAPI]
		public static bool IsInitialized => Initializer.IsInitialized;
		
		[PublicAPI]
		public static event UnityAction OnInitializationSuccess
		{
			add => Initializer.OnInitializationSuccess += value;
			remove => Initializer.OnInitializationSuccess -= value;
		}

		[PublicAPI]
		public static event UnityAction OnInitializationFailure
		{
			add => Initializer.OnInitializationFailure += value;
			remove => Initializer.OnInitializationFailure -= value;
		}

		/// <summary>
		/// Initializes Firebase
		/// </summary>
		[PublicAPI]
		public static void Init()
		{
			Initializer.Init();
		}
	}
}
