/*
 * Builds the magic forest activity's page: a hidden wizard, four pots along the bottom, four rocks
 * with letters along the top, and a cauldron with its spin controllers and two pouring points.
 * Pots and rocks are made in the same loop, so Pots[i] and Rocks[i] share an index and pot i takes
 * PotTypes[i]. The reward threshold is written by reflection through typeof(RewardablePageBase),
 * because GetField on a derived type does not return a base class's private fields. If that field
 * is renamed, GetField returns null and SetValue throws.
 */
using System.Reflection;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using reading.Scripts.Models.MagicForest;
using reading.Scripts.Models.MagicForest.DebugTool;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>Activity 5: the wizard, the four pots, the rocks with letters and the cauldron.</summary>
    public static partial class Scene
    {
        private static readonly PotType[] PotTypes = {PotType.Purple, PotType.Pink, PotType.Yellow, PotType.Blue};

        private static MagicForestPage MagicForest(GameObject root)
        {
            var page = Activity<MagicForestPage>(root, "MagicForestPage");
            // As the inspector sets it: a cycle is the four pots of a round.
            typeof(RewardablePageBase).GetField("PassedLevelsForReward", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, 4);

            var wizard = Child(page.gameObject, "Wizard", false);
            page.Tommy = wizard.AddComponent<Wizard>();
            page.Tommy.Widget = wizard.AddComponent<UISprite>();
            page.HintHand = Hand<DragHandHint>(page.gameObject);

            page.Pots = new Pot[4];
            page.Rocks = new Rock[4];
            for (int i = 0; i < 4; i++)
            {
                var pot = Button<Pot>(page.gameObject, "Pot" + (i + 1));
                // The pots sit at x -800, -450, 450 and 800; the outer two sit higher, at y -300,
                // and the inner two at y -450.
                pot.transform.localPosition = new Vector3(new[] {-800, -450, 450, 800}[i], i == 0 || i == 3 ? -300 : -450);
                pot.Type = PotTypes[i];
                pot.LabelContainer = Child(pot.gameObject, "Label");
                pot.WordLabel = Child(pot.LabelContainer, "Word").AddComponent<UILabel>();
                pot.Bubbles = Child(pot.gameObject, "Bubbles", false);
                page.Pots[i] = pot;

                var rock = Button<Rock>(page.gameObject, "Rock" + (i + 1));
                // The rocks form a row at y 550, at x -450, -150, 150 and 450, 300 apart.
                rock.transform.localPosition = new Vector3(300 * i - 450, 550);
                rock.LetterLabel = Child(rock.gameObject, "Letter").AddComponent<UILabel>();
                page.Rocks[i] = rock;
            }

            var cauldronObject = Child(page.gameObject, "Cauldron");
            var cauldronWidget = cauldronObject.AddComponent<UISprite>();
            cauldronWidget.width = 400;
            cauldronWidget.height = 300;
            var soup = cauldronObject.AddComponent<Animator>();
            // During StartSpin, the cauldron's animator raises StopSpin at 3.
            soup.AddEvent("StartSpin", 3f, "StopSpin");
            page.Cauldron = cauldronObject.AddComponent<Cauldron>();
            page.Cauldron.WordLabel = Child(cauldronObject, "Word").AddComponent<UILabel>();
            page.Cauldron.SpinControllers = new RuntimeAnimatorController[5];
            // Five controllers, indexed 0 to 4, are each named Spin followed by the PotType
            // formatting of their index.
            for (int i = 0; i < 5; i++) page.Cauldron.SpinControllers[i] = new RuntimeAnimatorController {name = "Spin" + (PotType) i};

            page.PouringRegion = Child(page.gameObject, "PouringRegion").AddComponent<EllipseArea>();
            page.PouringPointLeft = Child(page.gameObject, "PouringPointLeft").transform;
            // The two pouring points mirror each other at x -250 and 250, both 250 above the page.
            page.PouringPointLeft.localPosition = new Vector3(-250, 250);
            page.PouringPointRight = Child(page.gameObject, "PouringPointRight").transform;
            page.PouringPointRight.localPosition = new Vector3(250, 250);
            page.BackgroundForestSound = Resources.Load<AudioClip>("SoundEffects/act5/forest");
            return page;
        }
    }
}
