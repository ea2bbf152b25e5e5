/*
 * Builds the baseball activity's page in code and wires every field its components read: a ball
 * template under the prefabs object for the generator to copy, Tommy with his arms and their hit
 * collider, the scoreboard and a tap hint. The page comes from Activity, so it also gets the
 * progress bar and the Home and Cheat buttons.
 */
using Assets.CyneTec.Unity3D.HandHint.Tap;
using NGUI.Scripts.UI;
using reading.Scripts.Models.Baseball;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>Activity 4: Tommy at bat, the pitched balls and the scoreboard.</summary>
    public static partial class Scene
    {
        private static BaseballPage Baseball(GameObject root, GameObject prefabs)
        {
            var page = Activity<BaseballPage>(root, "BaseballPage");
            var ball = Button<Ball2D>(prefabs, "Ball");
            // The ball moves toward negative x, from the generator at x 600 toward Tommy's game
            // position at x -600.
            ball.Velocity = new Vector3(-300, 0);
            ball.WordLabel = Child(ball.gameObject, "Word").AddComponent<UILabel>();
            page.BallsGenerator = Child(page.gameObject, "BallsGenerator").AddComponent<BallsGenerator>();
            page.BallsGenerator.transform.localPosition = new Vector3(600, 0);
            page.BallsGenerator.BallPrefab = ball.gameObject;

            var tommyObject = Child(page.gameObject, "Tommy");
            tommyObject.AddComponent<UISprite>();
            var tommy = tommyObject.AddComponent<BaseballTommy>();
            tommy.InitialPosition = new Vector3(-1300, -300);
            tommy.TommyGameLocalPositionX = -600;
            tommy.Animator = tommyObject.AddComponent<Animator>();
            var arms = Child(tommyObject, "Arms");
            arms.AddComponent<UISprite>();
            tommy.Arms = arms.AddComponent<BaseballTommyArms>();
            tommy.Arms.ColliderForHit = Child(arms, "ColliderForHit");
            tommy.Arms.ColliderForHit.AddComponent<Collider2D>();
            tommy.ArmsAnimator = arms.AddComponent<Animator>();
            // The Hit animation raises HalfOfHit at 0.3 and HitCompleted at 0.6, so the middle of
            // the swing always comes first.
            tommy.ArmsAnimator.AddEvent("Hit", 0.3f, "HalfOfHit");
            tommy.ArmsAnimator.AddEvent("Hit", 0.6f, "HitCompleted");
            page.Tommy = tommy;

            page.ScoreboardLabel = Child(page.gameObject, "Scoreboard").AddComponent<UILabel>();
            page.ScoreboardLabel.height = 120;
            page.HandHint = Hand<TapHandHint>(page.gameObject);
            // This reads the generator's world position, so it must come after the localPosition
            // set above. The hint runs from a point 0.2 right and 0.2 down onto the spot where the
            // balls start.
            page.HandHint.From = page.BallsGenerator.transform.position + new Vector3(0.2f, -0.2f);
            page.HandHint.To = page.BallsGenerator.transform.position;
            return page;
        }
    }
}
