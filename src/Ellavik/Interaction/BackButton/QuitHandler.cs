/*
 * On Android the back key sends the app's activity to the background through moveTaskToBack
 * instead of closing it; elsewhere the handler does nothing.
 */
using UnityEngine;

namespace Ellavik.Interaction.BackButton
{
	public class QuitHandler : BackButtonHandler
	{
		private static void Quit()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					activity.Call<bool>("moveTaskToBack", true);
				}
			}
		}
		
		protected override void HandleBackButtonClicked()
		{
			Quit();
		}
	}
}
