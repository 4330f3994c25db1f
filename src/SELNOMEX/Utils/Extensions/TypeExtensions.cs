/*
 * Declares a public static class with no members.
 */
using System.Reflection;
using UnityEngine;

namespace SELNOMEX.Utils.Extensions
{
	public static class TypeExtensions
	{
	}
}
