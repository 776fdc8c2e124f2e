/*
 * Spawns, tracks and scales the monsters of a room-based level, with tuning values read from
 * ReadINI. SetStartUpMonsters fills a room from spawn points, and UpdateMonsterOnScreen then adds
 * one monster at a time, spaced by a frame delay, while the shared MonsterOnScreen list is below
 * the room's cap. Several choices (level, type, shell, art, boss kind, spawn area) use the same
 * weighted pick: roll 1..100 and walk a percentage array until the running sum reaches the roll.
 * The static OnMonsterTouch removes a monster, counts the kill and advances NumberOfWave, which
 * raises speed and changes the art chosen.
 */
using UnityEngine;
using System.Collections;

public class MonsterController : MonoBehaviour {

	/// <summary>
	/// Shared by every instance and set only through Load.
	/// </summary>
	public static AnimationCurve ShadowCurve;
	/// <summary>
	/// Reset to zero by SetStartUpMonsters and compared against the wave threshold in
	/// OnMonsterTouch.
	/// </summary>
	public static int TotalMonstersKill;
	public static int NumberOfWave;
	public GameObject[] Room1Monster;
	public GameObject[] Room2Monster;
	public GameObject[] Room3Monster;
	
	/// <summary>
	/// Eight directions, counterclockwise from right, that pair by index with AnimationName. The
	/// diagonals are not normalized, so their length is √2.
	/// </summary>
	public static Vector3[] Direction = new Vector3[]{new Vector3(1,0,0),
		new Vector3(1,1,0),
		new Vector3(0,1,0),
		new Vector3(-1,1,0),
		new Vector3(-1,0,0),
		new Vector3(-1,-1,0),
		new Vector3(0,-1,0),
		new Vector3(1,-1,0)};
	public static string[] AnimationName = new string[]{"Right", "UpRight", "Up", "UpLeft", "Left", "DownLeft", "Down", "DownRight"};
	int CurrentMonsterAppearDelayTime;
	/// <summary>
	/// Counted in calls to UpdateMonsterOnScreen: FrameRate * 0.5 frames, truncated to an int.
	/// </summary>
	int MonsterAppearDelayTime = (int)(GameManager.FrameRate * 0.5f);
	int NumberOfMonsterOnFire = 0; 

	/// <summary>
	/// Holds every spawned monster except the one from CreatBoss. Its Count is the on-screen cap
	/// check and part of the wave check.
	/// </summary>
	public static ArrayList MonsterOnScreen = new ArrayList();

	public void Reset()
	{
		NumberOfWave = 0;
	}

	public void Load(AnimationCurve A)
	{
		// Load also resets the wave, so the wave starts at zero on each load.
		ShadowCurve = A;
		Reset ();
	}

	public void CreateMonstersFromTheFire(int Number, Vector3 Position, int Room)
	{
		ArrayList d = new ArrayList ();
		// The pool of direction indices. Each index is removed once used, so no two monsters share
		// a direction, and Number must not exceed 8.
		for(int i = 0; i < Direction.Length; i++)
			d.Add (i);
		for (int i = 0; i < Number; i++) {
			int id = (int)d [Random.Range(0, d.Count)];
			CreatBossWithDirection(Position, Direction [id]);
			d.Remove (id);
			// One fire spawn is used up for each boss created here.
			NumberOfMonsterOnFire--;
		}
		Camera.main.gameObject.SendMessage ("CameraShaking", false);
	}

	public void CreateMontersFromBoss(int Number, Vector3 Position, int Room, int TypeBoss)
	{
		ArrayList d = new ArrayList ();
		for(int i = 0; i < Direction.Length; i++)
			d.Add (i);
		for (int i = 0; i < Number; i++) {
			int id = (int)d [Random.Range(0, d.Count)];
			
			if(TypeBoss == 2)
			{
				CreateMonsterWithDirection(Position, Room, false, Direction [id]);
			}
			else if(TypeBoss == 1)
			{
				CreateMonsterWithDirection(Position, Room, false, Direction [id]);
			}
			else
			{
				CreateMonsterWithDirection(Position, Room, false, Direction [id]);
			}
			d.Remove (id);
		}
	}

	/// <summary>
	/// Starts a room: clears the shared list, zeroes kills and fills the room up to its cap. Spawn
	/// point indices are used once each through IDP.
	/// </summary>
	public void SetStartUpMonsters(int Room, Vector3 CameraPosition)
	{
		MonsterOnScreen.Clear();
		ArrayList IDP = new ArrayList ();
		NumberOfMonsterOnFire = GetMonsterFromFire (Room);
		TotalMonstersKill = 0;

		GameObject[] arr = new GameObject[1];
		for (int i = 0; i < SpawnPoint.Points.Length; i++)
			IDP.Add (i);
	
		int n = 0;
		switch(Room)
		{
		// Room 1 also places two stationary monsters 280 units right of the camera, facing
		// Direction[4] (left). They count toward the cap, so the room's maximum must be at least
		// n.
		case 1:
			n = 2;
			CreateStandMonster(new Vector3(280f + CameraPosition.x, 50,0), Room, Direction[4]);
			CreateStandMonster(new Vector3(280f + CameraPosition.x, -100,0), Room, Direction[4]);
			break;
		}

		arr = new GameObject[GetNumberOfStartUpMonster(Room) - n];
		for (int i = 0; i < arr.Length; i++) {
			int Id = GetRoomRandomPosition(Room, IDP);
			if(Id != -1)
			{
				arr [i] = CreateMonster (SpawnPoint.Points [Id], Room, false);
				IDP.Remove(Id);
			}
		}
	}

	int GetMonsterFromFire(int Room)
	{
		// The Room argument does not affect the result: it is always bosses spawned times eggs.
		return ReadINI.NumberOfBossSpawn*ReadINI.NumberOfEgg;
	}

	int GetNumberOfStartUpMonster(int Room)
	{
		switch (Room) {
		case 1 :
			return ReadINI.MaximumMonstersOnScreen1;
		case 2 :
			return ReadINI.MaximumMonstersOnScreen2;
		case 3 :
			return ReadINI.MaximumMonstersOnScreen3;
		}
		return 0;
	}

	public void UpdateMonsterOnScreen(int Room)
	{
		// The countdown runs down to zero each call. CreateMonster resets it, so at most one
		// monster appears per call and spawns are spaced by MonsterAppearDelayTime calls.
		if (CurrentMonsterAppearDelayTime > 0)
			CurrentMonsterAppearDelayTime--;
		if (MonsterOnScreen.Count < GetNumberOfStartUpMonster (Room) && GameManager.EggHealth > 0 && CurrentMonsterAppearDelayTime == 0) {
			AddMonster(Room);	
		}
	}
	
	/// <summary>
	/// Example: MonstersPerWave 10, increase 5, wave 0, kills now 5 with 6 on screen, G still
	/// included. 11 &gt; 10, so the wave becomes 1 and the next threshold is 15. The check runs
	/// before G is removed.
	/// </summary>
	public static void OnMonsterTouch(GameObject G)
	{
		TotalMonstersKill++;
		
		if(TotalMonstersKill + MonsterOnScreen.Count > ReadINI.MonstersPerWave + NumberOfWave*ReadINI.MonstersIncreasePerWave)
		{
			NumberOfWave++;
		}
		MonsterOnScreen.Remove(G);
	}

	void AddMonster(int Room)
	{
		// The far off-screen point and IsMoveIn true are handed to MonsterMovement.Set for the
		// monster's entry.
		CreateMonster (new Vector3 (-1000, 1000, 0), Room, true);
	}

	public GameObject CreateMonster(Vector3 Position, int Room, bool IsMoveIn)
	{
		// Level is picked first because in room 3 the type's odds depend on it, and the type then
		// picks art, speed, max move and distance.
		MonsterType.Level Level = GetMonsterLevel (Room);
		MonsterType.Type Type = GetMonsterType (Room, Level);
		MonsterType.ShellType Shell = GetShellRoom ();
		
		GameObject A = Instantiate (GetRandomMonterArt(Room, Type) , new Vector3 (Position.x, Position.y, 0), Quaternion.identity)as GameObject;
		MonsterMovement Movement = A.GetComponent<MonsterMovement> ();
		Movement.Set (GetMonsterSpeed (Room, Type, GetWave()), Type, Level, IsMoveIn,true, Vector3.zero, GetMonsterMaxMove(Room, Type), GetDistanceToMove(Room,Type), Shell);
		MonsterOnScreen.Add (A);
		// Restarts the spawn delay used by UpdateMonsterOnScreen.
		CurrentMonsterAppearDelayTime = MonsterAppearDelayTime;
		return A;
	}
	
	public GameObject CreateMonsterWithDirection(Vector3 Position, int Room, bool IsMoveIn, Vector3 FristDirection)
	{
		MonsterType.Level Level = GetMonsterLevel (Room);
		MonsterType.Type Type = GetMonsterType (Room, Level);
		MonsterType.ShellType Shell = GetShellRoom ();
		
		GameObject A = Instantiate (GetRandomMonterArt (Room, Type), new Vector3 (Position.x, Position.y, 0), Quaternion.identity) as GameObject;
		MonsterMovement Movement = A.GetComponent<MonsterMovement> ();
		// Unlike CreateMonster, this passes false and the given first direction to Set instead of
		// true and Vector3.zero.
		Movement.Set (GetMonsterSpeed (Room, Type, GetWave ()), Type, Level, IsMoveIn, false, FristDirection, GetMonsterMaxMove (Room, Type), GetDistanceToMove (Room, Type), Shell);
		MonsterOnScreen.Add (A);
		CurrentMonsterAppearDelayTime = MonsterAppearDelayTime;
		return A;
	}

	int GetWave()
	{
		return NumberOfWave;
	}
	
	public void CreatBoss()
	{
		// The boss from this method is not added to MonsterOnScreen, so it counts toward neither
		// the cap nor the wave check.
		GameObject A = Instantiate (Room3Monster [0], new Vector3 (SpawnPoint.ScreenSize.x*2 + 252, -20, 0), Quaternion.identity)as GameObject;
		MonsterMovement Movement = A.GetComponent<MonsterMovement> ();
		Movement.Set (ReadINI.Room3MonsterBossSpeed, MonsterType.Type.Boss, MonsterType.Level.Level2, false, true, Vector3.zero, 5, ReadINI.Room3DistanceMoveOfBoss, MonsterType.ShellType.None);
	}
	
	/// <summary>
	/// The Direction parameter hides the static Direction array inside this method. No delay reset
	/// here, unlike CreateSmallerBossWithDirection.
	/// </summary>
	public void CreatBossWithDirection(Vector3 Position, Vector3 Direction)
	{
		int R = Random.Range (0, 100) + 1;
		int g = 0;
		float SumD = 0;
		float[] p = ReadINI.PercentageOfBoss;
		// Weighted pick. With p = {50,30,20} and R = 65: 65 > 50, so SumD = 50 and g = 1. Then 65
		// ≤ 80, so g stays 1. A roll past the total lands on the last index.
		while(!(R <= p[g]+SumD || g == p.Length -1)){
			SumD += p[g];
			g++;
		}

		GameObject A = Instantiate (Room3Monster [g], new Vector3 (Position.x, Position.y, 0), Quaternion.identity)as GameObject;
		MonsterOnScreen.Add(A);
		MonsterMovement Movement = A.GetComponent<MonsterMovement> ();
		Movement.Set (ReadINI.Room3MonsterBossSpeed, MonsterType.Type.Boss, MonsterType.Level.Level2, false, false, Direction, 5, ReadINI.Room3DistanceMoveOfBoss, MonsterType.ShellType.None);
	}
	
	public GameObject CreateSmallerBossWithDirection(Vector3 Position, Vector3 FristDirection, int n)
	{
		GameObject A = Instantiate (Room3Monster [n], new Vector3 (Position.x, Position.y, 0), Quaternion.identity)as GameObject;
		MonsterMovement Movement = A.GetComponent<MonsterMovement> ();
		Movement.Set (ReadINI.Room3MonsterBossSpeed, MonsterType.Type.Boss, MonsterType.Level.Level2, false, false, FristDirection, 5, ReadINI.Room3DistanceMoveOfBoss, MonsterType.ShellType.None);
		MonsterOnScreen.Add (A);
		CurrentMonsterAppearDelayTime = MonsterAppearDelayTime;
		return A;
	}

	public GameObject CreateStandMonster(Vector3 Position, int Room, Vector3 Direction)
	{
		MonsterType.Type T = MonsterType.Type.Stand;
		GameObject A = Instantiate (GetRandomMonterArt (Room, T), new Vector3 (Position.x, Position.y, 0), Quaternion.identity) as GameObject;
		MonsterMovement Movement = A.GetComponent<MonsterMovement> ();
		// Speed 0 and max move 0, so the monster stays in place.
		Movement.Set (0, T, MonsterType.Level.Level1, false, false, Direction, 0, 1,MonsterType.ShellType.None);
		MonsterOnScreen.Add (A);
		return A;
	}

	MonsterType.ShellType GetShellRoom()
	{
		int R = Random.Range (0, 100) + 1;
		int g = 0;
		float SumD = 0;
		float[] p = ReadINI.PercentageOfShell;
		while(!(R <= p[g]+SumD  || g == p.Length -1)){
			SumD += p[g];
			g++;
		}

		// Indices past 3 fall back to None.
		switch(g)
		{
		case 0:
			return MonsterType.ShellType.None;
		case 1:
			return MonsterType.ShellType.Normal;
		case 2:
			return MonsterType.ShellType.Strong;
		case 3:
			return MonsterType.ShellType.Spiky;
		}
		return MonsterType.ShellType.None;
	}

	GameObject GetRandomMonterArt(int Room, MonsterType.Type T)
	{
		// On level 1 the art is fixed: index 0 in wave 0 and index 2 afterwards. Room 3 uses the
		// Walk or Jump array by type, and other types fall through to the weighted pick.
		if (GameManager.CurrentLevel == 1)
		{
			if (GetWave () == 0) {
				if(Room == 1)
					return Room1Monster [0];
				if(Room == 2)
					return Room2Monster [0];
				switch(T)
				{
				case MonsterType.Type.Walk:
					return Room1Monster [0];
				case MonsterType.Type.Jump:
					return Room2Monster [0];
				}
			}
			else {
				if(Room == 1)
					return Room1Monster [2];
				if(Room == 2)
					return Room2Monster [2];
				switch(T)
				{
				case MonsterType.Type.Walk:
					return Room1Monster [2];
				case MonsterType.Type.Jump:
					return Room2Monster [2];
				}
			}
		}
		GameObject[] TempArr = new GameObject[1];
		int R = Random.Range (0, 100) + 1;
		int g = 0;
		float SumD = 0;
		float[] p = new float[0];

		switch (Room) {
		case 1:
			TempArr = Room1Monster;
			p = ReadINI.PercentageOfMonsterStyleInRoom1;
			break;
		case 2:
			TempArr = Room2Monster;
			p = ReadINI.PercentageOfMonsterStyleInRoom2;	
			break;
		case 3:
			// Room 3 has no art array of its own here. Walk and Jump reuse the room 1 and room 2
			// arrays and odds.
			switch(T)
			{
			case MonsterType.Type.Walk:
				TempArr = Room1Monster;
				p = ReadINI.PercentageOfMonsterStyleInRoom1;
				break;
			case MonsterType.Type.Jump:
				TempArr = Room2Monster;
				p = ReadINI.PercentageOfMonsterStyleInRoom2;	
				break;
				
			}
			break;
		}
		// p must be non-empty (room 1–3, or Walk/Jump in room 3), and TempArr needs at least
		// p.Length entries, because g indexes it directly.
		while(!(R <= p[g]+SumD || g == p.Length -1))
		{
			SumD += p[g];
			g++;
		}
		return TempArr [g];
	}
	
	float GetDistanceToMove(int Room, MonsterType.Type Type)
	{
		switch(Room)
		{
		case 1:
			return ReadINI.Room1DistanceMove;
		case 2:
			return ReadINI.Room2DistanceMove;
		case 3:
			switch(Type)
			{
			case MonsterType.Type.Walk:
				return ReadINI.Room3DistanceWalk;
			case MonsterType.Type.Jump:
				return ReadINI.Room3DistanceJump;
			}
			break;
		}
		return 0;
	}
	
	int GetMonsterMaxMove(int Room, MonsterType.Type Type)
	{
		switch(Room)
		{
		case 1:
			return ReadINI.NumberOfMaxWalk;
		case 2:
			return ReadINI.NumberOfMaxJump;
		case 3:
			switch(Type)
			{
			case MonsterType.Type.Walk:
				return ReadINI.NumberOfMaxWalk;
			case MonsterType.Type.Jump:
				return ReadINI.NumberOfMaxJump;
			}
			break;
		}
		return 0;
	}
	
	float GetMonsterSpeed(int Room, MonsterType.Type T, int Wave)
	{
		// Speed grows linearly with wave. Base 2, increase 0.5, wave 3 gives 3.5.
		float Bonus = ReadINI.SpeedIncreasePerLevel * Wave;
		switch (Room) {
		case 1 :
			return ReadINI.Room1MonsterSpeed + Bonus;
		case 2 :
			return ReadINI.Room2MonsterSpeed + Bonus;
		case 3 :
			switch(T)
			{
			case MonsterType.Type.Walk:
				return ReadINI.Room3MonsterWalkSpeed + Bonus;
			case MonsterType.Type.Jump:
				return ReadINI.Room3MonsterJumpSpeed + Bonus;
			}
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// Returns 0+1+…+(n−1). For n = 4 that is 6, and for n ≤ 1 it is 0.
	/// </summary>
	int GetSum(int n)
	{
		int S = 0;
		for (int i = 0; i < n; i++)
			S += i;
		
		return S;
	}
	
	MonsterType.Type GetMonsterType(int Room, MonsterType.Level LV)
	{
		switch (Room) {
		case 1 :
			return MonsterType.Type.Walk;
		case 2 :
			return MonsterType.Type.Jump;
		case 3 :
			// The walk chance for level k is the first entry of PercentageOfMonsterLevelInRoom k.
			// A value of 40 gives Walk for rolls 1–40, otherwise Jump.
			int R = Random.Range (0, 100)+1;
			switch (LV) {
			case MonsterType.Level.Level1 :
				if(R <= ReadINI.PercentageOfMonsterLevelInRoom1[0])
					return MonsterType.Type.Walk;
				else 
					return MonsterType.Type.Jump;
			case MonsterType.Level.Level2 :
				if(R <= ReadINI.PercentageOfMonsterLevelInRoom2[0])
					return MonsterType.Type.Walk;
				else 
					return MonsterType.Type.Jump;
			case MonsterType.Level.Level3 :
				if(R <= ReadINI.PercentageOfMonsterLevelInRoom3[0])
					return MonsterType.Type.Walk;
				else 
					return MonsterType.Type.Jump;
			}
			break;
		}
		return MonsterType.Type.Walk;
	}
	
	float[] GetPercentageOfMonsterLevelInRoom(int Room)
	{
		switch(Room)
		{
		case 1:
			return ReadINI.PercentageOfMonsterLevelInRoom1;
		case 2:
			return ReadINI.PercentageOfMonsterLevelInRoom2;
		case 3:
			return ReadINI.PercentageOfMonsterLevelInRoom3;
		}
		// Any other room gets a single 100% entry, so GetMonsterLevel returns Level1.
		return new float[]{100};
	}
	
	MonsterType.Level GetMonsterLevel(int Room)
	{
		int R = Random.Range (0, 100) + 1;
		int g = 0;
		float SumD = 0;
		float[] p = GetPercentageOfMonsterLevelInRoom (Room);
		while(!(R <= p[g]+SumD  || g == p.Length -1)){
			SumD += p[g];
			g++;
		}

		// g is zero-based, so g+1 is the level number. Indices past 2 fall back to Level3.
		switch (g+1) {
		case 1:
			return MonsterType.Level.Level1;
		case 2:
			return MonsterType.Level.Level2;
		case 3:
			return MonsterType.Level.Level3;
		}
		return MonsterType.Level.Level3;
	}
	
	/// <summary>
	/// Picks a weighted spawn area, then a random free point inside it. If none of the free points
	/// in A fall inside, it picks from all of them. A must not be empty.
	/// </summary>
	int GetRoomRandomPosition(int Room, ArrayList A)
	{
		Rect R = new Rect (0, 0, 0, 0);
		int RandomR = Random.Range (0, 100) + 1;
		int g = 0;
		float SumD = 0;
		float[] p = new float[0];
		switch(Room)
		{
		case 1 : p = ReadINI.PercentageOfSpwanPointOnScreenInRoom1;
			break; 
		case 2 : p = ReadINI.PercentageOfSpwanPointOnScreenInRoom2;
			break; 
		case 3 : p = ReadINI.PercentageOfSpwanPointOnScreenInRoom3;
			break; 
		}
		while(!(RandomR <= p[g]+SumD  || g == p.Length -1)){
			SumD += p[g];
			g++;
		}
		GameObject S = SpawnPoint.GetSpawnSize (Room,g);
		// The area is the spawn object's rectangle: centered on its position, with its local scale
		// as width and height. The Rect takes the lower-left corner, hence the half-scale offset.
		R = new Rect(S.transform.position.x - S.transform.localScale.x/2,S.transform.position.y - S.transform.localScale.y/2,S.transform.localScale.x,S.transform.localScale.y); 
		ArrayList t = new ArrayList();
		for(int i = 0; i < A.Count;i++)
		{
			int a = (int)A[i];
			if(R.Contains(new Vector2(SpawnPoint.Points[a].x,SpawnPoint.Points[a].y)))
				t.Add(a);
		}
		if(t.Count > 0)
			return (int)t[Random.Range(0,t.Count)];
		return (int)A[Random.Range(0,A.Count)];
	}
	
}
