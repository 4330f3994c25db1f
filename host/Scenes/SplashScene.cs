/*
 * Builds the splash scene in code: an EventSystem, a canvas holding the SplashScreen with its
 * indicator, consent window, update popup and splash ad, a ConfigLoader and a QuitHandler. The
 * same three config assets are handed both to the screen or ad displayer and to the loader, so all
 * of them refer to the same instances. The loader's OnLoadingEnded calls SplashScreen.Initialize,
 * and the consent window's Accept button calls SplashScreen.LoadGameplay. SplashScreen is created
 * before its children so the consent window can wire Accept to it, and its fields are set only
 * after every child exists.
 */
using Ellavik.Ads;
using Ellavik.Interaction;
using Ellavik.Interaction.BackButton;
using Ellavik.Interaction.GDPR;
using Ellavik.Interaction.PlayerPrefStorageSys;
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using Ellavik.Splash;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;
using UnityEngine.EventSystems;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    /// <summary>
    /// The first scene: splash canvas (SplashScreen with its consent window, update popup and splash
    /// ad), ConfigLoader whose OnLoadingEnded starts the splash, an EventSystem and the quit handler.
    /// </summary>
    public static partial class SplashScene
    {
        public const string Name = "Splash";

        public static void Build()
        {
            var defaults = Asset<DefaultsStorage>(Assets.DefaultsStorage);
            var versioner = Asset<VersionValidator>(Assets.VersionValidator);
            var splashAdConfig = Asset<SplashAdConfig>(Assets.SplashAdConfig);

            // Unity UI delivers pointer clicks to the buttons and toggles below only through an
            // EventSystem in the scene.
            var eventSystem = Root("EventSystem");
            eventSystem.AddComponent<EventSystem>();

            var canvas = Canvas("SplashCanvas");
            var splash = Ui("SplashScreen", canvas);
            // The CanvasGroup is passed to the screen as group, with fadeTime 0.5, so one alpha
            // covers the whole splash and its children.
            var group = Add<CanvasGroup>(splash);
            var screen = Add<SplashScreen>(splash);
            Image(splash, "Background");
            Text(splash, "Title", "Dominoes");
            var indicator = Image(splash, "Indicator", false);
            ((RectTransform)indicator.transform).sizeDelta = new Vector2(120, 120);

            var gdprWindow = ConsentWindow(splash, screen);
            var updatePopup = UpdatePopupObject(splash, versioner);

            var adRect = Ui("SplashAd", splash);
            var fade = Image(adRect, "Fade");
            var adDisplayer = Add<InterstitialDisplayer>(adRect);
            // The ad displayer gets the same SplashAdConfig as the screen and the loader, plus its
            // Fade image at alpha 0.8.
            Set(adDisplayer, "config", splashAdConfig, "fade", fade, "fadeAlpha", 0.8f);

            Set(screen,
                "gdprWindow", gdprWindow,
                "updatePopup", updatePopup,
                "versioner", versioner,
                "indicator", indicator.transform,
                "rotationSpeed", -4f,
                "fadeTime", 0.5f,
                "group", group,
                "splashAdConfig", splashAdConfig,
                "splashAdDisplayer", adDisplayer,
                "countriesWithoutGdprKey", Asset<PlayerPrefKey>(Assets.CountriesWithoutGdprKey),
                "updateSkippedKey", Asset<PlayerPrefKey>(Assets.UpdateSkippedKey));

            var loaderObject = Root("ConfigLoader");
            var loader = loaderObject.AddComponent<ConfigLoader>();
            // Four configs are loaded; the A/B test provider is found by a literal name, not an
            // Assets constant.
            Set(loader, "remotesToLoad", new AbstractConfig[] { defaults, versioner, splashAdConfig, Asset<Ellavik.Analytics.ComponentAnalytics.ABTestGroupProvider>("ABTestGroupProvider") });
            // In this scene Initialize is hooked only to this event, so the splash waits on the
            // loader.
            Listen(loader.OnLoadingEnded, screen, nameof(SplashScreen.Initialize));

            var quit = Root("QuitHandler");
            quit.AddComponent<QuitHandler>();

        }

        /// <summary>The consent window (inactive): terms text, more-info toggle, personalised-ads toggle, accept.</summary>
        private static GameObject ConsentWindow(Transform parent, SplashScreen screen)
        {
            var window = Ui("ConsentWindow", parent, false);
            var terms = Add<TermsAndConditionsWindow>(window);
            // Title starts empty; the terms window receives it as titleText together with the
            // current and updated title strings.
            var title = Tmp(window, "Title", "");
            Tmp(window, "Body", "We show ads to keep this game free. Our partners may use your device's ad id to measure and personalise them.");

            // Details is created hidden and handed to MoreInfoButton as its target, alongside the
            // more and less strings for the button's own label.
            var details = Tmp(window, "Details", "You can change the personalised-ads choice at any time in Settings. Without it you still see ads, but they are not based on your interests.", false);
            var more = Button(window, "MoreInfo", null);
            var moreLabel = Tmp(more.transform, "Label", "");
            var moreInfo = Add<MoreInfoButton>(more);
            Set(moreInfo,
                "moreInfoText", Str("gdpr_more_info"),
                "lessInfoText", Str("gdpr_less_info"),
                "text", moreLabel,
                "myButton", more,
                "target", details.gameObject);

            var ads = Toggle(window, "PersonalisedAds", "Personalised ads", true);
            // The toggle starts on, and AdConsentMediator sits on the toggle itself.
            Add<AdConsentMediator>(ads);

            var accept = Button(window, "Accept", "Accept");
            Listen(accept.onClick, screen, nameof(SplashScreen.LoadGameplay));
            var close = Button(window, "Close", "Close");
            // Close passes false to SetActive on the window, hiding it without going through
            // SplashScreen.
            Listen(close.onClick, window.gameObject, nameof(GameObject.SetActive), false);

            Set(terms,
                "acceptButton", accept.gameObject,
                "closeButton", close.gameObject,
                "currentGdprText", Str("gdpr_title_current"),
                "updatedGdprText", Str("gdpr_title_updated"),
                "titleText", title);
            return window.gameObject;
        }

        /// <summary>The update popup (inactive): message, update, later (normal) and quit (forced) buttons.</summary>
        private static UpdatePopup UpdatePopupObject(Transform parent, VersionValidator versioner)
        {
            var rect = Ui("UpdatePopup", parent, false);
            var popup = Add<UpdatePopup>(rect);
            var message = Tmp(rect, "Message", "");
            var update = Button(rect, "Update", "Update");
            // Each of the three buttons calls its own UpdatePopup method.
            Listen(update.onClick, popup, nameof(UpdatePopup.UpdateClicked));
            var later = Button(rect, "Later", "Later");
            Listen(later.onClick, popup, nameof(UpdatePopup.DismissClicked));
            var quit = Button(rect, "Quit", "Quit");
            Listen(quit.onClick, popup, nameof(UpdatePopup.QuitClicked));
            // Quit is listed only as forced, Later only as normal, and Update in neither list.
            Set(popup,
                "forcedComponents", new[] { quit.gameObject },
                "normalComponents", new[] { later.gameObject },
                "messageField", message,
                "validator", versioner);
            return popup;
        }
    }
}
