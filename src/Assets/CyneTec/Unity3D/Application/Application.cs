using Assets.CyneTec.Unity3D.Media;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Application
{
    /// <summary>
    /// An entry point with sound: the media player lives on the application object and plays
    /// BackgroundMusic when music is on.
    /// </summary>
    public abstract class Application : EntryPointBase
    {
        public AudioClip BackgroundMusic;

        public static MediaPlayer MediaPlayer { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            MediaPlayer = gameObject.AddComponent<MediaPlayer>();
            MediaPlayer.BackgroundMusic = BackgroundMusic;
        }
    }
}
