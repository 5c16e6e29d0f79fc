/*
 * Draws one texture from a list of frame levels on top of the immediate-mode GUI. It draws
 * centered on screen, or at the screen touch position held by a PrankPrefabSettings on the same
 * object. Update clamps the level, resets to the first frame when the level changes, and starts
 * Animate whenever playAnimation is true. Animate clears that flag, steps through the level's
 * frames at framesPerSecond, and sets the flag again when looping, so the next Update starts
 * another pass, optionally on the next level. In debug mode, touch or mouse input moves the draw
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace BriveRo {
    internal class PrankFrameAnimation : MonoBehaviour {
        [HideInInspector]
        public int index;
        [Range(0, 3)]
        public int currentLevel;
        public List<AnimationLevel> animFramesLevels;
        public float framesPerSecond = 10f;
        public Vector2 size = new Vector2(.5f, .5f);
        public bool playAnimation, loop, changeLevelInLoop, isDebugMode;
        Texture2D _currentFrame;
        int _lastLevel;
        PrankPrefabSettings _pps;
        private void Start() {
            _lastLevel = currentLevel;
            SetFrameInCurrentLevelByIndex(0);
            _pps = GetComponent<PrankPrefabSettings>();
        }
        void SetFrameInCurrentLevelByIndex(int index) {
            // The index is clamped into the level's frame range, so an index below zero shows the
            // first frame and one past the end shows the last.
            _currentFrame = animFramesLevels[currentLevel].levelAnimationFrames[Mathf.Clamp(index, 0, animFramesLevels[currentLevel].levelAnimationFrames.Count - 1)];
        }
        private void OnGUI() {
            // A very low depth makes this OnGUI content draw above GUI content with higher depth.
            GUI.depth = -9999999;
            if (null == _pps) {
                // size is a half-extent as a fraction of the screen; on a 1000 by 800 screen the
                // default 0.5 gives the rect (0, 0, 1000, 800).
                GUI.DrawTexture(new Rect(Screen.width * .5f - Screen.width * size.x,
                Screen.height * .5f - Screen.height * size.y,
                Screen.width * size.x * 2f,
                Screen.height * size.y * 2f),
                _currentFrame);
            } else {
                // screenTouchPos has its origin at the bottom left, as Input positions do, while
                // GUI rects start at the top left, so y is flipped with Screen.height minus y
                // before the half-height is subtracted.
                GUI.DrawTexture(new Rect(_pps.screenTouchPos.x - Screen.width * size.x,
                Screen.height - Screen.height * size.y - _pps.screenTouchPos.y,
                Screen.width * size.x * 2f,
                Screen.height * size.y * 2f),
                _currentFrame);
            }
        }
        // Update is called once per frame
        void Update() {
            // The clamp keeps currentLevel a valid index even if it was set out of range in the
            // inspector or elsewhere.
            currentLevel = Mathf.Clamp(currentLevel, 0, animFramesLevels.Count - 1);
            if (isDebugMode && null != _pps) {
                if (Input.touchCount > 0) {
                    foreach (Touch t in Input.touches) {
                        if (t.phase.Equals(TouchPhase.Began) || t.phase.Equals(TouchPhase.Moved)) {
                            // When several touches began or moved this frame, the last one in
                            // Input.touches sets the position.
                            _pps.screenTouchPos = new Vector3(t.position.x, t.position.y, 0);
                        }
                    }
                } else {
                    if (Input.GetMouseButtonUp(QualatraManager.MOUSE_LEFT)
                    || Input.GetMouseButtonUp(QualatraManager.MOUSE_RIGHT)
                    || Input.GetMouseButtonUp(QualatraManager.MOUSE_MIDDLE)
                    || Input.GetMouseButton(QualatraManager.MOUSE_LEFT)
                    || Input.GetMouseButton(QualatraManager.MOUSE_RIGHT)
                    || Input.GetMouseButton(QualatraManager.MOUSE_MIDDLE)) {
                        _pps.screenTouchPos = Input.mousePosition;
                    }
                }
            }
            // A level change, from the inspector or from Animate, restarts display at frame 0 of
            // the new level.
            if (currentLevel != _lastLevel) {
                _lastLevel = currentLevel;
                SetFrameInCurrentLevelByIndex(0);
            }
            if (playAnimation) {
                // Animate clears playAnimation before its first yield, so one coroutine starts per
                // time the flag is set.
                StartCoroutine(Animate());
            }
        }
        [System.Serializable]
        public class AnimationLevel {
            public List<Texture2D> levelAnimationFrames;
        }
        public IEnumerator Animate() {
            playAnimation = false;
            // The loop writes the public index field, so it shows the frame being displayed; the
            // modulo never changes the value because index stays below Count.
            for (index = 0; index < animFramesLevels[currentLevel].levelAnimationFrames.Count; index++) {
                SetFrameInCurrentLevelByIndex(index % animFramesLevels[currentLevel].levelAnimationFrames.Count);
                // At the default 10 frames per second, each frame shows for 0.1 seconds.
                yield return new WaitForSeconds(1f / framesPerSecond);
            }
            if (loop) {
                if (changeLevelInLoop) {
                    currentLevel++;
                    if (currentLevel >= animFramesLevels.Count) currentLevel = 0;
                }
                // Setting the flag again makes the next Update start a fresh pass.
                playAnimation = true;
            }
        }
    }
}
