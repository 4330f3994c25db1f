/*
 * Contract with four read-only integer settings: two impression limits and two request delays.
 */
namespace Ellavik.Rater
{
	public interface IRaterSettings
	{
		int MaxImpressionsPerSession { get; }
		int MaxTotalImpressions { get; }
		int InitialRequestsDelay { get; }
		int LaterRequestsDelay { get; }
	}
}
