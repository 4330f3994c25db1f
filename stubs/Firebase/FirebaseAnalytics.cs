// Stand-in for the Firebase Analytics SDK: records and prints the events and parameters it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
	public sealed class Parameter
	{
		public string Name { get; }
		public object Value { get; }

		public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
		public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
		public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }

		public override string ToString() => $"{Name}={Value}";
	}

	public sealed class LoggedEvent
	{
		public string Name { get; }
		public IReadOnlyList<Parameter> Parameters { get; }

		internal LoggedEvent(string name, Parameter[] parameters)
		{
			Name = name;
			Parameters = parameters == null ? Array.Empty<Parameter>() : (Parameter[])parameters.Clone();
		}
	}

	public static class FirebaseAnalytics
	{
		private static readonly List<LoggedEvent> events = new List<LoggedEvent>();

		public static IReadOnlyList<LoggedEvent> LoggedEvents
		{
			get { lock (events) return events.ToArray(); }
		}

		/// <summary>
		/// Only the params overload exists, while the SDK also has LogEvent overloads that take a
		/// single parameter name and value, or no parameters.
		/// </summary>
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			var logged = new LoggedEvent(name, parameters);
			lock (events) events.Add(logged);
			Console.WriteLine($"[Firebase] event '{name}' ({logged.Parameters.Count} parameters): " +
			                  string.Join(", ", logged.Parameters.Select(p => p?.ToString() ?? "null")));
		}
	}
}
