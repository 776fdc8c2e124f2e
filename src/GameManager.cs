/*
 * Runs the game as a frame-counted state machine: Update switches on the static GameScr each
 * frame, advancing the timer, routing touches and updating monsters during play, animating the
 * win/lose popup, and tweening the camera between rooms. Touch hits reach OnTouch, which acts by
 * collider tag on monsters, bosses, breakable objects, clocks and coins. A win calls ChangeRoom,
 * which moves the camera target one screen width right, rebuilds the next room through SetRoom and
 * enters the ChangeRoom tween before play resumes. Rooms cycle through 1..MaxRoom while
 * CurrentLevel keeps rising and scales egg health. Every timer counts Update calls, so durations
 * in seconds are multiplied by FrameRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    
	public static GameManager instance;

    /// <summary>
    /// Rooms are numbered from 1; AddMonsterObject is indexed by room minus one, and the background
    /// children are found by the names "BackGround" plus the room number.
    /// </summary>
    public static int MaxRoom = 3;

    /// <summary>
    /// Z values used as depth layers when placing backgrounds, shadows, effects and UI.
    /// </summary>
    public static int BackGroundDeep = 10;
    public static int ShadowDeep = 9;
    public static int GroundEffectDeep = 8;
    public static int FaceEffectDeep = -8;
    public static int ScoreEffectDeep = -50;
    public static int UIDeep = -60;
    public static int TreeDeep = -45;
    public static int MonsterJump = -26;
    public static int NumberOfCoinAtTheEnd = 10;
    /// <summary>
    /// Timers are counted in frames, so seconds times FrameRate gives frames, e.g. TimeWinOrLose of
    /// 2 s is 100 frames; SetUp also makes this the target frame rate.
    /// </summary>
    public static int FrameRate = 50;

	/// <summary>
	/// Static, so it outlives this object; MonsterAnimation reads it to freeze animations outside
	/// Game and ChangeRoom.
	/// </summary>
	public static State GameScr;	
	public static DeviceType Device;

    /// <summary>
    /// StartGame overwrites this with 1.
    /// </summary>
    public static int CurrentRoom = 2;

	public AnimationCurve ShadowCurve;
    public AnimationCurve Curve;

	public SpawnPoint SpawnPointScript;
	public MonsterController MonsterControl;
    public TimeGame TimeG;
	public Key KeyGame;
	public GameObject BackGround;
    public WinOrLose Popup;
    public GameObject CameraObject;    
	public GameObject [] AddMonsterObject;
    public GameObject SoundObject;
    public PowerBar PB;

    public static float TimeBossBlur = 1f;
    public static float TimeEnableTouchColliderDelay = 0.5f;

    /// <summary>
    /// In the Coin state the counter starts at 0.25 × 50 = 12.5 and falls by 1 per frame through
    /// 0.5 to -0.5, so each coin waits 13 frames and then spawns on the next.
    /// </summary>
    private float TimeDelayPerCoin = 0.25f;
	private bool IsAlreadyTouchKey;
    private float TimeWinOrLose = 2f; //วิ
    private float TimeAppearPopup = 1f; //วิ
    /// <summary>
    /// Evaluated when the object is created, so 50 frames for the camera tween; later changes to
    /// FrameRate do not alter it.
    /// </summary>
    private float TimeChangeRoom = FrameRate * 1;
    private int CurrentCoin;
	private float CurrentTime;
    private Button btnPause;
    /// <summary>
    /// None means no pause is in progress.
    /// </summary>
    private State stateSavedWhenPause = State.None;

    /// <summary>
    /// The x advances by one screen width on every room change and never wraps, unlike CurrentRoom,
    /// so the play area keeps scrolling right while backgrounds are moved ahead of it.
    /// </summary>
    public static Vector3 CameraPostion;

    public static int EggHealth;
    public static int NumberOfEgg;
    public static int CurrentLevel;

    void Awake()
    {
        // LoadLevel does not end this method, so SetUp below still runs before the scene switch.
        if(SplashLoader.ISLOADED == false)
        {
            Application.LoadLevel(0);
        }

        SetUp();
    }

    // Use this for initialization
	void Start () {
        // Requires a scene object named "Button Pause" carrying a Button; otherwise GetComponent
        // is called on null.
        btnPause = GameObject.Find("Button Pause").GetComponent<Button>();

        instance = this;

        SetMonsterControl();

        // Only a replay starts at once; in any other state the game waits until StartGame is
        // called.
        if (GameScr == State.Replay)
        {
            StartGame();
        }

    }

	// Update is called once per frame
	void Update () {
		// Intro, Pause and Key do nothing, which is how pauseGame freezes play.
		switch (GameScr) {
		case State.Intro:
			break;
		case State.Pause:
		    break;
		case State.Game:
            TimeG.UpdateGame(CurrentRoom);
            UpdateGameInput();
            MonsterControl.UpdateMonsterOnScreen(CurrentRoom);
		    break;
		case State.Win:
		case State.Lose:
            // Win and Lose both count down from 100 frames: the popup slides in over the first 50
            // frames, SetStar fires once at 50, and nothing happens from 49 down to 0.
            btnPause.interactable = false;
            if (CurrentTime > 0)
            {                
                CurrentTime--;
                if (CurrentTime > ((int)((TimeWinOrLose - TimeAppearPopup) * FrameRate)))
                {                    
                    // Progress rises from 0 to 1 over the slide-in, e.g. CurrentTime 75 gives 1 -
                    // (75 - 50) / 50 = 0.5.
                    float _a = 1-(CurrentTime - ((TimeWinOrLose - TimeAppearPopup) * FrameRate)) / ((FrameRate * TimeAppearPopup));

                    Popup.UpdateBoardAnim(_a);
                }
                else if(CurrentTime == ((int)((TimeWinOrLose - TimeAppearPopup) * FrameRate)))
                {
                    Popup.SetStar();
                }
            }
            else
            {
                // Only a win moves on; a loss stays here with the counter at 0.
                if (GameScr == State.Win)
                {
                    ChangeRoom();
                }
            }
		    break;
		case State.Key:
		    break;
        case State.ChangeRoom:

            
            if (CurrentTime > 0)
            {
                CurrentTime--;

                // f falls from 0.98 to 0 over the 50 frames while the camera progress 1 - f rises
                // to 1.
                float f = (CurrentTime) / TimeChangeRoom;

                Popup.UpdateBoardBack(f);
               
               UpdateCamera(CurrentRoom, 1 - (CurrentTime / TimeChangeRoom));
            }
            else
            {
                // Snaps the camera exactly to CameraPostion and turns off the previous room's
                // colliders, which stayed active during the tween.
                SetCamera(CurrentRoom);
                GameScr = State.Game;
                btnPause.interactable = true;
            }

            break;
		case State.Treasure:
		    
		    // Waits until KeyGame reports the key has reached the door before spawning coins.
		    if (KeyGame.IsToDoor(true)) {
		            ToCoin();
	        }
		    break;
		case State.Coin:
            
            
			// Input stays live here so coins can be collected while they are still spawning.
			UpdateGameInput();
                
			if (CurrentCoin > 0) {
				if (CurrentTime > 0) {
					CurrentTime --;
				} else {
					CurrentCoin --;
					CurrentTime = TimeDelayPerCoin*FrameRate;
                    KeyGame.CreateCoin(SpawnPointScript.GetRandomCoinPoint());
				}
			}
            // ToCoin fills NumberOfCoinAtTheEnd from the spawn point count; this state ends in a
            // win once it reads zero.
            if (NumberOfCoinAtTheEnd == 0)
            {
                ToWinOrLose(true);
            }
			break;
		}
	}
    /// <summary>
    /// Stores the state and switches to Intro rather than Pause; a second call before ResumeGame
    /// saves Intro, so resuming then stays in Intro.
    /// </summary>
    public void pauseGame()
    {        
        stateSavedWhenPause = GameScr;        
        GameScr = State.Intro;
    } 
    public void ResumeGame()
    {
        // With nothing saved, resume falls back to normal play.
        if(stateSavedWhenPause != State.None)
        {
            GameScr = stateSavedWhenPause;
        }
        else
        {
            GameScr = State.Game;
        }

        stateSavedWhenPause = State.None;
    }
	public static bool isDevicePhone() {
        if (Device == DeviceType.Android || Device == DeviceType.IOS)
        {
			return true;
		}
		return false;
	}

    /// <summary>
    /// Phones raycast each newly begun touch up to 1000 units; other platforms take the hits
    /// already gathered in Interaction.Instance.TouchList.
    /// </summary>
    private void UpdateGameInput()
    {
        if(Device == DeviceType.IOS || Device == DeviceType.Android)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(new Vector2(touch.position.x, touch.position.y));
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 1000))
                    {
                        OnTouch(hit.collider.tag, hit.collider.gameObject);
                    }
                }
            }
        }
        else
        {
		    foreach (Interaction.Data data in Interaction.Instance.TouchList) {
			    if (data.hit.collider != null) {
                    OnTouch(data.hit.collider.tag, data.hit.collider.gameObject);
			    }
		    }
        }
    }

	// tag and game object
	private void OnTouch(string Tag,GameObject HitObject){
		if (Tag == "Monster") {
			Vector3 Position = new Vector3(HitObject.transform.root.position.x,HitObject.transform.root.position.y,10f);            
			MonsterMovement m = HitObject.transform.root.gameObject.GetComponent<MonsterMovement> ();
			// Destroy's result decides whether a clock pickup is left at the monster's position.
			bool IsCreateClock = m.Destroy ();
			if (IsCreateClock) {
                TimeG.CreateClock (new Vector3 (Position.x,Position.y,0f));
			}
            // Win needs no monsters on screen, no spare eggs and the current egg broken.
            if (MonsterController.MonsterOnScreen.Count == 0 && NumberOfEgg == 0 && EggHealth <= 0)
            {
                ToWinOrLose(true);
            }
		} else if (Tag == "BigBoss" || Tag == "SmallBoss" || Tag == "NormalBoss") {

			Vector3 Position = new Vector3(HitObject.transform.root.position.x,HitObject.transform.root.position.y,10f);
			GameObject o = HitObject.transform.root.gameObject;
            // Every boss kill is worth a flat 900 points.
            Score.IncreaseScore(new Vector3(Position.x,Position.y,0f),900,MonsterType.Color.None);

			if (Tag == "BigBoss") {
                Effect.CreateBossDieEffect(new Vector3(Position.x, Position.y, FaceEffectDeep));
				MonsterControl.CreateMontersFromBoss (ReadINI.GreenBossSpawn,o.transform.position,3,2);
			} else if (Tag == "NormalBoss") {
                Effect.CreateBossDieEffect(new Vector3(Position.x, Position.y, FaceEffectDeep));
				MonsterControl.CreateMontersFromBoss (ReadINI.YellowBossSpawn,o.transform.position,3,1);
			} else if (Tag == "SmallBoss") {
                Effect.CreateBossDieEffect(new Vector3(Position.x, Position.y, FaceEffectDeep));
				MonsterControl.CreateMontersFromBoss (ReadINI.BlueBossSpawn,Position,3,0);
			} else {
				Effect.CreateDieEffect (Position);
				MonsterControl.CreateMontersFromBoss (4,Position,3,0);
			}
            Sound.PlayBossDie(Tag);
			// SendMessage to the root object; by default Unity logs an error if nothing there
			// handles "Destroy".
			o.SendMessage ("Destroy");

        }else if(Tag == "TouchObject" || Tag == "TouchFireObject" || Tag == "TouchFireObjectAddMonster")
        {
            // The collider sits on a child, so the InteractiveObject script must be on its direct
            // parent.
            GameObject parentObject = HitObject.transform.parent.gameObject;
            InteractiveObject script = parentObject.GetComponent<InteractiveObject>();

            Vector3 TouchPoint = new Vector3(script.ColliderObject.transform.position.x, script.ColliderObject.transform.position.y,0f);

            switch(Tag)
            {
                case "TouchObject":
                    // Smoke is placed half a unit in front of the shadow layer, at z 8.5.
                    Effect.CreateObjectEffect(Effect.EffectType.Smoke,new Vector3(TouchPoint.x,TouchPoint.y, GameManager.ShadowDeep -0.5f)); 
                    break;
                case "TouchFireObject":
                    Effect.CreateObjectEffect(Effect.EffectType.Fire,new Vector3(TouchPoint.x,TouchPoint.y, script.GraphicObject.transform.position.z - 1f));
                    break;
                case "TouchFireObjectAddMonster":
                    // This kind gets no effect but is still broken below.
                    break;
            }
            parentObject.SendMessage("Broken");           
        }
        else if(Tag == "Clock")
        {
            // ClockAdd is in seconds and is converted to frames before being added.
            TimeGame.AddTimeGame(ReadINI.ClockAdd * FrameRate);
            Vector3 _position = HitObject.transform.parent.position;
            Effect.CreateObjectEffect(Effect.EffectType.Smoke,new Vector3(_position.x, _position.y, GameManager.ShadowDeep - 0.5f));
            HitObject.transform.parent.gameObject.SendMessage("Collect",CurrentRoom);
        }
        else if (Tag == "Coin")
        {
            HitObject.transform.parent.gameObject.SendMessage("Collect",CurrentRoom);
        }
        else if(Tag == "TouchBGObject")
        {
           
            HitObject.transform.parent.gameObject.SendMessage("OnTouch");
        }
	}

    /// <summary>
    /// Only the Windows editor is detected as Edit; other editors and desktop builds fall into the
    /// last branch and use the Interaction-based input path.
    /// </summary>
    private void SetUp()
    {
        Application.targetFrameRate = FrameRate;

        Physics.IgnoreLayerCollision(9, 11, true);
        Physics.IgnoreLayerCollision(12, 10, true);
        Physics.IgnoreLayerCollision(12, 11, true);

        //check if its an editor since IOS and Android return false in the editor
        if (Application.platform == RuntimePlatform.WindowsEditor)
            Device = DeviceType.Edit;
        
        //check if its an IOS device
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            Device = DeviceType.IOS;

        //check if its an Andoid device
        else if (Application.platform == RuntimePlatform.Android)
            Device = DeviceType.Android;

        else
            Device = DeviceType.BrabeVo;
        
    }

    /// <summary>
    /// Stops the ticking sound and shows the key; Update then idles in the Key state.
    /// </summary>
    private void ToKey(Vector3 Position)
	{
		Sound.StopTicTacSound ();
        KeyGame.Enable(Position,CurrentRoom);
		GameScr = State.Key;
	}

	private void ToCoin()
	{
        CurrentTime = TimeDelayPerCoin * FrameRate;
        NumberOfCoinAtTheEnd = SpawnPoint.Points.Length;
        CurrentCoin = NumberOfCoinAtTheEnd;
		GameScr = State.Coin;
	}

    /// <summary>
    /// Example: from room 3 with level 3, CurrentRoom becomes 4 and wraps to 1 while CurrentLevel
    /// becomes 4, so egg health keeps growing across cycles. CameraPostion must advance before
    /// MoveRoom and SetRoom, which both place the new room from it.
    /// </summary>
    private void ChangeRoom()
    {
        IsAlreadyTouchKey = true;
        CurrentRoom ++;
        CurrentLevel++;

        if (CurrentRoom > MaxRoom)
        {
            CurrentRoom -= MaxRoom;
        }
        CameraPostion += new Vector3(SpawnPoint.ScreenSize.x, 0f, 0f);
        MoveRoom(CurrentRoom, new Vector3(CameraPostion.x,CameraPostion.y, 0f));
        SetRoom(CurrentRoom);
    
        // Set last so Update starts the camera tween only after the new room is built.
        GameScr = State.ChangeRoom;
        CurrentTime = TimeChangeRoom;
    }

    private void MoveRoom(int Room,Vector3 Position)
    {
        BackGround.transform.FindChild("BackGround" + Room).transform.position = Position;
        // The spawn point root is kept Room - 1 widths left of the background, e.g. room 2 placed
        // at x = 4W puts the root at 3W.
        SpawnPointScript.gameObject.transform.position = Position - new Vector3((Room - 1) * SpawnPoint.ScreenSize.x, 0f,0f);
    }

    /// <summary>
    /// Only a loss reports to the leaderboard; both outcomes start the 100-frame popup countdown
    /// and save the score.
    /// </summary>
    public void ToWinOrLose(bool IsWin)
    {
        if (IsWin)
        {
            GameScr = State.Win;

        }
        else
        {
            GameScr = State.Lose;
            LeaderBoardControl.instance.ReportScore(Score.TotalScore);
        }
        CurrentTime = TimeWinOrLose * FrameRate;
        bool IsAlreadySave = Score.SaveScore();
        Popup.SetWinOrLose(Score.TotalScore, Score.GetHighScore(), IsAlreadySave,IsWin);
    }

    public void StartGame()
    {
        CurrentRoom = 1;
        CurrentLevel = 1;
        // Room 1 gives camera x 0.
        CameraPostion = new Vector3((CurrentRoom - 1) * SpawnPoint.ScreenSize.x, 0f, 0f);
        SetCamera(CurrentRoom);
        SetRoom(CurrentRoom);
        GameScr = State.Game;
        btnPause.interactable = true;
    }

    /// <summary>
    /// Rebuilds a room for play: spawn points and starting monsters at CameraPostion, this room's
    /// collider on, every child with an InteractiveObject reset, then room score, timer, eggs and
    /// an empty red power bar.
    /// </summary>
    private void SetRoom(int Room)
    {
        SpawnPointScript.CreateSpawnPoint(Room,CameraPostion);
        MonsterControl.SetStartUpMonsters(Room,CameraPostion);

        BackGround.transform.FindChild("BackGround" + Room).transform.FindChild("Collider").gameObject.SetActive(true);
        
        for(int i=0;i < BackGround.transform.FindChild("BackGround" + Room).transform.childCount;i++)
        {
            if(BackGround.transform.FindChild("BackGround" + Room).transform.GetChild(i).gameObject.GetComponent<InteractiveObject>() != null)
            {
                BackGround.transform.FindChild("BackGround" + Room).transform.GetChild(i).gameObject.SendMessage("Reset");
            }
            
        }
        Score.ResetRoomScore();
        TimeG.Set(Room);
        SetEgg();
        SetPowerBar(true);
        PB.SetBarGraphic(0f, MonsterType.Color.Red);
    }

    private void SetCurrentRoom(int Room)
    {
        CurrentRoom = Room;
    }

    /// <summary>
    /// Turns off the colliders of every room except Room but never turns Room's on; SetRoom does
    /// that.
    /// </summary>
    private void SetCamera(int Room)
    {
        CameraObject.transform.position = new Vector3(CameraPostion.x,CameraPostion.y, CameraObject.transform.position.z);
        for (int i = 0; i < MaxRoom; i++)
        {
            if (i != Room - 1)
            {
                BackGround.transform.FindChild("BackGround" + (i + 1)).transform.FindChild("Collider").gameObject.SetActive(false);
            }
        }
    }

    private void UpdateCamera(int Room, float f)
    {
        // Moves from one screen width left of CameraPostion (the previous room) to CameraPostion
        // as the curve goes from 0 to 1; y is forced to 0.
        CameraObject.transform.position = new Vector3(CameraPostion.x - SpawnPoint.ScreenSize.x + SpawnPoint.ScreenSize.x * Curve.Evaluate(f), 0f, CameraObject.transform.position.z);
    }

    private void SetMonsterControl()
    {
        MonsterControl.Load(ShadowCurve);
    }

    public static float GetZPosition(float y)
    {
        // Maps height to depth, e.g. y = 192 gives z = 5.
        return ((y) / 384f) * 10f;
    }
    
    public enum DeviceType
    {        
        Android,
        IOS,
        BrabeVo,
        Edit,
        None
    }

    /// <summary>
    /// Update idles in Intro, Pause and Key; Replay is only checked in Start, and None marks an
    /// empty pause slot.
    /// </summary>
    public enum State
    {
        Intro,
        Game,
        Win,
        Lose,
        Key,
        Treasure,
        Coin,
        ChangeRoom,
        Pause,
        Replay,
        None,
    }

    /// <summary>
    /// A zero combo does nothing, and once EggHealth is 0 further hits are ignored, so the break
    /// below happens once per egg.
    /// </summary>
    public void HitEgg(int LifeCombo,MonsterType.Color C)
    {
        if (LifeCombo == 0)
        {
            return;
        }
        if (EggHealth > 0)
        {           
            EggHealth -= LifeCombo;
            AddMonsterObject[CurrentRoom - 1].SendMessage("ShakEgg",LifeCombo);
            if (EggHealth < 0)
            {
                EggHealth = 0;
            }
            // Fraction of damage taken against the level's maximum, e.g. 12 left of 20 gives 1 -
            // 12/20 = 0.4.
            float _f = 1f - ((float)EggHealth / (ReadINI.EggHealth + (ReadINI.EggHealthIncrease * (CurrentLevel-1))));
            AddMonsterObject[CurrentRoom - 1].SendMessage("setHealth", _f);
            // The power bar fills by fifths of the running combo.
            PB.SetBarGraphic(Score.TotalCombo / 5f, C);
            if (EggHealth == 0)
            {
                
                Egg e = AddMonsterObject[CurrentRoom - 1].GetComponent<Egg>();
                Vector3 _position = new Vector3(e.EggObject.transform.position.x, e.EggObject.transform.position.y, 0f);
                // Bosses from a broken egg grow by level and are clamped to between 1 and the
                // number of directions.
                int NumberOfBossSPawn = ReadINI.NumberOfBossSpawn + (ReadINI.NumberOfBossIncreasePerEgg * (CurrentLevel - 1));
                MonsterControl.CreateMonstersFromTheFire(Mathf.Clamp(NumberOfBossSPawn,1,MonsterController.Direction.Length), _position, 2);
                Effect.CreateObjectEffect(Effect.EffectType.Fire, new Vector3(_position.x, _position.y,FaceEffectDeep));
                e.RemoveEgg();
                SetPowerBar(false);
            }
        }
    }

    private void SetPowerBar(bool IsActive)
    {
        PB.SetActive(IsActive);
    }

    private void EffectEmit(MonsterType.Color C)
    {
        PB.EffectEmit(C);
    }

    /// <summary>
    /// Only replaces the egg while spares remain, resetting health to the level's maximum.
    /// </summary>
    private void NewEgg()
    {
        if (NumberOfEgg > 0)
        {
            NumberOfEgg--;
            EggHealth = ReadINI.EggHealth + (ReadINI.EggHealthIncrease * (CurrentLevel-1));
            AddMonsterObject[CurrentRoom - 1].SendMessage("NewEgg");
        }
    }

    /// <summary>
    /// NumberOfEgg counts spares after the egg placed here, hence the decrement, e.g. a configured
    /// 3 leaves 2.
    /// </summary>
    private void SetEgg()
    {
        EggHealth = ReadINI.EggHealth + (ReadINI.EggHealthIncrease * (CurrentLevel-1));
        NumberOfEgg = ReadINI.NumberOfEgg;
        AddMonsterObject[CurrentRoom - 1].SendMessage("Reset");
        NumberOfEgg--;
    }

    private void setGameToIntro()
    {
        GameScr = State.Intro;
    }
}
