/*
 * When a background prop is touched, its Spine animation plays at five times speed for two seconds
 * with a sound. Further touches are ignored until the timer ends and the speed goes back to 1.
 */
using UnityEngine;

public class InteractiveBGObject : MonoBehaviour {
    public SkeletonAnimation Anim;
    private bool IsTouch;
    private int CurrentTimeAnim;
    public string Name;
    private void OnTouch() {
        if (!IsTouch) {
            IsTouch = true;
            Anim.timeScale = 5;
            CurrentTimeAnim = GameManager.FrameRate*2;
            Sound.PlayInteractiveObjectClip(Name);
        }
    }
    void Update() {
        if (CurrentTimeAnim > 0) {
            CurrentTimeAnim--;
            if (CurrentTimeAnim == 0) {
                IsTouch = false;
                Anim.timeScale = 1;
            }
        }
    }
}
