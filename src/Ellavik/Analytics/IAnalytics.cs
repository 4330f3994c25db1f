using System;
using System.Collections.Generic;
namespace Ellavik.Analytics
{
    /// <summary>	Interface for analytics. </summary>
    public interface IAnalytics
	{
		/// <summary>	Gets the identifier of the user. </summary>
		/// <value>	The identifier of the user. </value>
		string UserID { get; }

		/// <summary>
		/// The true flag turns any call to this method into a compile error, so callers must move
		/// to LogUnityInducedEvent.
		/// </summary>
		[Obsolete("Use LogUnityInducedEvent instead", true)]
		void LogGeneralEvent(AnalyticsEvent eventType);

        /// <summary>	     
        /// Log an analytics event with all the parameters needed. 
        /// </summary>
        /// <param name="parameters">       The parameters. </param>
        void LogUnityInducedEvent(Dictionary<string, object> parameters);

		/// <summary>
		/// Takes the user's consent choice for analytics.
		/// </summary>
		void SetGDPRConsent(bool consent);
	}
}
