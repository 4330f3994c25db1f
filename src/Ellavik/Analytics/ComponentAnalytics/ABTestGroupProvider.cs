/*
 * Supplies an analytics parameter value built as group name, underscore, test name, whatever key
 * is asked. Both fields are hidden from the inspector and default to "unknown", giving
 * "unknown_unknown".
 */
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Analytics.ComponentAnalytics {

	[CreateAssetMenu(fileName = "ABTestGroupProvider", menuName = "Custom/Analytics/ABTestGroupProvider")]
	public class ABTestGroupProvider : AbstractConfig, IAnalyticsParameterValueProvider {

		private const string DEFAULT = "unknown";

		[HideInInspector]
		public string groupName = DEFAULT;

		[HideInInspector]
		public string testName = DEFAULT;

		public object GetAnalyticsParameterValue(ParameterNameSource key) {
			return groupName + "_" + testName;
		}
	}
}
