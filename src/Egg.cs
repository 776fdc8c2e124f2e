/*
 * Drives the egg's visuals: a drop-in from above, a timed shake, a random texture, and a crack
 * sprite chosen by health ratio or by index. NewEgg starts a one-second drop from 600 units above
 * the resting offsets. ShakEgg and ShakEggLittle start a rotation wobble. Update advances both
 * timers by one step per frame, so the two can overlap.
 */
using UnityEngine;

public class Egg : MonoBehaviour {

	public Texture[] EggTexture;
    public Sprite[] EggBreakTexture;

    private int TimeEgg;
    private int TimeEggShak;
    private float FactorShak;

    /// <summary>
    /// These are the resting local positions that the drop ends on.
    /// </summary>
    private Vector3 OffPosition = new Vector3(1.9f, 33.2f, 0);
    private Vector3 LaOffPosition = new Vector3(-7, -115.3f, 9);
    public GameObject EggObject;
    public GameObject LaObject;
    public Material EggMaterial;
    public SpriteRenderer sprEggBreak;

    public void ShakEgg(int LifeCombo) {
        TimeEggShak = GameManager.FrameRate;
        FactorShak = LifeCombo;
        // LifeCombo is clamped to the range 1 to 4, and that value sets both the speed and the
        // size of the wobble.
        FactorShak = Mathf.Clamp(FactorShak, 1,4);
    }
    public void ShakEggLittle() {
        FactorShak = 1;
        TimeEggShak = GameManager.FrameRate/2;
    }
    public void NewEgg() {
        EggObject.transform.localPosition = OffPosition + new Vector3(0, 600, 0);
        LaObject.transform.localPosition = LaOffPosition + new Vector3(0, 600, 0);
        TimeEgg = GameManager.FrameRate*1;
        SetEgg();
    }

    public void Reset() {
        SetEgg();
        this.setHealth(0);
    }
    private void SetEgg() {
        EggObject.SetActive(true);
        LaObject.SetActive(true);
        // The texture is set on the material asset itself, so every renderer that uses EggMaterial
        // shows the new pick.
        EggMaterial.mainTexture = EggTexture[Random.Range(0, EggTexture.Length)];
    }

    public void RemoveEgg() {
        LaObject.SetActive(false);
        EggObject.SetActive(false);
    }
    void Update(){
        if (TimeEgg > 0){
            TimeEgg -= 1;
            // A falls linearly from (FrameRate−1)/FrameRate to 0, and the egg reaches its offset
            // on the last frame.
            float A = (float)TimeEgg / GameManager.FrameRate;
            EggObject.transform.localPosition = OffPosition + new Vector3(0, A, 0) * 600;
            LaObject.transform.localPosition = LaOffPosition + new Vector3(0, 600*A, 0);
        }
        if (TimeEggShak > 0){
            TimeEggShak -= 1;
            // PingPong gives a value from 0 to F/10; subtracting F/20 centres it on zero. With F =
            // 2 the angle swings ±10 degrees.
            float L = Mathf.PingPong(Time.time * FactorShak, FactorShak/10) - FactorShak/20;
            EggObject.transform.localEulerAngles = new Vector3(0,0, Mathf.Clamp(L * 100, -50, 50));
            // The angle is set back to zero so the egg never stops tilted.
            if(TimeEggShak == 0){
                EggObject.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
    public void setHealth(float ratio) {
        sprEggBreak.enabled = true;
        // Ratio bands: exactly 0 hides the crack, 0.3 shows sprite 1, and anything above 0.8 shows
        // sprite 4, so five sprites are needed.
        if (ratio == 0)
            sprEggBreak.enabled = false;
        else if (ratio <= 0.2f)
            sprEggBreak.sprite = EggBreakTexture[0];
        else if (ratio <= 0.4f)
            sprEggBreak.sprite = EggBreakTexture[1];
        else if (ratio <= 0.6f)
            sprEggBreak.sprite = EggBreakTexture[2];
        else if (ratio <= 0.8f)
            sprEggBreak.sprite = EggBreakTexture[3];
        else
            sprEggBreak.sprite = EggBreakTexture[4];
    }
    /// <summary>
    /// The default of −1 hides the crack. An index past the array is logged and also hides it.
    /// </summary>
    public void setHealthByIndex(int index=-1)
    {
        if (index < 0)
        {
            sprEggBreak.enabled = false;
        }
        else
        {
            sprEggBreak.enabled = true;

            if(index < EggBreakTexture.Length)
                sprEggBreak.sprite = EggBreakTexture[index];
            else{
                Debug.LogError("something wrong here! index=" + index);
                sprEggBreak.enabled = false;
            }
        }
    }
}
