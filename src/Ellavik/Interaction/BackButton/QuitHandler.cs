using UnityEngine;

namespace Ellavik.Interaction.BackButton
{
	public class QuitHandler : BackButtonHandler
	{
		private static void Quit()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using (var playerObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// The activity is only moved to the background, not finished; other platforms do
					// nothing.
					playerObject.Call<bool>("moveTaskToBack", true);
				}
			}
		}
		
		protected override void HandleBackButtonClicked()
		{
			Quit();
		}
	}
}
