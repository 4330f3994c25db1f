/*
 * Contract exposing a read-only BlockAd flag and an OnStateChanged event whose handlers receive a
 * bool.
 */
using System;

namespace Ellavik.Ads
{
	public interface IAdBlocker
	{
		bool BlockAd { get; }
		event Action<bool> OnStateChanged;
	}
}
