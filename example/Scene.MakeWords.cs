/*
 * Builds the word-making activity's page: a canvas that flips between two pictures, a clipped row
 * for the letter cubes, a submit button, a 3D camera and two hints. The cube template is made once
 * under the prefabs object and given to the page as Cube3DPrefab. Both pictures and the submit
 * button route their clicks to page methods, and animation events on the canvas and the cube's
 * tween call back by message name.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.HandHint.Swipe;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using NGUI.Scripts.Internal;
using NGUI.Scripts.Tweening;
using NGUI.Scripts.UI;
using reading.Scripts.Models.MakeWords;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>Activity 3: the picture on its page-flipping canvas and the letter cubes.</summary>
    public static partial class Scene
    {
        private static MakeWordsPage MakeWords(GameObject root, GameObject prefabs)
        {
            var page = Activity<MakeWordsPage>(root, "MakeWordsPage");
            page.Cube3DPrefab = Cube3DPrefab(prefabs);
            page.CubesAtlas = page.gameObject.AddComponent<UIAtlas>();

            var canvasObject = Child(page.gameObject, "Canvas");
            canvasObject.transform.localPosition = new Vector3(0, 250);
            canvasObject.AddComponent<UIWidget>().height = 500;
            var canvas = canvasObject.AddComponent<Canvas>();
            canvas.Sheet = Child(canvasObject, "Sheet");
            canvas.ThingPanel = Child(canvasObject, "ThingPanel").AddComponent<UIPanel>();
            canvas.ThingPanelAssistant = Child(canvasObject, "ThingPanelAssistant").AddComponent<UIPanel>();
            // Picture and NextPicture sit on separate panels, and a tap on either one calls
            // OnTapTaskImage.
            canvas.ThingPicture = Picture(canvas.ThingPanel.gameObject, "Picture", page);
            canvas.ThingPictureAssistant = Picture(canvas.ThingPanelAssistant.gameObject, "NextPicture", page);
            var flip = canvasObject.AddComponent<Animator>();
            // During StartFlip, PlaySound comes at 0.1 and OnFlippingFinished at 1, so the sound
            // always starts before the flip reports its end.
            flip.AddEvent("StartFlip", 0.1f, "PlaySound");
            flip.AddEvent("StartFlip", 1f, "OnFlippingFinished");
            page.Canvas = canvas;

            var panel = Child(page.gameObject, "CubesPanel").AddComponent<UIPanel>();
            // The 700 by 200 clip region matches the Cubes widget below, so cubes outside that box
            // are clipped.
            panel.baseClipRegion = new Vector4(0, 0, 700, 200);
            page.CubeContainerWidget = Child(panel.gameObject, "Cubes").AddComponent<UIWidget>();
            page.CubeContainerWidget.width = 700;
            page.CubeContainerWidget.height = 200;
            panel.transform.localPosition = new Vector3(0, -450);
            // The page stores the button's BoxCollider, which is also what Host's Touchable checks
            // before it lets a tap through.
            page.SubmitButton = Button<SceneButton>(page.gameObject, "SubmitButton").GetComponent<BoxCollider>();
            page.SubmitButton.GetComponent<SceneButton>().Clicked = page.OnTapSubmitAnswer;
            page.SubmitButton.transform.localPosition = new Vector3(800, -450);
            page.Camera3D = Child(page.gameObject, "Camera3D").AddComponent<Camera>();
            page.TapHandHint = Hand<TapHandHint>(page.gameObject);
            page.CubeSwipeHintHand = Hand<SwipeHandHint>(page.gameObject);
            return page;
        }

        private static UITexture Picture(GameObject panel, string name, MakeWordsPage page)
        {
            var picture = Button<SceneButton>(panel, name);
            picture.Clicked = page.OnTapTaskImage;
            // DestroyImmediate removes the sprite right away rather than at the end of the frame,
            // so the UITexture added next is the only widget on the object.
            Object.DestroyImmediate(picture.GetComponent<UISprite>());
            return picture.gameObject.AddComponent<UITexture>();
        }

        /// <summary>A letter cube: six sprite faces on two rotation pivots, and the pulse that reports its end.</summary>
        private static GameObject Cube3DPrefab(GameObject prefabs)
        {
            var prefab = Child(prefabs, "Cube");
            prefab.AddComponent<BoxCollider>();
            var cube = prefab.AddComponent<Cube3D>();
            cube.ObjectForYRotation = Child(prefab, "RotationY").transform;
            cube.ObjectForXRotation = Child(cube.ObjectForYRotation.gameObject, "RotationX").transform;
            var faces = new[] {"Front", "Back", "Top", "Bottom", "Right", "Left"}
                .Select(face => (UIWidget) Child(cube.ObjectForXRotation.gameObject, face + "Face").AddComponent<UISprite>()).ToArray();
            cube.FrontFace = faces[0];
            cube.BackFace = faces[1];
            cube.TopFace = faces[2];
            cube.BottomFace = faces[3];
            cube.RightFace = faces[4];
            cube.LeftFace = faces[5];
            var pulse = cube.ObjectForXRotation.gameObject.AddComponent<TweenScale>();
            pulse.to = 1.2f * Vector3.one;
            pulse.duration = 0.3f;
            // The tween scales the X-rotation pivot up to 1.2 over 0.3. It reports to the root
            // that holds Cube3D, so the ScaleAnimationFinished message reaches the cube component
            // and not the pivot.
            pulse.eventReceiver = prefab;
            pulse.callWhenFinished = "ScaleAnimationFinished";
            return prefab;
        }
    }
}
