// Stand-in for SRDebugger's services: the debug and console service interfaces and plain implementations.
using System;

namespace SRDebugger.Services
{
	public interface IDebugService { }

	public interface IConsoleService { }
}

namespace SRDebugger.Services.Implementation
{
	public sealed class DebugServiceImpl : IDebugService
	{
		public DebugServiceImpl() { Console.WriteLine("[SRDebugger] debug service created"); }
	}

	public sealed class StandardConsoleService : IConsoleService
	{
		public StandardConsoleService() { Console.WriteLine("[SRDebugger] console service created"); }
	}
}
