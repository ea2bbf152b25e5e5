/*
 * A letter that can be tapped and switches between normal and highlighted art, then optionally
 * plays the letter's sound. For a UITexture widget it swaps textures, and for a UISprite widget it
 * swaps sprite names. Setting LetterName loads both textures and resets the letter to normal.
 * Highlighting starts a 700 ms timer that reverts the highlight. A static reference keeps one
 * letter highlighted at a time, so highlighting a new letter first dehighlights the previous one.
 * Awake must run before LetterName is set or any highlight call, because both use the timer it
 * creates.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

using Application = Assets.CyneTec.Unity3D.Application.Application;

namespace reading.Scripts.Models.LearnToBlend
{
    public class Letter : PlayableMonoBehaviour
    {
        public string LetterName
        {
            get { return _letterName; }
            // For the name "b", the sprite names become "b_al" and "b_hl_al", and the textures
            // load from "Images/Letters/letter_b_hl_al" and "Images/Letters/letter_b_al". The old
            // textures are released before the new ones load.
            set
            {
                _letterName = value;
                _letterStateNormalSpriteName = _letterName + StateNormalSuffix;
                _letterStateHightlightSpriteName = _letterName + StateHightlightSuffix;
                UnloadTextures();
                Resources.UnloadUnusedAssets();
                _letterStateHightlightTexture = LoadTexture(ImagePath + _letterName + StateHightlightSuffix);
                _letterStateNormalTexture = LoadTexture(ImagePath + _letterName + StateNormalSuffix);
                Dehightlight();
            }
        }
        public bool HightlightWhenPress { get; set; }

        private const string StateNormalSuffix = "_al";

        private const string StateHightlightSuffix = "_hl_al";

        /// <summary>
        /// This field is shared by every letter and is overwritten in each letter's Update, so it
        /// holds the size of whichever letter updated last. Turtle reads it to decide when to
        /// remove a highlight.
        /// </summary>
        public static Vector2 Frame;

        public static string ImagePath = "Images/Letters/letter_";

        private string _letterName;
        public UIWidget BackgroundWidget;

        public UIWidget LetterWidget;

        private string _letterStateNormalSpriteName;

        private string _letterStateHightlightSpriteName;

        private Texture _letterStateNormalTexture;

        private Texture _letterStateHightlightTexture;

        private DispatcherTimer _timer;

        /// <summary>
        /// This static is shared across all letters and holds the letter that is currently
        /// highlighted, or null.
        /// </summary>
        private static Letter _hightlighedLetter;

        private void InitializeTimer()
        {
            // An existing DispatcherTimer on the object is reused, so initializing again does not
            // add a second one.
            _timer = gameObject.GetComponent<DispatcherTimer>() ?? gameObject.AddComponent<DispatcherTimer>();

            _timer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            // The tick reverts the highlight and stops the timer, so each highlight lasts one
            // interval.
            _timer.Tick += (sender, e) =>
            {
                Dehightlight();
                _timer.Stop();
            };
        }

        public override void Awake()
        {
            base.Awake();
            HightlightWhenPress = true;
            InitializeTimer();
        }

        public override void Update()
        {
            Frame = new Vector2(LetterWidget.width, LetterWidget.height);
            base.Update();
        }

        public void Dehightlight()
        {
            _timer.Stop();
            if (LetterWidget is UITexture)
            {
                Resources.UnloadUnusedAssets();
                (LetterWidget as UITexture).mainTexture = _letterStateNormalTexture;
            }
            if (LetterWidget is UISprite)
            {
                (LetterWidget as UISprite).spriteName = _letterStateNormalSpriteName;
            }

            // The shared reference is cleared even when a different letter was the one
            // highlighted.
            _hightlighedLetter = null;
        }

        public void HightlightLetterAndSay(bool sayLetter)
        {
            if(_hightlighedLetter != null)
            {
                _hightlighedLetter.Dehightlight();
            }

            _hightlighedLetter = this;

            if (LetterWidget is UITexture)
            {
                Resources.UnloadUnusedAssets();
                (LetterWidget as UITexture).mainTexture = _letterStateHightlightTexture;
            }

            if (LetterWidget is UISprite)
            {
                (LetterWidget as UISprite).spriteName = _letterStateHightlightSpriteName;
            }

            if(sayLetter)
            {
                Application.MediaPlayer.PlaySound(_letterName);
            }

            // Begin starts a fresh 700 ms countdown, after the previous letter's Dehightlight has
            // stopped that letter's timer.
            _timer.Begin();
        }

        /// <summary>
        /// Only a press-down reacts, and only while HightlightWhenPress is true; Awake sets it true
        /// by default.
        /// </summary>
        private void OnPress(bool isPressed)
        {
            if (!isPressed)
            {
                return;
            }

            if (!HightlightWhenPress)
            {
                return;
            }

            HightlightLetterAndSay(true);
        }

        public static Texture LoadTexture(string path)
        {
            return EntryPointBase.ResourcesLoader.Load<Texture>(path);
        }

        public void UnloadTextures()
        {
            EntryPointBase.ResourcesLoader.Unload(_letterStateHightlightTexture);
            EntryPointBase.ResourcesLoader.Unload(_letterStateNormalTexture);
        }
    }
}
