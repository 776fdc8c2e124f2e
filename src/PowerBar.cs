/*
 * Runs the power bar UI. SetBarGraphic sets the fill width and texture tiling and shows one of
 * three coloured inner bars. EffectEmit shakes the bar, resets it to an empty red fill, and
 * restarts a Spine effect whose data matches the colour. Update ends the shake after one second
 * and hides the effect after TimeEffect frames. ExecuteInEditMode makes Awake and Update also run
 * in the editor.
 */
using UnityEngine;
[ExecuteInEditMode]
public class PowerBar : MonoBehaviour{
    /// <summary>
    /// This is about 0.467 seconds in frames, and it is truncated when copied into the int
    /// CurrentTime.
    /// </summary>
    private float TimeEffect = 0.467f * GameManager.FrameRate;
    public SkeletonAnimation Effect;
    public SkeletonDataAsset[] EffectColor;
    public GameObject InBar;
    public GameObject OutBar;
    public Material[] BarMaterial;
    public GameObject[] InBarObject;
    private int CurrentMaterial;
    private int CurrentTime;
    private int TimeShaking;
    void Awake() {
        SetBarGraphic(0, MonsterType.Color.Red);
    }
    public void Shak() {
        TimeShaking = GameManager.FrameRate;
    }
    public void SetActive(bool IsActive) {
        InBar.SetActive(IsActive);
        OutBar.SetActive(IsActive);
    }
    public void ResetBar() {
        Effect.gameObject.SetActive(true);
        CurrentTime = (int)TimeEffect;
        Effect.Reset();
    }
    public void EffectEmit(MonsterType.Color C) {
        Shak();
        SetBarGraphic(0, MonsterType.Color.Red);
        Effect.gameObject.SetActive(true);
        int N = 0;
        // Any colour other than these three keeps N at 0, which is the red effect.
        switch (C) {
            case MonsterType.Color.Red:
                N = 0;
                break;
            case MonsterType.Color.Purple:
                N = 1;
                break;
            case MonsterType.Color.Blue:
                N = 2;
                break;
        }
        Effect.skeletonDataAsset = EffectColor[N];
        CurrentTime = (int)TimeEffect;
        Effect.Reset();
    }
    public void SetBarGraphic(float f, MonsterType.Color C) {
        float OffStart = 0.06f, OffEnd = 0.06f;
        // F is mapped into the 6%–94% span, so 0 shows 0.06, 1 shows 0.94, and 0.5 shows 0.5.
        float N = OffStart + f * (1 - OffStart - OffEnd);
        // The clamp only matters when f is outside 0 to 1.
        N = Mathf.Clamp(N, 0, 1);
        InBar.transform.localScale = new Vector3(N, 1, 1);
        switch (C) {
            case MonsterType.Color.Red:
                CurrentMaterial = 0;
                InBarObject[0].SetActive(true);
                InBarObject[1].SetActive(false);
                InBarObject[2].SetActive(false);
                break;
            case MonsterType.Color.Purple:
                CurrentMaterial = 1;
                InBarObject[0].SetActive(false);
                InBarObject[1].SetActive(true);
                InBarObject[2].SetActive(false);
                break;
            case MonsterType.Color.Blue:
                CurrentMaterial = 2;
                InBarObject[0].SetActive(false);
                InBarObject[1].SetActive(false);
                InBarObject[2].SetActive(true);
                break;
        }
        // The tiling follows the same fraction as the width. A colour other than the three keeps
        // the previous CurrentMaterial.
        BarMaterial[CurrentMaterial].mainTextureScale = new Vector2(N, 1);
    }

    void Update() {
        if (TimeShaking > 0) {
            TimeShaking--;
            // The angle swings ±0.1 × 50, which is ±5 degrees.
            float N = Mathf.PingPong(Time.time * 2, 0.2f) - 0.1f;
            transform.localEulerAngles = new Vector3(0, 0, N * 50);
            if (TimeShaking == 0) {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        if (CurrentTime > 0) {
            CurrentTime--;
            if (CurrentTime == 0) {
                Effect.gameObject.SetActive(false);
            }
        }
    }
    private void SetMaterial(int n) {
        InBar.GetComponent<MeshRenderer>().material = BarMaterial[n];
    }
}
