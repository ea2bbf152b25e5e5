using System;
using System.Globalization;
using System.Linq;
using Assets.CyneTec.Unity3D.Pages;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The player's input, one line a command, as NGUI would deliver a phone's touches:
    /// tap NAME, drag NAME X Y, drop NAME TARGET, touch X Y [X Y ...], wait SECONDS, show (the page
    /// and its active objects but the transparent ones). NAME#N is the Nth active object of that
    /// name, oldest first.
    /// </summary>
    public static class Host
    {
        private const int DragSteps = 10;

        public static void Execute(string line)
        {
            var words = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            switch (words[0])
            {
                case "tap":
                    var tapped = Touchable(words[1]);
                    if (tapped == null) return;
                    PutFinger(tapped.transform.position);
                    tapped.SendMessage("OnPress", true);
                    Time.Step(Scene.FrameSeconds);
                    Input.touches = new Touch[0];
                    tapped.SendMessage("OnPress", false);
                    tapped.SendMessage("OnClick");
                    break;
                case "drag":
                    Drag(words[1], new Vector3(Number(words[2]), Number(words[3])), null);
                    break;
                case "drop":
                    var target = Scene.Find(words[2]);
                    if (target == null) Console.WriteLine("No active object named " + words[2]);
                    else Drag(words[1], target.transform.position, target);
                    break;
                case "touch":
                    Input.touches = Enumerable.Range(0, (words.Length - 1) / 2)
                        .Select(i => new Touch {position = new Vector2(Number(words[2 * i + 1]), Number(words[2 * i + 2]))}).ToArray();
                    Time.Step(Scene.FrameSeconds);
                    Input.touches = new Touch[0];
                    break;
                case "wait":
                    Scene.Wait(Number(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>The named active object, if it has an enabled collider to take touches.</summary>
        private static GameObject Touchable(string name)
        {
            var go = Scene.Find(name);
            if (go == null) Console.WriteLine("No active object named " + name);
            else if (go.GetComponent<Collider>() == null || !go.GetComponent<Collider>().enabled)
            {
                Console.WriteLine(name + " does not take touches now");
                return null;
            }
            return go;
        }

        /// <summary>
        /// The finger goes from the object to the point in steps; the object gets each step's
        /// delta, and the mouse position and the one touch follow the finger in screen pixels.
        /// Released, the object gets OnPress(false), then the target OnDrop.
        /// </summary>
        private static void Drag(string name, Vector3 to, GameObject dropTarget)
        {
            var dragged = Touchable(name);
            if (dragged == null) return;
            var finger = dragged.transform.position;
            PutFinger(finger);
            dragged.SendMessage("OnPress", true);
            Time.Step(Scene.FrameSeconds);
            for (int step = 0; step < DragSteps; step++)
            {
                var delta = (to - finger) * (1f / (DragSteps - step));
                finger += delta;
                PutFinger(finger);
                dragged.SendMessage("OnDrag", (Vector2) delta);
                Time.Step(Scene.FrameSeconds);
            }
            Input.touches = new Touch[0];
            dragged.SendMessage("OnPress", false);
            if (dropTarget != null) dropTarget.SendMessage("OnDrop", dragged);
            Time.Step(Scene.FrameSeconds);
        }

        private static void PutFinger(Vector3 world)
        {
            Input.mousePosition = ToScreen(world);
            Input.touches = new[] {new Touch {position = Input.mousePosition}};
        }

        private static Vector3 ToScreen(Vector3 world)
        {
            var camera = Camera.main;
            float pixelsPerUnit = Screen.height / (2 * camera.orthographicSize);
            return new Vector3(Screen.width / 2f + world.x * pixelsPerUnit, Screen.height / 2f + world.y * pixelsPerUnit);
        }

        private static void Show()
        {
            var page = NavigationControllerBase.Pages.ElementAtOrDefault(NavigationControllerBase.CurrentPageIndex);
            Console.WriteLine("Page: " + (page == null ? "(none)" : page.name));
            if (page == null) return;
            var names = page.gameObject.GetComponentsInChildren<Transform>(false)
                .Where(t => t != page.transform && (t.GetComponent<UIWidget>() == null || t.GetComponent<UIWidget>().alpha > 0))
                .Select(t => t.name);
            Console.WriteLine("Active: " + string.Join(", ", names));
        }
    }
}
