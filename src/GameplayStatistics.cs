/*
 * Answers analytics lookups for the opponent's score and the game duration. Once Unity has
 * deserialized the two key fields, each key is mapped to a lambda, and every lookup runs that
 * lambda so the value is read at call time.
 */
using System;
using System.Collections.Generic;
using Dominoes;
using Dominoes.Gameplay;
using Ellavik.Analytics;
using UnityEngine;

public class GameplayStatistics : MonoBehaviour, IAnalyticsParameterValueProvider, ISerializationCallbackReceiver
{
	#region Private Vars
	private const string UNAVAILABLE = "n/a";
	private readonly Dictionary<ParameterNameSource, Func<object>> providers = new Dictionary<ParameterNameSource, Func<object>>(2);
	[SerializeField]
	private ParameterNameSource opponentScoreKey;
	[SerializeField]
	private ParameterNameSource timerKey;
	#endregion

	#region Public Methods

	public object GetAnalyticsParameterValue(ParameterNameSource key)
	{
		// A key that was never mapped throws KeyNotFoundException.
		return providers[key]();
	}

	#endregion

	#region Private Methods

	private void RefillProviders()
	{
		providers.Clear();
		providers.Add(opponentScoreKey, () =>
		{
			if (GameManager.Instance == null)
			{
				return UNAVAILABLE;
			}
			return GameManager.Instance.AiPlayer.TotalPoints;
		});

		providers.Add(timerKey, () =>
		{
			if (Timer.Instance == null)
			{
				return UNAVAILABLE;
			}
			return Timer.Instance.CurrentGameDuration;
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
			// This runs here because the key fields are set only after deserialization. If Add
			// throws, for example on two equal keys, the map stays partly filled.
			RefillProviders();
		}
		catch (Exception)
		{
			Debug.LogError("Providers not filled correctly!");
		}
	}

	#endregion
}
