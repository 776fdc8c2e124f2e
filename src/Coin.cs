/*
 * Moves a coin from where it spawned to a target point, waits for it to be picked up, then fades
 * it out and destroys it; if it is collected it slides to an on-screen bonus spot and pays out
 * score. Update picks one of three phases each frame from IsCollect and CurrentTime. Flight runs
 * while CurrentTime counts down from FrameRate to zero, the idle phase with the collider on runs
 * while it goes negative, and a fade fills the last second before TimeDisappear seconds. Set has
 * to run first, because it fills in the start point, the target and the counter.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    private int TimeDisappear = 6;
    private bool IsCollect;
    private float CurrentTime;
    private Vector3 TargetPosition;
    private Vector3 StartPosition;
    private Vector3 GraphicPosition;
    /// <summary>
    /// The z of the bonus spot sits 10 below GameManager.UIDeep; Collect shifts x by whole screen
    /// widths.
    /// </summary>
    private Vector3 BonusPosition = new Vector3(282,340,GameManager.UIDeep-10);
    public AnimationCurve CoinScale;
    public AnimationCurve CoinShadow;
    public GameObject GraphicObject;
    public GameObject ColliderObject;
    public GameObject ShadowObject;
    public void Set(Vector3 Position) {
        TargetPosition = Position;
        StartPosition = transform.position;
        // The flight lasts FrameRate frames, because Update takes one off CurrentTime per frame.
        CurrentTime = GameManager.FrameRate;
        ColliderObject.SetActive(false);
        GraphicPosition = GraphicObject.transform.localPosition;
    }
    private void Update() {
        if(IsCollect){
            // Distance is measured with z swapped for the bonus z, so only the x/y gap counts;
            // once it is within 10 units the coin pays out and is removed.
            if(Vector3.Distance(new Vector3(transform.position.x,transform.position.y,BonusPosition.z),BonusPosition) > 10){
                transform.position = Vector3.Lerp(transform.position,BonusPosition,Time.deltaTime*5);
                if(transform.localScale.x>0.5f){
                    transform.localScale -= Vector3.one*0.025f;
                }
            }else{
                Effect.StarEffectEmit(new Vector3(BonusPosition.x,BonusPosition.y,GameManager.UIDeep-1),28,100,0.5f);
                Score.AddScore(ReadINI.CoinScore);
                Destroy();
            }
        }
        else if (CurrentTime > 0)
        {
            // N runs from 1 down to 1/FrameRate. At N = 1 the coin sits at StartPosition, and at N
            // = 0.5 it is halfway to TargetPosition.
            float N = CurrentTime / GameManager.FrameRate;
            CurrentTime -= 1;

            ShadowObject.transform.localScale = Vector3.one * (1 - CoinShadow.Evaluate(N));
            // The graphic rises by up to 120 units along the shadow curve while the shadow
            // shrinks, which fakes an arc.
            GraphicObject.transform.localPosition = GraphicPosition + new Vector3(0, CoinShadow.Evaluate(1 - N) * 120, 0);
            transform.position = TargetPosition + (StartPosition - TargetPosition) * N;
            transform.localScale = Vector3.one * CoinScale.Evaluate(1 - N);
            // Z is recomputed from y so that depth ordering follows the height on screen.
            transform.position = new Vector3(transform.position.x, transform.position.y, GameManager.GetZPosition(transform.position.y));
        }
        else {
            if (!ColliderObject.activeSelf) {
                ColliderObject.SetActive(true);
            }
            CurrentTime -= 1;
            // With TimeDisappear 6, the fade starts after 5 seconds of idling.
            if (CurrentTime < -GameManager.FrameRate * (TimeDisappear - 1)) {
                SkeletonRenderer GraphicRenderer = GraphicObject.GetComponent<SkeletonRenderer>();
                // A drops from 1 to 0 across the final second. At CurrentTime = -5.5 × FrameRate,
                // A is 0.5.
                float A = 1 - (Mathf.Abs(CurrentTime) - (TimeDisappear - 1) * GameManager.FrameRate) / GameManager.FrameRate;
                GraphicRenderer.skeleton.a = A;
                Effect.SetAlphaObject(ShadowObject.transform.GetChild(0).gameObject, A);
            }
            if (CurrentTime < -GameManager.FrameRate * TimeDisappear) {
                Destroy();
            }
        }
    }

    private void Collect(int Room){
        if(!IsCollect){
            IsCollect = true;
            // Room 1 leaves the bonus spot as it is, and Room 2 moves it one screen width to the
            // right.
            BonusPosition += new Vector3(SpawnPoint.ScreenSize.x * (Room - 1), 0, 0);
            ShadowObject.SetActive(false);
            Sound.PlayOtherAudioClip(Sound.ComboClip,1);
        }
    }

    private void Destroy() {
        // The shared counter goes down whether the coin was collected or expired.
        GameManager.NumberOfCoinAtTheEnd -= 1;
        Destroy(gameObject);
    }
}
