/*
 * Spawns a clock pickup that slides a short random distance, becomes touchable, and fades away
 * after ReadINI.ClockDisappear seconds unless it is collected; a collected clock flies to
 * TimeGame.ClockPosition and bursts into stars. Awake picks a direction from
 * MonsterController.Direction whose end point passes SpawnPoint.CheckIsCenterMoveSize. Update
 * counts frames in CurrentTime and does nothing at all while the game state is Lose.
 */
using UnityEngine;
using System.Collections;

public class CollectBonus : MonoBehaviour {
    public GameObject TouchCollider;
    public GameObject ColliderObject;
    public GameObject GraphicObject;
    public GameObject LightGraphicObject;
    private bool IsCollect;
    private int CurrentTime;
    /// <summary>
    /// The slide lasts 0.4 seconds, expressed in frames.
    /// </summary>
    private float TimeMove = 0.4f * GameManager.FrameRate;
    private Vector3 Speed;
    private void Awake() {
        // The integer overload gives a whole distance from 80 to 99.
        float N = Random.Range(80,100);
        ArrayList DirectionList = new ArrayList();

        for (int n = 0; n < MonsterController.Direction.Length; n++){
           Vector3 pos = transform.position + MonsterController.Direction[n].normalized * N;
            if(SpawnPoint.CheckIsCenterMoveSize(pos)){
                DirectionList.Add(n);
            }
        }
        // If no direction keeps the clock inside the allowed area, any direction index is chosen
        // at random instead.
        if(DirectionList.Count == 0){
            DirectionList.Add(Random.Range(0,MonsterController.Direction.Length));
        }


        int i = Random.Range(0, DirectionList.Count);
        // This is a per-frame step, so TimeMove frames add up to N in total. For example, N = 90
        // with TimeMove = 24 gives 3.75 units per frame.
        Speed = MonsterController.Direction[(int)DirectionList[i]].normalized * N / TimeMove;
        // On Android and iOS the touch radius is scaled by 1.925.
        if (GameManager.Device == GameManager.DeviceType.Android || GameManager.Device == GameManager.DeviceType.IOS) {
            SphereCollider S = TouchCollider.GetComponent<SphereCollider>();
            S.radius = S.radius * 1.925f;
        }
        // Touch stays off until Update reaches the end of the slide.
        TouchCollider.SetActive(false);

    }
    private void Collect(int Room) {
        if (!IsCollect) {
            IsCollect = true;
            TouchCollider.SetActive(false);
            ColliderObject.SetActive(false);
            Sound.PlayOtherAudioClip(Sound.ClockCollectedClip, 1);
            // Z is set to the clock's z so that the 5-unit distance check in Update depends only
            // on x and y.
            transform.position = new Vector3(transform.position.x, transform.position.y, TimeGame.ClockPosition.transform.position.z);
        }
    }

    void Update() {
        if (GameManager.GameScr == GameManager.State.Lose) {
            return;
        }
        if (IsCollect) {
            if (Vector3.Distance(transform.position, TimeGame.ClockPosition.transform.position) > 5) {
                transform.position = Vector3.Lerp(transform.position, TimeGame.ClockPosition.transform.position, Time.deltaTime * 5);
            } else {
                Effect.StarEffectEmit(TimeGame.ClockPosition.transform.position, 28,100,0.5f);
                Destroy(gameObject);
            }
            
        } else {
            if (CurrentTime < GameManager.FrameRate * ReadINI.ClockDisappear) {
                if (CurrentTime < TimeMove) {
                    transform.position += Speed;
                }
                // CurrentTime is an int, so it is compared with the truncated TimeMove; this
                // matches exactly once, on the first frame after the slide.
                if (CurrentTime == (int)TimeMove) {
                    TouchCollider.SetActive(true);
                }
                CurrentTime++;
            } else {
                if (!IsCollect) {
                    // After the visible time, one more second runs as a fade before the object is
                    // destroyed.
                    if (CurrentTime < GameManager.FrameRate * (ReadINI.ClockDisappear + 1)) {
                        CurrentTime++;
                        // A falls from 1 to 0 over that second. Half a second into the fade, A is
                        // 0.5.
                        float A = 1 - (float)(Mathf.Abs(CurrentTime) - ReadINI.ClockDisappear * GameManager.FrameRate) / GameManager.FrameRate;
                        Effect.SetAlphaObject(GraphicObject, A);
                        Effect.SetAlphaObject(LightGraphicObject, A);
                    } else {
                        Destroy();
                    }
                }
            }
        }
    }
    private void Destroy() {
        Destroy(gameObject);
    }

}
