using SRDebugger.Services;
using SRF;
using SRF.Service;
using UnityEngine;

public static class SRDebug
{
	public static IDebugService Instance
	{
		// Looked up from the service manager on every access, not cached here.
		get { return SRServiceManager.GetService<IDebugService>(); }
	}

	/// <summary>
	/// SRDebugger version number
	/// </summary>
	public const string Version = "1.8.1";

	/// <summary>
	/// Initialize SRDebugger. Is not required, but can be used to spread any performance hit at an opportune time.
	/// </summary>
	public static void Init()
	{
		// The results are ignored; asking for the services creates them now instead of on first
		// use.
		SRServiceManager.GetService<IConsoleService>();
		SRServiceManager.GetService<IDebugService>();
	}
}
