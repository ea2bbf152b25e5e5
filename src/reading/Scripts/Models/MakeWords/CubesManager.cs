/*
 * Builds a row of Cube3D objects from MakeWordCubes under a parent widget. It checks whether the
 * visible letters match the answers and plays the solved sequence. MakeWordCubes must be set
 * before AttachCubes, which sizes the layout from its count. Word is used only to name the final
 * sound. Each cube's CubeRotated is passed on as this manager's CubeRotated. The solved animation
 * scales the cubes one at a time, each finish starting the next, and the last cube's finish plays
 * the word and a praise sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D;
using UnityEngine;
using NGUITools = NGUI.Scripts.Internal.NGUITools;

namespace reading.Scripts.Models.MakeWords {
    public class CubesManager {
        public event EventHandler CubeRotated;

        protected virtual void OnCubeRotated() {
            var handler = CubeRotated;
            if (handler != null) handler(this, EventArgs.Empty);
        }


        /// <summary>
        /// Praise sounds are picked from 1 up to this count, inclusive.
        /// </summary>
        private const int ComplementsCount = 18;
        private readonly GameObject _cube3DPrefab;
        /// <summary>
        /// Edge length of one cube in parent units; cube centres are 1.5 edges apart.
        /// </summary>
        private const int CubeSizeInScale = 117;
        private List<Cube3D> _cubes3D;
        private int _cubeIndex;
        private List<MakeWordCube> _makeWordCubes;
        private int _cubesCount;

        public CubesManager( GameObject cube3DPrefab ) {
            _cube3DPrefab = cube3DPrefab;
        }

        public List<MakeWordCube> MakeWordCubes {
            get {
                return _makeWordCubes;
            }
            set {
                _makeWordCubes = value;
                // The cached count feeds the width calculation in AttachCubes.
                _cubesCount = _makeWordCubes.Count;
            }
        }

        public string Word {
            get;
            set;
        }

        public void AttachCubes( NGUI.Scripts.Internal.UIWidget cubesParent, int countUnknownLetters ) {
			DestroyOldCubes();

            _cubes3D = new List<Cube3D>();

            // The row is n cubes plus n - 1 half-cube gaps, 117 * (1.5n - 0.5) wide, and the
            // leftover width is split evenly to centre it. Example: width 800 and 3 cubes give a
            // 468 row and 332 extra, so the first centre is at 58.5 + 166 = 224.5.
            int extraSpace = (int) (cubesParent.width - CubeSizeInScale*(1.5f*_cubesCount - 0.5f));
            float cubePositionX = CubeSizeInScale / 2f + 0.5f * extraSpace;

            for ( int i = 0; i < MakeWordCubes.Count; i++ ) {
                var mw = MakeWordCubes[i];
                var cube = NGUITools.AddChild(cubesParent.gameObject, _cube3DPrefab ).GetComponent<Cube3D>();
                cube.gameObject.layer = LayerMask.NameToLayer("3DObject");
                cube.transform.localScale = new Vector3(CubeSizeInScale, CubeSizeInScale, CubeSizeInScale);
                cube.transform.localPosition = new Vector3(cubePositionX, 0, CubeSizeInScale / 2f);

                var dictionary = new Dictionary<string, string> {
                    {"leftFace", mw.Left.ToString()},
                    {"rightFace", mw.Right.ToString()},
                    {"backFace", mw.Back.ToString()}
                };

				// The first countUnknownLetters cubes show "unknown" on the front and can turn;
				// the rest show their answer and stay fixed. Example: with 3 cubes and 2 unknown,
				// cubes 0 and 1 turn and cube 2 shows its letter.
				if (i + 1 <= countUnknownLetters) {    
                    dictionary.Add("frontFace", "unknown");
                    cube.RotationEnabled = true;
                } else {
                    dictionary.Add("frontFace", mw.Answer.ToString());
                    cube.RotationEnabled = false;
                }

                cube.SetFaces(dictionary);
                cube.ClickOnCube += ( sender, args ) => {
                    // Clicking speaks the letter in front. Mid-turn angles and faces without a
                    // letter give an empty or null value, so nothing plays.
                    var value = cube.VisibleFaceString();
                    if ( !string.IsNullOrEmpty( value ) ) {
                        Application.MediaPlayer.PlaySound( value );
                    }
                };
                cube.CubeRotated += ( sender, args ) => { OnCubeRotated(); };
                _cubes3D.Add( cube );

                // Moves one and a half cube edges, 175.5 units, to the next centre.
                cubePositionX += (CubeSizeInScale * 3 / 2f);
            }
        }

        public Cube3D GetFirstUnansweredCube() {
            for ( int i = 0; i < _makeWordCubes.Count; i++ ) {
                // The comparison is by index, so _cubes3D must keep the order of MakeWordCubes;
                // AttachCubes adds the cubes in that order.
                if (!_makeWordCubes[i].Answer.ToString().Equals(_cubes3D[i].VisibleFaceString())) {
                    return _cubes3D[i];
                }
            }

            return null;
        }

        public void DisableTouchOfCubes() {
            foreach ( var cube in _cubes3D ) {
                var collider = cube.gameObject.GetComponent<BoxCollider>();
                if ( collider != null ) {
                    // Destroying the collider stops the cube from receiving touches; only cubes
                    // made by a later AttachCubes can be touched again.
                    UnityEngine.Object.Destroy( collider );
                }
            }
        }

        public bool IsTaskSolved() {
            for ( int i = 0; i < _makeWordCubes.Count; i++ ) {
                if ( !_makeWordCubes[i].Answer.ToString().Equals(_cubes3D[i].VisibleFaceString()) ) {
                    return false;
                }
            }

            return true;
        }

        public void AnimateSolvedTask( Action onCompleteAnimation ) {
            Application.MediaPlayer.StopAllSounds();
            // Starts at -1 so the first AnimateNextCube call moves on to cube 0.
            _cubeIndex = -1;
            foreach ( var cube in _cubes3D ) {
                // The last cube's finish plays the word and a random praise sound, then calls
                // onCompleteAnimation; the finish of every other cube starts the next cube.
                if (cube == _cubes3D.Last()) {
                    cube.OnFinishedScaleAnimation += (sender, args) => {
                        var random = new System.Random();
                        // Random.Next excludes its upper bound, so this picks 1 to 18.
                        Application.MediaPlayer.PlaySoundsLine(TimeSpan.Zero, onCompleteAnimation, "shared/act4_5_6_word_" + Word, "Complements/correct" + random.Next(1, ComplementsCount + 1));
                    };
                } else {
                    cube.OnFinishedScaleAnimation += (sender, args) => {
                        AnimateNextCube();
                    };
                }
            }

            AnimateNextCube();
        }

        private void AnimateNextCube() {
            _cubeIndex++;
            // An index past the end ends the chain without doing anything.
            if (_cubeIndex >= _cubes3D.Count) {
                return;
            }
            // Queues the sound of the visible letter, then starts the scale tween; when the tween
            // finishes, the next step follows.
            Application.MediaPlayer.DeferredSoundPlay(_cubes3D[_cubeIndex].VisibleFaceString(),200);
            _cubes3D[_cubeIndex].SetScaleAnimation();
        }

        private void DestroyOldCubes() {
            if (_cubes3D == null) return;
            foreach (var cube in _cubes3D) {
                GameObject.Destroy(cube.gameObject);
            }
            _cubes3D.Clear();
        }        

        public void StopAllAnimations() {
            // This only disables the scale tweens; storyboard rotations are not touched.
            foreach ( var cube in _cubes3D ) {
                cube.CancelTweenScaleAnimation();
            }
        }
    }
}
