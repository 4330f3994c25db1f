/*
 * Holds one shared options object that raises PropertyChanged with a property name whenever
 * OnPropertyChanged is called. It also defines four attribute types that attach a numeric range, a
 * step, a sort priority or a display name to a property, and the last two also to a class.
 */
using System;
using UnityEngine;

public class SROptions
{
	public delegate void SROptionsPropertyChanged(SROptions sender, string propertyName);

	/// <summary>
	/// These attributes only store their constructor arguments; nothing in this class reads them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NumberRangeAttribute : Attribute
	{
		public readonly double Max;
		public readonly double Min;

		public NumberRangeAttribute(double min, double max)
		{
			Min = min;
			Max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IncrementAttribute : Attribute
	{
		public readonly double Increment;

		public IncrementAttribute(double increment)
		{
			Increment = increment;
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
	public sealed class SortAttribute : Attribute
	{
		public readonly int SortPriority;

		public SortAttribute(int priority)
		{
			SortPriority = priority;
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
	public sealed class DisplayNameAttribute : Attribute
	{
		public readonly string Name;

		public DisplayNameAttribute(string name)
		{
			Name = name;
		}
	}

	#region Singleton

	/// <summary>
	/// Created once when the class is first used; Current always returns this same instance.
	/// </summary>
	private static readonly SROptions _current = new SROptions();

	public static SROptions Current
	{
		get { return _current; }
	}

	#endregion

	public event SROptionsPropertyChanged PropertyChanged;

	public void OnPropertyChanged(string propertyName)
	{
		// You cannot invoke a null event
		if (PropertyChanged != null)
			PropertyChanged(this, propertyName);
	}
}
