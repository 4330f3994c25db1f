using UnityEngine;

namespace Ellavik.Analytics {

	/// <summary>
	/// Asset naming one analytics parameter. Providers use the asset itself as their lookup key
	/// and Key as the name sent.
	/// </summary>
	[CreateAssetMenu(fileName = "ParameterNameSource", menuName = "Custom/Analytics/ParameterNameSource")]
	public class ParameterNameSource : ScriptableObject {

		[SerializeField] private string key;

		public string Key => key;
	}
}
