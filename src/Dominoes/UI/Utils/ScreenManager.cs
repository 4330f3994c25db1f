/*
 * Tracks screen orientation and a mobile or tablet size class in static fields that other
 * components read, and follows the Android auto-rotate setting. Awake records the current screen
 * and device orientation and applies the rotation setting; OnEnable then classifies the screen.
 * Each frame, Update polls both orientations. A new device orientation re-reads the setting. A new
 * screen orientation recomputes currentOrientation and screenType and raises OnOrientationChanged.
 * ChangeOrientation lets other code force the same recomputation.
 */
using System;
using UnityEngine;

namespace Dominoes.UI.Utils
{
    public class ScreenManager : MonoBehaviour
    {
        public enum Orientation
        {
            PORTRAIT,
            LANDSCAPE,
            ANY
        }

        public enum ScreenType
        {
            MOBILE,
            TABLET,
            ANY
        }

        private const float TABLET_MIN_SCREEN_SIZE = 7.0f;

        /// <summary>
        /// Static, so every instance shares them, and readers see whatever the last recomputation
        /// set.
        /// </summary>
        public static ScreenType screenType;
        public static Orientation currentOrientation;

        public static event Action<Orientation> OnOrientationChanged;

        private static Canvas canvas;
        private static ScreenOrientation lastScreenOrientation = ScreenOrientation.Portrait;
        private static DeviceOrientation oldDeviceOrientation = DeviceOrientation.Portrait;

        private void Awake()
        {
            canvas = GetComponentInParent<Canvas>();
            lastScreenOrientation = Screen.orientation;
            oldDeviceOrientation = Input.deviceOrientation;

            SetAutorotate();
        }

        private void OnEnable()
        {
            SetOrientationResolution();
        }

        [ContextMenu("Update Orientation")]
        private static void SetOrientationResolution()
        {
            // Only the two landscape values count as landscape. Any other screen orientation,
            // including upside-down portrait, is treated as portrait.
            if (lastScreenOrientation == ScreenOrientation.LandscapeRight || lastScreenOrientation == ScreenOrientation.LandscapeLeft) //Landscape (both sides)
            {
                currentOrientation = Orientation.LANDSCAPE;
            }
            else //Portrait
            {
                currentOrientation = Orientation.PORTRAIT;
            }

            screenType = GetScreenTypeFromScreenSize();

            // Raised only when there are subscribers. It is raised on every recomputation,
            // including those from OnEnable and ChangeOrientation when the orientation has not
            // changed.
            if (OnOrientationChanged != null)
                OnOrientationChanged(currentOrientation);
        }

        void Update()
        {
            // The setting is re-read on each device turn, so toggling auto-rotate in the system
            // settings is picked up at the next change in device orientation.
            if (Input.deviceOrientation != oldDeviceOrientation)
            {
                oldDeviceOrientation = Input.deviceOrientation;
                SetAutorotate();
            }

            // Comparing against the stored value makes the recomputation run once per actual
            // screen orientation change, not every frame.
            if (lastScreenOrientation != Screen.orientation)
            {
                lastScreenOrientation = Screen.orientation;
                SetOrientationResolution();
            }
        }

        /// <summary>
        /// Reads Android's system accelerometer_rotation setting through JNI, with 0 if it is
        /// absent, and opens all four autorotate directions only when it is 1. With rotation on, it
        /// sets Screen.orientation directly to the device's physical orientation so the screen
        /// turns at once; flat or unknown poses leave it alone. With rotation off, the screen is
        /// locked to portrait. The using blocks release the Java references.
        /// </summary>
        private void SetAutorotate()
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject obj_Resolver = obj_Activity.Call<AndroidJavaObject>("getContentResolver"))
            using (AndroidJavaClass cls_Settings = new AndroidJavaClass("android.provider.Settings$System"))
            {
                int accelerometerRotation = cls_Settings.CallStatic<int>("getInt", obj_Resolver, "accelerometer_rotation", 0);
                Debug.Log("accelerometer_rotation = " + accelerometerRotation);

                Screen.autorotateToLandscapeLeft = accelerometerRotation == 1;
                Screen.autorotateToLandscapeRight = accelerometerRotation == 1;
                Screen.autorotateToPortrait = accelerometerRotation == 1;
                Screen.autorotateToPortraitUpsideDown = accelerometerRotation == 1;

                if (accelerometerRotation == 1) //Phone orientation auto rotation settings are ON
                {
                    switch (Input.deviceOrientation) //If phone currently auto-rotated, use the screen orientation to get an immediate result
                    {
                        case DeviceOrientation.Unknown:
                        case DeviceOrientation.FaceDown:
                        case DeviceOrientation.FaceUp: break;
                        case DeviceOrientation.Portrait:
                            Screen.orientation = ScreenOrientation.Portrait;
                            break;
                        case DeviceOrientation.PortraitUpsideDown:
                            Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                            break;
                        case DeviceOrientation.LandscapeLeft:
                            Screen.orientation = ScreenOrientation.LandscapeLeft;
                            break;
                        case DeviceOrientation.LandscapeRight:
                            Screen.orientation = ScreenOrientation.LandscapeRight;
                            break;
                    }
                }
                else //Phone orientation auto rotation settings are OFF
                {
                    Screen.orientation = ScreenOrientation.Portrait;
                }
            }
        }

        public static void ChangeOrientation()
        {
            SetOrientationResolution();
        }

        private static ScreenType GetScreenTypeFromScreenSize()
        {
            // Computes the diagonal in inches from pixels over dpi. For example, 1080×1920 at 440
            // dpi is about 2.45 by 4.36 inches, a 5.0-inch diagonal, so MOBILE. 1536×2048 at 264
            // dpi gives about 9.7 inches, so TABLET. A diagonal of exactly 7.0 counts as MOBILE.
            float width = Screen.width / Screen.dpi;
            float height = Screen.height / Screen.dpi;

            if (Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2)) > TABLET_MIN_SCREEN_SIZE)
            {
                return ScreenType.TABLET;
            }
            else
            {
                return ScreenType.MOBILE;
            }
        }
    }
}
