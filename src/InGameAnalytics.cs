/*
 * Answers analytics lookups with game counters and the current game's settings. Six serialized
 * keys are mapped to lambdas after Unity deserialization, and each lookup runs its lambda, so a
 * value reflects the moment of the call.
 */
using System;
using System.Collections.Generic;
using Dominoes.Gameplay;
using Ellavik.Analytics;
using UnityEngine;

public class InGameAnalytics : MonoBehaviour, IAnalyticsParameterValueProvider, ISerializationCallbackReceiver
{
	#region Private Vars
	private const string UNAVAILABLE = "n/a";
	private readonly Dictionary<ParameterNameSource, Func<object>> providers = new Dictionary<ParameterNameSource, Func<object>>(6);
	[SerializeField]
	private ParameterNameSource gamesStartedKey;
	[SerializeField]
	private ParameterNameSource gamesFinishedKey;
	[SerializeField]
	private ParameterNameSource gamesWonKey;
	[SerializeField]
	private ParameterNameSource modeKey;
	[SerializeField]
	private ParameterNameSource scoreKey;
	[SerializeField]
	private ParameterNameSource difficultyKey;
	#endregion

	#region Public Methods

	public object GetAnalyticsParameterValue(ParameterNameSource key)
	{
		// Throws KeyNotFoundException for a key that was never mapped, which includes keys skipped
		// when refilling stopped early.
		return providers[key]();
	}

	#endregion

	#region Private Methods

	private void RefillProviders()
	{
		// Clearing first lets a repeated deserialization rebuild the map without Add failing on
		// keys that are already present.
		providers.Clear();

		providers.Add(gamesFinishedKey, () => { return Statistics.GetTotalGamesFinished(); });
		providers.Add(gamesStartedKey, () => { return Statistics.GetTotalGamesStarted(); });
		providers.Add(gamesWonKey, () => { return Statistics.GetTotalGamesWon(); });

		// The three settings values come back as strings, or as "n/a" when there is no manager or
		// no settings; the counters above return whatever Statistics gives.
		providers.Add(modeKey, () =>
		{
			if (GameManager.Instance?.GameSettings == null)
			{
				return UNAVAILABLE;
			}
			return GameManager.Instance.GameSettings.GameMode.ToString();
		});

		providers.Add(scoreKey, () =>
		{
			if (GameManager.Instance?.GameSettings == null)
			{
				return UNAVAILABLE;
			}
			return GameManager.Instance.GameSettings.MaxPoints.ToString();
		});

		providers.Add(difficultyKey, () =>
		{
			if (GameManager.Instance?.GameSettings == null)
			{
				return UNAVAILABLE;
			}
			return GameManager.Instance.GameSettings.Difficulty.ToString();
		});
	}

	#endregion

	#region Serialization

	public void OnBeforeSerialize()
	{ }

	public void OnAfterDeserialize()
	{
		try
		{
			RefillProviders();
		}
		catch (Exception)
		{
			Debug.LogError("Providers not filled correctly!");
		}
	}

	#endregion
}
