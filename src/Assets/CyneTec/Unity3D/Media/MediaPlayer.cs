/*
 * Tracks sound in two lists: _sounds for AudioSources now playing, and _deferred for single sounds
 * and lines waiting for a start time. Each Update first starts the deferred entries that are due.
 * It then removes the playing sounds whose end time has passed, and either runs their callback or
 * starts the next clip of their line. Completion is judged from Time.time plus the clip's length,
 * not from the source's state. Voices and effects differ only in which stop calls reach them. The
 * background music has its own source, and its on or off setting is kept in the application's
 * Options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Media
{
    /// <summary>
    /// Plays voices and effects by resource name (or clip) through AudioSources on its object, and
    /// the background music. A voice's completion callback runs once its clip's length has passed.
    /// Lines play their clips one after another; deferred sounds start after their delay.
    /// </summary>
    public class MediaPlayer : MonoBehaviour
    {
        private const string EnableBackgroundMusicName = "EnableBackgroundMusic";
        private const int IncorrectSoundsCount = 4;
        /// <summary>
        /// One generator shared by every instance, used to pick numbered variants.
        /// </summary>
        private static readonly System.Random Random = new System.Random();

        /// <summary>
        /// For a deferred entry, EndsAt is its start time and Source is unset. For a playing one,
        /// EndsAt is its end time. Line holds the names still to play, and that queue is handed
        /// from one clip to the next.
        /// </summary>
        private class Sound
        {
            public string Name;
            public AudioSource Source;
            public float EndsAt;
            public Action OnComplete;
            /// <summary>
            /// Only a deferred sound asked for with canBeStopped false turns this off, and that
            /// setting carries over when it starts.
            /// </summary>
            public bool CanBeStopped = true;
            public bool IsEffect;
            public Queue<string> Line;
        }

        private readonly List<Sound> _sounds = new List<Sound>();
        private readonly List<Sound> _deferred = new List<Sound>();
        private AudioSource _music;

        public AudioClip BackgroundMusic { get; set; }

        private AudioClip Clip(string name)
        {
            // Loads through the application's static loader, so it depends on the entry point
            // having woken.
            return EntryPointBase.ResourcesLoader.Load<AudioClip>(name);
        }

        private Sound PlayClip(string name, AudioClip clip, bool isEffect, bool loop)
        {
            // Each sound gets its own AudioSource, and Remove destroys it again.
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
            source.Play();
            // A 2.5 s clip started at time 10 ends at 12.5. A looping one ends at float.MaxValue,
            // so it never completes and is only removed by a stop.
            var sound = new Sound {Name = name, Source = source, EndsAt = loop ? float.MaxValue : Time.time + clip.length, IsEffect = isEffect};
            _sounds.Add(sound);
            return sound;
        }

        public void PlaySound(string name)
        {
            PlaySound(name, null, true);
        }

        public void PlaySound(string name, Action onComplete)
        {
            PlaySound(name, onComplete, true);
        }

        /// <summary>A voice; with stopOtherSounds the voices already playing are cut first.</summary>
        public void PlaySound(string name, Action onComplete, bool stopOtherSounds)
        {
            // Cuts only stoppable voices. Effects keep playing, and the new voice is added after
            // the cut.
            if (stopOtherSounds) StopVoices(s => s.CanBeStopped);
            PlayClip(name, Clip(name), false, false).OnComplete = onComplete;
        }

        public void DeferredSoundPlay(string name, int delayMilliseconds, Action wasMade = null, bool canBeStopped = true)
        {
            // The delay converts from milliseconds, so 1500 starts the sound 1.5 s later.
            _deferred.Add(new Sound {Name = name, EndsAt = Time.time + delayMilliseconds / 1000f, OnComplete = wasMade, CanBeStopped = canBeStopped});
        }

        public void DeferredSoundPlay(string name, int delayMilliseconds, bool canBeStopped)
        {
            DeferredSoundPlay(name, delayMilliseconds, null, canBeStopped);
        }

        public void PlaySoundsLine(TimeSpan delay, params string[] names)
        {
            PlaySoundsLine(delay, null, names);
        }

        /// <summary>After the delay the clips play one after another; onComplete runs after the last.</summary>
        public void PlaySoundsLine(TimeSpan delay, Action onComplete, params string[] names)
        {
            // The line's entry carries no clip name. Each clip gets its name when it is taken from
            // the queue.
            _deferred.Add(new Sound {Name = "", EndsAt = Time.time + (float) delay.TotalSeconds, OnComplete = onComplete, Line = new Queue<string>(names)});
        }

        public void StopSoundsLine(List<string> names)
        {
            // A waiting line is matched by its first queued name. Playing line clips are matched
            // by their own name or by any name still queued.
            _deferred.RemoveAll(s => s.Line != null && names.Contains(s.Line.FirstOrDefault() ?? ""));
            StopVoices(s => s.Line != null && (names.Contains(s.Name) || s.Line.Any(names.Contains)));
        }

        public void StopSound(string name)
        {
            _deferred.RemoveAll(s => s.Name == name);
            StopVoices(s => s.Name == name);
        }

        public void StopAllSounds()
        {
            // Entries made with canBeStopped false survive, both waiting and playing, and effects
            // go on.
            _deferred.RemoveAll(s => s.CanBeStopped);
            StopVoices(s => s.CanBeStopped);
        }

        public TimeSpan GetSoundDuration(string name)
        {
            return TimeSpan.FromSeconds(Clip(name).length);
        }

        /// <summary>Plays one of the numbered variants name1 ... name{variants}; gives its length.</summary>
        public TimeSpan PlaySoundRandomly(string name, int variants)
        {
            // Next excludes its upper bound, so with 3 variants "cheer" becomes cheer1, cheer2 or
            // cheer3.
            string chosen = name + Random.Next(1, variants + 1);
            PlaySound(chosen);
            return GetSoundDuration(chosen);
        }

        public void PlayIncorrectSound()
        {
            // Picks one of try_again_1 to try_again_4.
            PlaySound("Unsuccess/try_again_" + Random.Next(1, IncorrectSoundsCount + 1));
        }

        public void PlaySoundEffect(string name)
        {
            PlayClip(name, Clip(name), true, false);
        }

        public void PlaySoundEffect(AudioClip clip, bool stopSameEffect = false, bool loop = false)
        {
            if (clip == null) return;
            // The match is by clip name, so any effect with that name stops, whichever clip it is.
            if (stopSameEffect) StopSoundEffect(clip);
            PlayClip(clip.name, clip, true, loop);
        }

        public void StopSoundEffect(AudioClip clip)
        {
            if (clip != null) StopSoundEffect(clip.name);
        }

        public void StopSoundEffect(string name)
        {
            Stop(s => s.IsEffect && s.Name == name);
        }

        public void StopAllSoundEffects()
        {
            Stop(s => s.IsEffect);
        }

        public bool EnableBackgroundMusic
        {
            // True until a value is first saved.
            get { return (bool) EntryPointBase.Options.GetValueOrDefault(EnableBackgroundMusicName, true); }
        }

        public void SwitchEnableBackgroundMusic()
        {
            // Only flips the stored setting; music already playing is neither started nor stopped
            // here.
            EntryPointBase.Options.Save(EnableBackgroundMusicName, !EnableBackgroundMusic);
        }

        public void PlayBackgroundMusicIfEnabled()
        {
            // Returns early while the music plays, so a repeat call doesn't restart it. The single
            // music source is created once and reused.
            if (!EnableBackgroundMusic || BackgroundMusic == null || (_music != null && _music.isPlaying)) return;
            if (_music == null) _music = gameObject.AddComponent<AudioSource>();
            _music.clip = BackgroundMusic;
            _music.loop = true;
            _music.Play();
        }

        public void StopBackgroundMusic()
        {
            if (_music != null) _music.Stop();
        }

        public bool IsBackgroundMusicPlaying
        {
            get { return _music != null && _music.isPlaying; }
        }

        public void MakeBackgroundMusicLoud()
        {
            if (_music != null) _music.volume = 1f;
        }

        public void MakeBackgroundMusicQuiet()
        {
            // Drops the music to 30 % of full volume.
            if (_music != null) _music.volume = 0.3f;
        }

        /// <summary>Drops the sounds that have finished; the ones still playing go on.</summary>
        public void Clear()
        {
            // Decides by the source's state rather than EndsAt, and runs no completion callbacks.
            foreach (var sound in _sounds.Where(s => !s.Source.isPlaying).ToArray()) Remove(sound);
        }

        /// <summary>Stops every voice, line and effect and forgets them, the music aside.</summary>
        public new void Finalize()
        {
            // Clearing the deferred list first means nothing waiting can start. Every playing
            // voice and effect then stops without its callback running, including the unstoppable
            // ones.
            _deferred.Clear();
            Stop(s => true);
        }

        private void StopVoices(Func<Sound, bool> which)
        {
            // A voice is any sound not played as an effect.
            Stop(s => !s.IsEffect && which(s));
        }

        private void Stop(Func<Sound, bool> which)
        {
            // Iterates over a copy, because Remove changes the list.
            foreach (var sound in _sounds.Where(which).ToArray())
            {
                sound.Source.Stop();
                Remove(sound);
            }
        }

        private void Remove(Sound sound)
        {
            _sounds.Remove(sound);
            Destroy(sound.Source);
        }

        private void Update()
        {
            // Iterates over a copy, because entries are removed as they start.
            foreach (var sound in _deferred.Where(s => s.EndsAt <= Time.time).ToArray())
            {
                _deferred.Remove(sound);
                if (sound.Line == null)
                {
                    var started = PlayClip(sound.Name, Clip(sound.Name), false, false);
                    started.OnComplete = sound.OnComplete;
                    started.CanBeStopped = sound.CanBeStopped;
                }
                else PlayNextOfLine(sound);
            }
            foreach (var sound in _sounds.Where(s => s.EndsAt <= Time.time).ToArray())
            {
                // A callback run earlier in this pass may already have stopped this sound, for
                // example by calling StopAllSounds.
                if (!_sounds.Contains(sound)) continue;
                Remove(sound);
                // A line clip passes its queue on. The line's own callback runs only when the
                // queue is empty.
                if (sound.Line != null) PlayNextOfLine(sound);
                else if (sound.OnComplete != null) sound.OnComplete();
            }
        }

        private void PlayNextOfLine(Sound line)
        {
            // With the names "a" and "b", the deferred entry starts a. When a ends, b starts, and
            // when b ends the queue is empty and onComplete runs. A line with no names runs
            // onComplete as soon as its delay ends.
            if (line.Line.Count == 0)
            {
                if (line.OnComplete != null) line.OnComplete();
                return;
            }
            string name = line.Line.Dequeue();
            var next = PlayClip(name, Clip(name), false, false);
            // The same queue object is passed on, so StopSoundsLine can still see the names that
            // remain.
            next.Line = line.Line;
            next.OnComplete = line.OnComplete;
        }
    }
}
