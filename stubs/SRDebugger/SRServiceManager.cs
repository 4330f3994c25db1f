// Stand-in for SRF's service locator: creates each requested service once from the stand-in's own implementations.
using System;
using System.Collections.Generic;
using SRDebugger.Services;
using SRDebugger.Services.Implementation;

namespace SRF.Service
{
	public static class SRServiceManager
	{
		private static readonly Dictionary<Type, Func<object>> registry = new Dictionary<Type, Func<object>>
		{
			{ typeof(IDebugService), () => new DebugServiceImpl() },
			{ typeof(IConsoleService), () => new StandardConsoleService() }
		};

		private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		/// <summary>The cached service for T, created on first request; null when nothing provides T.</summary>
		public static T GetService<T>() where T : class
		{
			if (services.TryGetValue(typeof(T), out object service))
				return (T)service;
			if (!registry.TryGetValue(typeof(T), out Func<object> create))
			{
				Console.WriteLine($"[SRDebugger] no service for {typeof(T).Name}");
				return null;
			}
			service = create();
			services[typeof(T)] = service;
			return (T)service;
		}
	}
}
