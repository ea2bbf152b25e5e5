/*
 * Builds the rocket activity's page. A rocket panel holds its base, the assembled image, three
 * draggable parts with their place markers, four crumbles, the ignition, smoke, sounds and a time
 * bar; the page adds three letter tiles and a drag hint. Parts and place markers are made in the
 * same loop, so Parts[i] belongs with PlacesParts[i]. The crumbling animation sends
 * CrumblesHasAppeared back to the rocket's own object.
 */
using Assets.CyneTec.Unity3D.HandHint.Drag;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using reading.Scripts.Models.Rocket;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>Activity 6: the rocket with its parts, crumbles, ignition and time bar, and the letter tiles.</summary>
    public static partial class Scene
    {
        private static RocketPage Rocket(GameObject root)
        {
            var page = Activity<RocketPage>(root, "RocketPage");
            page.Background = Child(page.gameObject, "Background").AddComponent<UISprite>();

            var rocketObject = Child(page.gameObject, "Rocket");
            rocketObject.AddComponent<UIPanel>();
            rocketObject.AddComponent<Rigidbody2D>();
            var rocket = rocketObject.AddComponent<Rocket>();
            rocket.Base = Child(rocketObject, "Base").AddComponent<UITexture>();
            rocket.Base.transform.localPosition = new Vector3(0, -450);
            rocket.Assembled = Child(rocketObject, "Assembled").AddComponent<UITexture>();
            rocket.Parts = new RocketPart[3];
            rocket.PlacesParts = new UIWidget[3];
            for (int i = 0; i < 3; i++)
            {
                rocket.PlacesParts[i] = Child(rocketObject, "Place" + (i + 1)).AddComponent<UIWidget>();
                var part = Child(rocketObject, "RocketPart" + (i + 1));
                // Part 1 starts at (-700, -150), part 2 at (700, -150) and part 3 at (700, 350).
                part.transform.localPosition = new Vector3(i == 0 ? -700 : 700, i == 2 ? 350 : -150);
                part.AddComponent<UITexture>();
                // The BoxCollider is what lets Host's drag pick up a part, since Touchable refuses
                // any object without an enabled collider.
                part.AddComponent<BoxCollider>();
                rocket.Parts[i] = part.AddComponent<RocketPart>();
                rocket.Parts[i].WordLabel = Child(part, "Word").AddComponent<UILabel>();
            }
            rocket.CrumbleBase = Child(rocketObject, "CrumbleBase");
            rocket.CrumbleParts = new UITexture[4];
            for (int i = 0; i < 4; i++)
            {
                var crumble = Child(rocket.CrumbleBase, "Crumble" + (i + 1));
                // Each crumble gets its own Rigidbody2D, separate from the rocket's, along with an
                // anchor and its texture, all under CrumbleBase.
                crumble.AddComponent<Rigidbody2D>();
                crumble.AddComponent<UIAnchor>();
                rocket.CrumbleParts[i] = crumble.AddComponent<UITexture>();
            }
            rocket.Ignition = Child(rocketObject, "Ignition").AddComponent<Ignition>();
            rocket.SmokeParticle = Child(rocketObject, "Smoke").AddComponent<ParticleSystem>();
            rocket.CrashSound = Resources.Load<AudioClip>("SoundEffects/act6/crash");
            rocket.EngineStartSound = Resources.Load<AudioClip>("SoundEffects/act6/engine_start");
            rocket.LaunchSound = Resources.Load<AudioClip>("SoundEffects/act6/launch");
            rocket.AssemblePartSound = Resources.Load<AudioClip>("SoundEffects/act6/assemble_part");
            rocket.EngineWorkingSound = Resources.Load<AudioClip>("SoundEffects/act6/engine_working");
            var timeBar = Child(page.gameObject, "TimeBar");
            timeBar.transform.localPosition = new Vector3(-900, 0);
            rocket.TimeBar = timeBar.AddComponent<TimeBar>();
            // The bar's UIProgressBar lives on the child named Bar, while its sprite sits on the
            // TimeBar object itself, at x -900.
            rocket.TimeBar.ProgressBar = Child(timeBar, "Bar").AddComponent<UIProgressBar>();
            rocket.TimeBar.BarSprite = timeBar.AddComponent<UISprite>();
            rocket.TimeBar.TimerStopSound = Resources.Load<AudioClip>("SoundEffects/act6/timer_stop");
            var crumbling = rocketObject.AddComponent<Animator>();
            // StartCrumble raises CrumblesHasAppeared at 1.5 on the rocket's object, where the
            // Rocket component is there to receive it.
            crumbling.AddEvent("StartCrumble", 1.5f, "CrumblesHasAppeared");
            page.Rocket = rocket;

            page.ConstructorsPanelLetters = new DraggableLetter[3];
            for (int i = 0; i < 3; i++)
            {
                var letter = Button<DraggableLetter>(page.gameObject, "LetterTile" + (i + 1));
                // The tiles sit in a row at y -650, at x -250, 0 and 250.
                letter.transform.localPosition = new Vector3(250 * (i - 1), -650);
                letter.LetterLabel = Child(letter.gameObject, "Letter").AddComponent<UILabel>();
                page.ConstructorsPanelLetters[i] = letter;
            }
            page.HintHand = Hand<DragHandHint>(page.gameObject);
            return page;
        }
    }
}
