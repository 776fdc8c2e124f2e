/*
 * Runs the round timer in frames and draws it as a bar that turns red and ticks below 20 percent.
 * UpdateGame counts down one frame per call and reports a loss at zero. AddTimeGame adds or
 * removes time, and Update animates the change, either filling a bonus bar toward the new total or
 * draining an alert bar that shows the time just lost. Set must run for each room before
 * UpdateGame or CreateClock, because it fills MaxTime and the clock counter.
 */
using UnityEngine;

public class TimeGame : MonoBehaviour {

	public static GameObject ClockPosition;
	public GameObject GreenBar;
	public GameObject RedBar;
	public GameObject Clock;
	
	public static int CurrentTimeGame;
	public static int TimeShaking;

	public static int MaxTime;
	public static Transform T;
	
	public static GameObject ArletBar;
	public static GameObject BonusBar;
	
	public static int ArletTime;
	public static int BonusTime;
	public static int ArletSpeed = -3;
	public static int BonusSpeed = 5;
	
	int CurrentClock;
	int NumberOfClock;
	
	bool IsCreateClock = false;
	
	void Awake () {
		T = transform;
		SetBarGraphic(1,GreenBar);
		ArletBar = transform.FindChild("ArletBar").gameObject;
		BonusBar = transform.FindChild("BonusBar").gameObject;
		
		SetAlpha(ArletBar.transform.GetChild(0).gameObject,0.5f);
		SetAlpha(BonusBar.transform.GetChild(0).gameObject,0.5f);
		
		ClockPosition = transform.FindChild("ClockPosition").gameObject;
		
	}
	void Reset () {
		
	}
	
	void Update()
	{
		if(TimeShaking > 0)
		{
			TimeShaking--;
			// PingPong gives 0 to 0.2, so f runs from -0.1 to 0.1 and the tilt swings between -5
			// and 5 degrees for FrameRate frames.
			float f = Mathf.PingPong(Time.time * 2, 0.2f) - 0.1f;
			
			T.localEulerAngles = new Vector3(0,0,f * 50);
			
			if(TimeShaking == 0)
				T.localEulerAngles = new Vector3(0,0,0);
		}
		
		if(ArletTime > 0)
		{
			ArletBar.SetActive(true);
			ArletTime += ArletSpeed;
			// Drawn on top of the current time, so the bar covers the part just lost and shrinks
			// by 3 frames' worth each frame.
			SetBarGraphic((float)(ArletTime + CurrentTimeGame)/GetMaxTimeGame(GameManager.CurrentRoom),ArletBar);
			if(ArletTime <= 0)
			{
				ArletBar.SetActive(false);
			}
		}
		
		if(BonusTime > CurrentTimeGame)
		{
			BonusBar.SetActive(true);
			// Time rises by 5 while the target falls by 1 each frame, so a 300-frame bonus closes
			// in 50 frames.
			CurrentTimeGame += BonusSpeed;
			BonusTime --;
			if(CurrentTimeGame > BonusTime)
				CurrentTimeGame = BonusTime;
			
			SetBarGraphic((float)BonusTime/GetMaxTimeGame(GameManager.CurrentRoom),BonusBar);
			if(BonusTime <= CurrentTimeGame)
			{
				BonusBar.SetActive(false);
				BonusTime = 0;
			}
		}
	}
	
	public static void Shak()
	{
		TimeShaking = GameManager.FrameRate;
	}
	
	public void Set(int Room)
	{
		CurrentTimeGame = GetMaxTimeGame(Room);		
		MaxTime = CurrentTimeGame;
		
		NumberOfClock = ReadINI.TimeClockAppear.Length;
		CurrentClock = NumberOfClock - 1;
		
		ArletBar.SetActive(false);
		BonusBar.SetActive(false);
	}
	
	public void CreateClock(Vector3 Position)
	{
		// Thresholds are used from the last entry of TimeClockAppear downward. With {25, 50, 75},
		// clocks appear at 75, 50 and then 25 percent remaining, at most one per call.
		if(CurrentClock >= 0 && (float)CurrentTimeGame/MaxTime <= ReadINI.TimeClockAppear[CurrentClock]/100f)
		{
			Instantiate(Clock,new Vector3(Position.x,Position.y, GameManager.BackGroundDeep - 1),Quaternion.identity);
			CurrentClock --;
		}
	}

	int GetMaxTimeGame(int Room)
	{
		switch(Room)
		{
			case 1:
				// Multiplies the configured seconds by frames per second; for example, 60 s at 60
				// fps gives 3600. Any other room gets 1000.
				return (ReadINI.Room1TimeGame * GameManager.FrameRate);
			case 2:
				return (ReadINI.Room2TimeGame * GameManager.FrameRate);
			case 3:
				return (ReadINI.Room3TimeGame * GameManager.FrameRate);
		}
		return 1000;	
	}
	
	public static void AddTimeGame(int n)
	{
		if(n >= 0)
		{
			if(ArletTime > 0)
			{
				ArletTime = 0;
				ArletBar.SetActive(false);
			}
			// The added time builds on whichever is larger, the pending bonus or the current time,
			// and is capped at MaxTime.
			BonusTime = Mathf.Min(Mathf.Max(BonusTime, CurrentTimeGame) + n, MaxTime);
			Sound.PlayOtherAudioClip(Sound.TimeAdd,1);
		}
		else
		{
			// A pending bonus is committed at once, so the loss is taken from the full amount.
			if(BonusTime > CurrentTimeGame)
			{
				CurrentTimeGame = BonusTime;
				BonusBar.SetActive(false);
				BonusTime = 0;
			}
			ArletTime = -n;
			CurrentTimeGame += n;
			Sound.PlayOtherAudioClip(Sound.TimeReduce,1);
		}
		
		CurrentTimeGame = Mathf.Clamp(CurrentTimeGame,0,MaxTime);
	}
	public void UpdateGame(int Room) 
	{
		if(CurrentTimeGame > 0)
		{
			CurrentTimeGame --;
			SetGreenBar((float)CurrentTimeGame/GetMaxTimeGame(Room));
		}
		else
		{
			SetGreenBar((float)CurrentTimeGame/GetMaxTimeGame(Room));
			Sound.StopTicTacSound();
			GameObject Object = GameObject.Find("GameManager");
			GameManager GM = Object.GetComponent<GameManager>();	
			GM.ToWinOrLose(false);
		}
	}
	
	void SetGreenBar(float f)
	{
		if( f <= 0.2f)
		{
			if(!RedBar.activeSelf)
			{
				RedBar.SetActive(true);
				GreenBar.SetActive(false);
			}
			SetBarGraphic(f, RedBar);
			Sound.PlayTicTacSound();
		}
		else
		{
			if(!GreenBar.activeSelf)
			{
				RedBar.SetActive(false);
				GreenBar.SetActive(true);
			}
			SetBarGraphic(f, GreenBar);
			Sound.StopTicTacSound();
		}
	}
	
	void SetBarGraphic(float f, GameObject Bar)
	{
		//0.285 start
		//0.1 end
		
		//		0.285 + F * (1 - 0.1 - 0.285)

		float Start = 0.285f;
		float End = 0.1f;

		// Maps f from 0..1 to a scale of 0.285..0.9; for example, f = 0.5 gives 0.5925. SetUVMesh
		// then crops the texture to the same width instead of squashing it.
		float f2 = Start + f*(1-End-Start);
		Bar.transform.localScale = new Vector3(f2,1,1);
	 	SetUVMesh(Bar.transform.GetChild(0).gameObject, f2);
	}
	
	void SetUVMesh (GameObject G, float f)
	{
		MeshFilter M = G.GetComponent<MeshFilter>();
		
		Vector2[] temp = new Vector2[4];
		
		temp[0] = new Vector2(0,0);
		temp[1] = new Vector2(1 * f,1);
		temp[2] = new Vector2(1 * f,0);
		temp[3] = new Vector2(0,1);
		
		M.mesh.uv = temp;
	}

	void SetAlpha(GameObject G, float f)
	{
		MeshFilter M = G.GetComponent<MeshFilter>();
		
		Color[] Colors = new Color[4];
		
		for(int i = 0;i < Colors.Length;i ++)
		{
			Colors[i] = new Color(1,1,1,f);
		}
		
		M.mesh.colors = Colors;
	}
}
