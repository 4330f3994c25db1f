/*
 * An inspector property attribute carrying a size value; the parameterless constructor sets it to
 * 0.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace SELNOMEX.Utils.Attributes
{
	public class WarningAttribute : PropertyAttribute
	{
		public readonly float size;

		public WarningAttribute()
		{
			this.size = 0;
		}

		public WarningAttribute(float size)
		{
			this.size = size;
		}
	}
}
