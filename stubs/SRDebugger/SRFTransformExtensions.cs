// Stand-in for SRF's Transform extensions: enumerating a transform's children.
using System.Collections.Generic;
using UnityEngine;

namespace SRF
{
	public static class SRFTransformExtensions
	{
		/// <summary>The direct children in sibling order.</summary>
		public static IEnumerable<Transform> GetChildren(this Transform t)
		{
			for (int i = 0; i < t.childCount; i++)
				yield return t.GetChild(i);
		}
	}
}
