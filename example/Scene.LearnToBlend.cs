/*
 * Builds the blending activity's page: a bridge holding three letter tiles and Tommy, who walks
 * between two marker points, an airplane crossing the top, three mode buttons and the walking
 * sounds. Each button's click goes straight to a page method, so a tap on NextTaskButton or on a
 * mode button through Host calls NextTask or one of the mode handlers. The page itself comes from
 * Activity, with its progress bar, its Home button and its hidden Cheat button.
 */
using Assets.CyneTec.Unity3D.HandHint.Tap;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using reading.Scripts.Models.LearnToBlend;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>Activity 1: Tommy, the bridge with the word's letters, the mode buttons and the airplane.</summary>
    public static partial class Scene
    {
        /// <summary>A word's three letter tiles side by side, Letter1 to Letter3.</summary>
        private static Letter[] Letters(GameObject parent)
        {
            var letters = new Letter[3];
            for (int i = 0; i < 3; i++)
            {
                letters[i] = Button<Letter>(parent, "Letter" + (i + 1));
                // With i from 0 to 2, the tiles sit at x -250, 0 and 250, centred on the bridge.
                letters[i].transform.localPosition = new Vector3(250 * (i - 1), 0);
                // One widget serves as both the letter and the background, 160 square.
                letters[i].LetterWidget = letters[i].BackgroundWidget = letters[i].GetComponent<UIWidget>();
                letters[i].LetterWidget.width = letters[i].LetterWidget.height = 160;
            }
            return letters;
        }

        private static LearnToBlendPage LearnToBlend(GameObject root)
        {
            var page = Activity<LearnToBlendPage>(root, "LearnToBlendPage");
            page.NavigationControls = Child(page.gameObject, "NavigationControls");
            page.NextTaskButton = Button<SceneButton>(page.NavigationControls, "NextTaskButton").gameObject;
            page.NextTaskButton.GetComponent<SceneButton>().Clicked = page.NextTask;

            var bridge = Child(page.gameObject, "Bridge");
            page.Letters = Letters(bridge);
            var turtle = Button<Turtle>(bridge, "Tommy");
            turtle.gameObject.AddComponent<Animator>();
            turtle.EavesAnimator = Child(turtle.gameObject, "Eyes").AddComponent<Animator>();
            turtle.InitialPositionPoint = Child(bridge, "InitialPosition");
            // The markers at x -700 and 700 put Tommy's start and goal at the two ends of the
            // bridge, beyond the outer tiles at -250 and 250.
            turtle.InitialPositionPoint.transform.localPosition = new Vector3(-700, 0);
            turtle.TargetPositionPoint = Child(bridge, "TargetPosition");
            turtle.TargetPositionPoint.transform.localPosition = new Vector3(700, 0);
            page.Turtle = turtle;

            var airplane = Button<Airplane>(page.gameObject, "Airplane");
            airplane.StartPosition = new Vector3(-1400, 500);
            airplane.CenterPosition = new Vector3(0, 400);
            airplane.EndPosition = new Vector3(1400, 500);
            airplane.ItemTexture = Child(airplane.gameObject, "Item").AddComponent<UITexture>();
            page.Airplane = airplane;

            var modes = Child(page.gameObject, "ModeButtons");
            modes.transform.localPosition = new Vector3(0, -600);
            var modeNames = new[] {"Cane", "Sneakers", "Skateboard"};
            // These line up by index with modeNames: Cane calls SlowModeChecked, Sneakers calls
            // NormalModeChecked and Skateboard calls FastModeChecked. Reordering one array without
            // the other swaps the modes.
            var checkedActions = new System.Action[] {page.SlowModeChecked, page.NormalModeChecked, page.FastModeChecked};
            page.ModeButtons = new UIModeButton[3];
            for (int i = 0; i < 3; i++)
            {
                var button = Button<UIModeButton>(modes, modeNames[i] + "Button");
                // The buttons sit at x -300, 0 and 300 in a row placed 600 below the page.
                button.transform.localPosition = new Vector3(300 * (i - 1), 0);
                button.Widget = Child(button.gameObject, "Icon").AddComponent<UISprite>();
                button.WhiteSprite = Child(button.gameObject, "Pressed", false);
                // The display name is also the ModeType member name, and Enum.Parse throws
                // ArgumentException for any name here that has no matching member.
                button.ModeType = (ModeType) System.Enum.Parse(typeof(ModeType), modeNames[i]);
                button.GrayscaleMaterial = new Material();
                button.gameObject.AddComponent<SceneButton>().Clicked = checkedActions[i];
                page.ModeButtons[i] = button;
            }
            page.WalkWithoutShoesSound = Resources.Load<AudioClip>("SoundEffects/act1/walk_without_shoes");
            page.WalkInShoesSound = Resources.Load<AudioClip>("SoundEffects/act1/walk_in_shoes");
            page.ScateboardingSound = Resources.Load<AudioClip>("SoundEffects/act1/skateboarding");
            page.HandHint = Hand<TapHandHint>(page.gameObject);
            return page;
        }
    }
}
