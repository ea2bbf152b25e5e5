using System;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace reading.Scripts.Models.Baseball
{
    /// <summary>
    /// Tommy at bat. He walks in to his place, turns to the field or to the child, blinks and
    /// smiles through his Animator, and swings at a ball through his arms' animation, whose
    /// HalfOfHit event is the moment the bat meets (or misses) the ball.
    /// </summary>
    public class BaseballTommy : MonoBehaviour
    {
        public Vector3 InitialPosition;
        public float TommyGameLocalPositionX;
        public Animator Animator;
        public Animator ArmsAnimator;
        public BaseballTommyArms Arms;

        public void SetToInitPlace()
        {
            transform.localPosition = InitialPosition;
        }

        public void AnimateGoToPoint(Vector2 point, TimeSpan duration, Action onComplete)
        {
            Application.MediaPlayer.PlaySoundEffect(SoundName.BaseballTommyWalksEffect);
            var walk = new Vector3Animation {From = transform.localPosition, To = point, Duration = duration};
            walk.Tick += value => transform.localPosition = value;
            Storyboard.Play(gameObject, walk, onComplete);
        }

        public void StartBlink()
        {
            Animator.SetBool("Blink", true);
        }

        public void RotateToField()
        {
            Animator.SetBool("FaceField", true);
        }

        public void RotateToUsAndBlink(Action then)
        {
            Animator.SetBool("FaceField", false);
            StartBlink();
            if (then != null) then();
        }

        public void Smile()
        {
            Animator.SetTrigger("Smile");
        }

        /// <summary>Swings at the ball: a right ball is hit away, a wrong one is missed and flies on.</summary>
        public void BeatBall(Ball2D ball, bool wrong)
        {
            Application.MediaPlayer.PlaySoundEffect(SoundName.BaseballBatSwingEffect);
            Arms.OnHalfOfHit = () =>
            {
                Application.MediaPlayer.PlaySoundEffect(wrong ? SoundName.BaseballWrongBallEffect : SoundName.BaseballBatHitEffect);
                if (!wrong && ball != null) Destroy(ball.gameObject);
            };
            ArmsAnimator.SetTrigger("Hit");
        }

        public void CancelAllAnimations()
        {
            foreach (var storyboard in GetComponents<Storyboard>()) Destroy(storyboard);
            Arms.OnHalfOfHit = null;
        }
    }
}
