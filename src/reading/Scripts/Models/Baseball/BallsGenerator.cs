/*
 * Creates word balls from BallPrefab as children of this object, and destroys every Ball2D found
 * beneath it, inactive ones included.
 */
using NGUI.Scripts.Internal;
using UnityEngine;

namespace reading.Scripts.Models.Baseball
{
    /// <summary>Pitches balls, cloned from BallPrefab, from its own position.</summary>
    public class BallsGenerator : MonoBehaviour
    {
        public GameObject BallPrefab;

        public Ball2D PushBall(string word)
        {
            // AddChild puts the clone under this object, so RemoveAllBalls finds it; the prefab
            // needs a Ball2D component.
            var ball = NGUITools.AddChild(gameObject, BallPrefab).GetComponent<Ball2D>();
            ball.name = "Ball_" + word;
            ball.Word = word;
            Application.MediaPlayer.PlaySoundEffect(SoundName.BaseballShootEffect);
            return ball;
        }

        public void RemoveAllBalls()
        {
            foreach (var ball in gameObject.GetComponentsInChildren<Ball2D>(true)) Destroy(ball.gameObject);
        }
    }
}
