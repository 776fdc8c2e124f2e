using UnityEngine;

public class Key : MonoBehaviour {

    public GameObject ColliderObject;
    public AnimationCurve KeyAnim;
    public AnimationCurve KeyMove;

    public int TimeKey ;
    public SkeletonAnimation KeyGame;
    public GameObject LightObject;
    public ParticleSystem StartE;
    public GameObject Coin;
    public GameObject Chair;

    private int TimeToDoor = 2;
    private float ChairSpeed;
    private int CurrentLock;
    private int TotalTime;
    private Vector3 Distance;
    private Vector3 DoorPosition;
    private Vector3 KeyPosition;
    private Vector3 DoorPosition2;
    private Vector3[] CoinPosition = new Vector3[2];
    private void Awake() {
        KeyGame.gameObject.SetActive(true);
        LightObject.SetActive(true);
        
        // Both objects end Awake inactive, and Enable switches them on.
        KeyGame.gameObject.SetActive(false);
        LightObject.SetActive(false);
    }
    public void Enable(Vector3 Position,int Room) {
        // The cast applies before the multiplication, so a fractional TimeKeyAnim is truncated:
        // 2.5 counts as 2 seconds.
        TimeKey = (int)ReadINI.TimeKeyAnim * GameManager.FrameRate;
        KeyGame.gameObject.SetActive(true); 
        KeyGame.Reset();
        // The scales start at zero and grow along KeyAnim during the first second.
        KeyGame.transform.parent.transform.localScale = Vector3.zero;
        LightObject.SetActive(true);
        LightObject.transform.parent.transform.localScale = Vector3.zero;

        transform.position = new Vector3(Position.x, Position.y, 0);
        GetKeyPosition(Room);
        // Distance is scaled by 1−N in IsFinishAnim, which carries the key from the spawn point to
        // KeyPosition.
        Distance = transform.position - KeyPosition;

        // TotalTime marks the frame one second in, when the collider switches on and the first
        // burst fires.
        TotalTime = (int)ReadINI.TimeKeyAnim * GameManager.FrameRate - GameManager.FrameRate;

        ColliderObject.SetActive(false);
        KeyGame.transform.parent.localPosition = Vector3.zero;
        LightObject.transform.parent.localPosition = Vector3.zero;
        Sound.PlayOtherAudioClip(Sound.KeyAppearClip,1);
    }
    private void GetKeyPosition(int Room) {
        // The room origin has x = screen width × (Room−1) and y = 0.
        KeyPosition = new Vector3(SpawnPoint.ScreenSize.x * (Room - 1), 0, 0);
    }

    private void StartEmit(float TimeE) {
        for (int n = 0; n < MonsterController.Direction.Length; n++)
        {
            // One particle goes out along each direction at speed 200 and size 50.
            StartE.Emit(Vector3.zero, MonsterController.Direction[n].normalized * 200, 50, TimeE, Color.white);
        }
    }

    public bool IsFinishAnim() {
        if (TimeKey > 0) {
            TimeKey--;
            LightObject.transform.localEulerAngles += new Vector3(0,0,2);
            // The scaling and movement happen only during the first second. With TimeKeyAnim 2 and
            // a FrameRate of 60, TimeKey 119 gives N = 1/60, and TimeKey 60 gives N = 1 with the
            // key at KeyPosition.
            if (TimeKey  >=  (int)ReadINI.TimeKeyAnim*GameManager.FrameRate - GameManager.FrameRate) {
                float N = (ReadINI.TimeKeyAnim * GameManager.FrameRate - TimeKey) / (GameManager.FrameRate);
                KeyGame.transform.parent.transform.localScale = Vector3.one * KeyAnim.Evaluate(N );
                LightObject.transform.parent.transform.localScale = Vector3.one * KeyAnim.Evaluate(N);
                transform.position = KeyPosition + Distance*(1-N);
            }
            // While TotalTime is above one second, it drops by half a second after each burst.
            // With TimeKeyAnim 3 and a FrameRate of 60, bursts fire at 120, 90 and 60.
            if (TimeKey == TotalTime) {
                if (!ColliderObject.activeSelf) {
                    ColliderObject.SetActive(true);
                }
                StartEmit(1);
                if (TotalTime > GameManager.FrameRate) {
                    TotalTime -= GameManager.FrameRate / 2;
                }
            }
            return false;
        }
        return true;
    }
    public void ToDoor(int Room) {
        // The move to the door lasts two seconds.
        TimeKey = GameManager.FrameRate * TimeToDoor;
        switch (Room){
            case 1:
            DoorPosition = new Vector3(425, -15, 0);
            ChairSpeed = 0;
            break;
            case 2:
            DoorPosition = new Vector3(1810, 2, 0);
            ChairSpeed = 0;
            break;
            case 3:
            DoorPosition = new Vector3(3220, 11,0);
            CoinPosition[0] = new Vector3(3175, 215, 0);
            CoinPosition[1] = new Vector3(3175, -210, 0);
            // The chair moves 200 units in total, spread evenly over the move.
            ChairSpeed = 200f/TimeKey;
            Sound.PlayOtherAudioClip(Sound.ChairScrollBack,1);
            break;
        }
        // From here on, Distance runs from the room origin to the door.
        Distance = DoorPosition - KeyPosition;
        Sound.PlayOtherAudioClip(Sound.KeyCollectClip, 1);
    }
    public bool IsToDoor(bool IsTreasure) {
        if (TimeKey > 0) {
            TimeKey--;
            // N falls from 1 toward 0, so KeyMove is read forward at 1−N while KeyAnim shrinks the
            // key.
            float N = (float)TimeKey / (GameManager.FrameRate* TimeToDoor);
            KeyGame.transform.parent.position = KeyPosition + Distance *  KeyMove.Evaluate(1-N);
            KeyGame.transform.parent.transform.localScale = Vector3.one * KeyAnim.Evaluate(N);
            LightObject.transform.localEulerAngles += new Vector3(0, 0, 2);
            LightObject.transform.parent.position = KeyGame.transform.parent.position;
            LightObject.transform.parent.transform.localScale = Vector3.one * KeyAnim.Evaluate(N);
            Chair.transform.position += new Vector3(ChairSpeed,0,0);
            if(TimeKey == 0){
                Sound.PlayOtherAudioClip(Sound.KeyFillINClip, 1);
            }
            return false;
        }
        else {
            // After arriving, it waits FrameRate more frames before reporting that it is done.
            if(TimeKey > -GameManager.FrameRate){
                TimeKey--;
                return false;
            }else
                {
                    return true;
                }
        }
    }
    public void CreateCoin(Vector3 TargetPo) {
        // The index alternates, so the first coin uses CoinPosition[1], the next CoinPosition[0],
        // and so on.
        CurrentLock ++;
        CurrentLock = CurrentLock % 2;
        GameObject O = Instantiate(Coin, CoinPosition[CurrentLock], Quaternion.identity) as GameObject;
        // SendMessage calls the new object's Set with the target position.
        O.SendMessage("Set", TargetPo);
        Effect.CreateObjectEffect(Effect.EffectType.Smoke,CoinPosition[CurrentLock],null);
        Sound.PlayOtherAudioClip(Sound.CoinSpawn, 1);
    }




}
