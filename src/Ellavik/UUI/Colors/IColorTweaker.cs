/*
 * Contract to update colors from a ColorBroker or set one ColorKey to a Color, and enumerate its
 * ColorKeys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ellavik.UUI.Colors
{
	public interface IColorTweaker
	{
		void UpdateColors(ColorBroker broker);
		void UpdateColor(ColorKey key, Color color);
		IEnumerable<ColorKey> GetKeys();
	}
}
