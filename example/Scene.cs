/*
 * Builds the whole game scene in code. It clears every root object, then makes an inactive Prefabs
 * holder, a camera and a UIRoot scaled to the screen height. The application object is created
 * inactive, its fields and all the pages are filled in, and only then is it switched on, so its
 * waking code sees a finished scene. Child and Button are the helpers that make every named
 * object. Wait advances time through Time.Step in 1/30 s frames, and Find looks up active objects
 * by name, with an optional "#N" suffix.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.NGUI.MoreGames;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.UI;
using reading.Scripts;
using reading.Scripts.Pages;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The objects that the game's scene holds, with the children and inspector fields that the
    /// code reads (art is blank), started as Unity would start them.
    /// </summary>
    public static partial class Scene
    {
        /// <summary>
        /// The frame length that Wait steps by.
        /// </summary>
        public const float FrameSeconds = 1f / 30;

        /// <summary>Removes whatever an earlier scene left and builds the scene anew, on a phone.</summary>
        public static reading.Scripts.Application Build()
        {
            // Set before anything is built, so every component that starts afterwards sees a
            // mobile platform.
            UnityEngine.Application.isMobilePlatform = true;
            // Only parentless objects are destroyed, because destroying a root takes its children
            // with it. FindObjectsOfTypeAll also returns inactive objects, so the Prefabs holder
            // from an earlier build goes too.
            foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
                if (go.transform.parent == null) Object.DestroyImmediate(go);

            var prefabs = new GameObject("Prefabs");
            // Prefab children stay inactive in the hierarchy while this holder is off. Their
            // components don't start, and Find never returns them.
            prefabs.SetActive(false);
            new GameObject("MainCamera").AddComponent<Camera>();
            var root = new GameObject("UIRoot");
            // Scales the UI so its units fit two world units of height. For a 1080-pixel-high
            // screen the scale is 2/1080, about 0.00185.
            root.transform.localScale = Vector3.one * (2f / Screen.height);

            // Created inactive. Its components wake only when it is activated at the end of Build,
            // after every field below has been assigned.
            var appObject = Child(root, "Application", false);
            var app = appObject.AddComponent<reading.Scripts.Application>();
            app.BackgroundMusic = Resources.Load<AudioClip>("Music/background");
            app.MoreGamesPrefab = MoreGamesPrefab(prefabs);
            app.TextPopUpPrefab = TextPopUpPrefab(prefabs);
            app.FullVersionPromoPrefab = ImagePopUpPrefab(prefabs, "FullVersionPopup", "Buy", "Close");
            app.RealFireworks = new[]
            {
                Child(root, "Fireworks1").AddComponent<ParticleSystem>(), Child(root, "Fireworks2").AddComponent<ParticleSystem>()
            };
            app.PromoNotifyManager = appObject.AddComponent<PromoNotifyManager>();

            var splash = Child(root, "SplashScreen", false).AddComponent<ReadingLoadingSplashScreen>();
            splash.ScaledBackground = Child(splash.gameObject, "Background").transform;
            app.SplashScreen = splash;

            var moreGames = Child(root, "MoreGamesPage", false).AddComponent<MoreGamesPage>();
            HomeButton(moreGames);
            var garage = Garage(root);
            var selectToy = SelectToy(root);
            // The activities are listed in their play order; TryReading, which is activity 2, sits
            // second.
            var activities = new PageBase[]
            {
                LearnToBlend(root), TryReading(root), MakeWords(root, prefabs), Baseball(root, prefabs), MagicForest(root), Rocket(root)
            };
            // The game menu needs the garage, and the garage needs the game menu. The garage is
            // therefore built first and its links are set after the menu exists.
            var gameMenu = GameMenu(root, garage, activities);
            garage.GameMenuPage = gameMenu;
            garage.SelectBlueprintsPage = selectToy;
            selectToy.GameMenuPage = gameMenu;
            app.WorkshopPage = Workshop(root, garage);
            app.MainMenuPage = MainMenu(root, prefabs, moreGames, garage);

            appObject.SetActive(true);
            return app;
        }

        private static MainMenuPage MainMenu(GameObject root, GameObject prefabs, PageBase moreGamesPage, PageBase garagePage)
        {
            var pageObject = Child(root, "MainMenuPage", false);
            var page = pageObject.AddComponent<MainMenuPage>();
            page.PlayButton = Button<UIButtonSimple>(pageObject, "PlayButton");
            page.NextStepButton = Button<UIButtonSimple>(pageObject, "NextStepButton");
            page.FullVersionButton = Button<UIButtonSimple>(pageObject, "FullVersionButton");
            page.RateUsButton = Button<UIButtonLockable>(pageObject, "RateUsButton");
            page.MoreGamesButton = Button<SceneButton>(pageObject, "MoreGamesButton").gameObject;
            // NavigationController is static and read at click time, so the lambda works even
            // though the application has not woken yet during Build.
            page.MoreGamesButton.GetComponent<SceneButton>().Clicked = () =>
                reading.Scripts.Application.NavigationController.NavitageTo(moreGamesPage);
            page.MusicButton = Child(pageObject, "MusicButton").AddComponent<UISprite>();
            // Built by hand like Button, with a sprite, a collider and a SceneButton. The page
            // keeps the sprite rather than the click component.
            page.MusicButton.gameObject.AddComponent<BoxCollider>();
            page.MusicButton.gameObject.AddComponent<SceneButton>().Clicked = page.SwitchBackgroundMusic;
            // Only a sprite, with no collider, so clicks don't reach it.
            page.HomeButton = Child(pageObject, "HomeButton").AddComponent<UISprite>();
            page.GaragePage = garagePage;
            page.NextStepPopupPrefab = ImagePopUpPrefab(prefabs, "NextStepPopup", "Yes", "No");
            return page;
        }

        private static GameObject MoreGamesPrefab(GameObject prefabs)
        {
            var prefab = Child(prefabs, "MoreGames");
            var moreGames = prefab.AddComponent<UIMoreGames>();
            moreGames.ItemsList = Child(prefab, "ItemsList").AddComponent<UIMoreGamesList>();
            return prefab;
        }

        private static GameObject TextPopUpPrefab(GameObject prefabs)
        {
            var prefab = Child(prefabs, "TextPopup");
            var popUp = prefab.AddComponent<TextPopUp>();
            popUp.Background = prefab.AddComponent<UISprite>();
            popUp.TitleLabel = Child(prefab, "Title").AddComponent<UILabel>();
            popUp.MessageLabel = Child(prefab, "Message").AddComponent<UILabel>();
            popUp.OkButton = Button<UIButtonSimple>(prefab, "OkButton").gameObject;
            popUp.OkButtonLabel = Child(popUp.OkButton, "Label").AddComponent<UILabel>();
            popUp.CancelButton = Button<UIButtonSimple>(prefab, "CancelButton").gameObject;
            popUp.CancelButtonLabel = Child(popUp.CancelButton, "Label").AddComponent<UILabel>();
            return prefab;
        }

        private static GameObject ImagePopUpPrefab(GameObject prefabs, string name, string yes, string cancel)
        {
            var prefab = Child(prefabs, name);
            var popUp = prefab.AddComponent<SimpleImagePopUp>();
            // Button names come from the arguments, so "Buy" and "Close" give BuyButton and
            // CloseButton.
            popUp.YesButton = Button<UIButtonLockable>(prefab, yes + "Button");
            popUp.CancelButton = Button<UIButtonSimple>(prefab, cancel + "Button");
            return prefab;
        }

        /// <summary>
        /// Makes a clickable child that carries a sprite, a box collider and a T, and returns the
        /// T.
        /// </summary>
        private static T Button<T>(GameObject parent, string name) where T : Component
        {
            var button = Child(parent, name);
            button.AddComponent<UISprite>();
            button.AddComponent<BoxCollider>();
            return button.AddComponent<T>();
        }

        /// <summary>
        /// The active flag is set before parenting. An inactive child stays off however its parent
        /// is set.
        /// </summary>
        private static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var child = new GameObject(name);
            child.SetActive(active);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>Runs frames of 1/30 s for the given time.</summary>
        public static void Wait(float seconds)
        {
            // The 1e-4 margin stops float rounding in the running sum from adding a frame. A
            // partial frame still counts as a whole one: Wait(0.1f) runs three frames, and
            // Wait(0.05f) runs two.
            for (float t = 0; t < seconds - 1e-4f; t += FrameSeconds) Time.Step(FrameSeconds);
        }

        /// <summary>The active object with that name, the newest first; NAME#N is the Nth, oldest first.</summary>
        public static GameObject Find(string name)
        {
            // "Corner#2" splits into the name "Corner" and the index 2, which selects the second
            // match.
            var parts = name.Split('#');
            var found = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Cast<GameObject>()
                .Where(go => go.name == parts[0] && go.activeInHierarchy);
            // A suffix that isn't a number makes int.Parse throw. An index of 0, or one past the
            // number of matches, gives null.
            return parts.Length == 1 ? found.LastOrDefault() : found.ElementAtOrDefault(int.Parse(parts[1]) - 1);
        }
    }
}
