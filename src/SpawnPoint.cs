/*
 * Supplies enemy positions and headings for a room: weighted entry points, a grid of free wander
 * points, exit directions and coin spots. Awake stores this transform in Tran, and every static
 * lookup finds the room containers as named children of it. CreateSpawnPoint must run for a room
 * before the grid or the center rectangle is used. Picked entry and wander indices go into
 * cooldown lists, Update counts them down once per frame, and the pickers skip any index still
 * listed.
 */
using UnityEngine;
using System.Collections;

public class SpawnPoint : MonoBehaviour {

	/// <summary>
	/// Set by CreateSpawnPoint to the first child of the room's "(CenterPoint)" object, so
	/// CheckIsCenterMoveSize works only after that call.
	/// </summary>
	static public Transform CenterMoveSize;
	static public Transform Tran;

	/// <summary>
	/// Columns and rows of the wander grid: 8 by 6 gives at most 48 points before bad ones are
	/// dropped.
	/// </summary>
	int[] PointResolution = new int[]{8,6};
    /// <summary>
    /// Rebuilt on each GetRandomSpawnPointToMoveIn call with only the entries matching the wanted
    /// tag, so its indices line up with the weight array read for that room and type.
    /// </summary>
    public static GameObject[] SPoint = new GameObject[8];
	/// <summary>
	/// Grid of free wander points, replaced whole by each CreatePoint call.
	/// </summary>
	public static Vector3[] Points = new Vector3[0];
	
	static public Vector2 ScreenSize = new Vector2 (1374f, 768f);
	ArrayList CoinPosition = new ArrayList ();
	/// <summary>
	/// Frames a used entry point rests before it can be picked again, four times FrameRate.
	/// </summary>
	static public int TimeDelay = GameManager.FrameRate*4;
	/// <summary>
	/// Cooldown lists of DelayData: Update lowers each entry by one per frame and removes it once
	/// its count reaches zero.
	/// </summary>
	static public ArrayList OldSpwanPoint = new ArrayList ();
	static public ArrayList OldRandomPoint = new ArrayList ();
	
	void Awake () {
		Tran = transform; //Get Game Object Spawn
		CoinPosition.Clear ();
	}
	
	void Update () {
		for (int i=0; i<OldSpwanPoint.Count; i++) {
			DelayData D = (DelayData)OldSpwanPoint [i];
			
			if (D.TimeDelay > 0) {
				D.TimeDelay--;
			} else {
				OldSpwanPoint.Remove(D);
				i--;
			}
			
		}
		
		for (int i=0; i<OldRandomPoint.Count; i++) {
			DelayData D = (DelayData)OldRandomPoint [i];
			
			if (D.TimeDelay > 0) {
				D.TimeDelay--;
			} else {
				OldRandomPoint.Remove(D);
				i--;
			}
		}
		
	}
	
	
	public Vector3 GetRandomCoinPoint()
	{
		// Draws a coin spot without replacement, so no spot is handed out twice; the list is
		// filled only when the grid was built for the last room.
		Vector3 V3 = (Vector3)CoinPosition [Random.Range (0, CoinPosition.Count)];
		CoinPosition.Remove (V3);
		return V3;
	}
	
	static public Vector3 GetRandomPoint(int Room,Vector3 Position,float DistanceOfMove)
	{
		// Candidates are grid indices that are not cooling down and lie farther than 1.5 times
		// DistanceOfMove from Position; with DistanceOfMove 100, a point must be over 150 units
		// away.
		ArrayList PointCal = new ArrayList();
		for(int i=0;i<Points.Length;i++)
		{
			float Dis = Vector3.Distance(Position,Points[i]);
			if(CheckIsOldRandomPoint(i)==false && Dis > DistanceOfMove*1.5f){
				PointCal.Add(i);
			}
		}
		
		DelayData d = new DelayData ();
		d.Data = (int)PointCal[Random.Range(0,PointCal.Count)];
		// The picked wander point rests for twice FrameRate frames, half as long as an entry
		// point.
		d.TimeDelay = GameManager.FrameRate*2;
		OldRandomPoint.Add (d);
		
		return Points[d.Data];
	}
	
	static public bool CheckIsOldRandomPoint(int n)
	{
		
		for (int i=0; i<OldRandomPoint.Count; i++)
		{	
			DelayData d = (DelayData)OldRandomPoint[i];
			if(n == d.Data)
				return true;
		}
		return false;	
	}
	
	/// <summary>
	/// A class rather than a struct, so the TimeDelay-- in Update changes the stored entry itself;
	/// with a value type only a copy would count down.
	/// </summary>
	public class DelayData {
		public int TimeDelay;
		public int Data;
	}
	
	
    //สร้างจุดเกิดมอนส์ใน Room
	public void CreateSpawnPoint(int Room , Vector3 CameraPosition)
	{
		// The grid spans 740 by 480 units, centered on the camera's x and on y zero.
		float H = 480;
		float W = 740;
		Vector2 T = new Vector2(CameraPosition.x,0);
		CenterMoveSize = Tran.FindChild("Room"+Room+" (CenterPoint)").transform.GetChild(0).transform;
		CreatePoint(W,H,PointResolution,T,Room);
	}

	//คืนทิศทางของมรอน ณ ตำแหน่งที่กำหนด
	static public Vector3 GetDirectionMoveOut(int Room,MonsterType.Type Type,Vector3 Position)
	{
		Vector3 R = Vector3.zero;
		Transform TranMoveOut = Tran.FindChild ("Room" + Room + " (MoveOut)").transform;
		
		string TAG = "Run";
		switch (Type) {
		case MonsterType.Type.Walk:
			TAG = "Run";
			break;
		case MonsterType.Type.Jump:
			TAG = "Jump";
			break;
		}
		
		float Distance = Mathf.Infinity;
		int Index = 0;
		for (int i=0; i<TranMoveOut.childCount; i++) {
			// Only MoveOut children whose name contains the tag count, and the nearest one wins;
			// if none match, Index stays 0 and child 0 is used.
			if (TranMoveOut.GetChild (i).name.Contains (TAG)) {
				float d = Vector3.Distance (TranMoveOut.GetChild (i).transform.position, Position);
				if (d < Distance) {
					Distance = d;
					Index = i;
				}
			}
		}
		
		
		// Works in the chosen child's local space. While the position's local x magnitude is under
		// half that child's localScale.x, the result is the child's down direction; otherwise it
		// is the child's right axis, signed toward the side the position is on.
		Vector3 localP = TranMoveOut.GetChild (Index).InverseTransformPoint (Position);
		float LocalDistance = Mathf.Abs (localP.x) - TranMoveOut.GetChild (Index).transform.localScale.x / 2f;
		
		if (LocalDistance < 0) {
			R = -TranMoveOut.GetChild (Index).transform.up;
		} else {
			R = Mathf.Sign(localP.x) * TranMoveOut.GetChild (Index).transform.right;
		}
		
		return R;
	}
	
	//คืนตำแหน่งเสก และทิศทาง มอนส์ที่สุ่มได้ใน Room
	static public Vector3[] GetRandomSpawnPointToMoveIn (int Room, MonsterType.Type Type) {
		Transform TranMoveIn = Tran.FindChild ("Room" + Room + " (MoveIn)").transform;
		string TAG = "Run";
		switch (Type) {
		case MonsterType.Type.Walk:
			TAG = "Run";
			break;
		case MonsterType.Type.Jump:
			TAG = "Jump";
			break;
		}
		
		ArrayList TmpSpawnPoint = new ArrayList ();
		
		//ค้นหาว่าจุดมุดนี้ เป็นของ Walk หรือ Jump
		for (int i=0; i<TranMoveIn.childCount; i++) {
			if (TranMoveIn.GetChild (i).name.Contains (TAG)) {
				TmpSpawnPoint.Add (TranMoveIn.GetChild (i).gameObject);
			}
		}
		
		SPoint = new GameObject[TmpSpawnPoint.Count];
		for (int i=0; i<SPoint.Length; i++) {
			SPoint [i] = (GameObject)TmpSpawnPoint [i];
		}
		
		Vector3[] R = new Vector3[2];
			
		int CurrentIndex = 0;
		float CurrentP = 0;
		float TotalP = 0;
		float[] SpawnPercentage = new float[0];
		
		// Weights come from ReadINI per room and type, and index i of the weight array matches
		// SPoint[i].
		switch (Room) {
		case 1:
			if (Type == MonsterType.Type.Walk) {
				SpawnPercentage = ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom1;
			} else {
				SpawnPercentage = ReadINI.PercentageOfSpwanPointOutScreenJumpInRoom1;
			}
			break;
		case 2:
			if (Type == MonsterType.Type.Walk) {
				SpawnPercentage = ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom2;
			} else {
				SpawnPercentage = ReadINI.PercentageOfSpwanPointOutScreenJumpInRoom2;
			}
			break;
		case 3:
			if (Type == MonsterType.Type.Walk) {
				SpawnPercentage = ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom3;
			} else {
				SpawnPercentage = ReadINI.PercentageOfSpwanPointOutScreenJumpInRoom3;
			}
			break;
		}

		ArrayList CanUseP = new ArrayList ();
		ArrayList CanUseI = new ArrayList ();
		// Cooling indices are left out of the total and the lists, so CanUseI maps each slot of
		// Percentage back to a SPoint index.
		for (int i=0; i<SpawnPercentage.Length; i++) {
			if (CheckIsOldPoint (i) == false) {
				TotalP += SpawnPercentage [i];
				CanUseP.Add (SpawnPercentage [i]);
				CanUseI.Add (i);
			}
		}
		
		float[] Percentage = new float[0];
		
		if (CanUseP.Count > 0) {
			Percentage = new float[CanUseP.Count];
			for (int i=0; i<Percentage.Length; i++) {
				Percentage [i] = (float)CanUseP [i];
			}
		} else {
			Percentage = new float[SpawnPercentage.Length];
			for (int i=0; i<Percentage.Length; i++) {
				TotalP += SpawnPercentage [i];
				Percentage [i] = SpawnPercentage [i];
				CanUseI.Add (i);
			}
		}
		
		// Weighted pick: the loop walks the running sum and stops at the first weight that covers
		// the roll in [0, TotalP], or at the last one. With weights 10, 30, 60 and none cooling, a
		// roll of 0.5 picks index 0; a roll of 50 passes 10 and 40, and stops on index 2 as the last.
		float DeltaP = Random.Range (0.0f, TotalP);
		
		while (DeltaP > CurrentP + Percentage[CurrentIndex] && CurrentIndex < Percentage.Length - 1) {
			CurrentP += Percentage [CurrentIndex];
			CurrentIndex ++;
		}
		
		int SpawnIndex = (int)CanUseI [CurrentIndex];
		
		// An entry point with children uses one of them at random. The spawn lies along that
		// rectangle's right axis within half its localScale.x, and its up vector becomes the
		// heading in R[1].
		if (SPoint [SpawnIndex].transform.childCount > 0) {
			
			int Rand = Random.Range (0, SPoint [SpawnIndex].transform.childCount);
			Transform T = SPoint [SpawnIndex].transform.GetChild (Rand).transform;
			
			R [0] = T.transform.position + T.right * Random.Range (-T.localScale.x / 2, T.localScale.x / 2);
			R [1] = T.up;
		} else {
			R [0] = SPoint [SpawnIndex].transform.position + SPoint [SpawnIndex].transform.right * Random.Range (-SPoint [SpawnIndex].transform.localScale.x / 2, SPoint [SpawnIndex].transform.localScale.x / 2);
			R [1] = SPoint [SpawnIndex].transform.up;
		}
		
		// Starts the cooldown, so this entry point is skipped for TimeDelay frames.
		DelayData d = new DelayData ();
		d.Data = SpawnIndex;
		d.TimeDelay = TimeDelay;
		OldSpwanPoint.Add (d);
		
		return R;
	}
	
	static public bool CheckIsOldPoint(int n)
	{
		for (int i=0; i<OldSpwanPoint.Count; i++)
		{	
			DelayData d = (DelayData)OldSpwanPoint[i];
			if(n == d.Data)
				return true;
		}
		return false;
	}

	//เช็คจุดเช็คจุดยิง
	static public bool CheckIsCenterMoveSize (Vector3 Position) {
		// Axis-aligned test against the center rectangle, with edges counted as inside; the
		// transform's rotation is ignored.
		if (Position.x < CenterMoveSize.position.x - CenterMoveSize.localScale.x / 2 || 
		    Position.x > CenterMoveSize.position.x + CenterMoveSize.localScale.x / 2 || 
		    Position.y < CenterMoveSize.position.y - CenterMoveSize.localScale.y / 2 || 
		    Position.y > CenterMoveSize.position.y + CenterMoveSize.localScale.y / 2) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Returns the index-th child of the room's "(StartPoint)" container, so index must be below
	/// its child count.
	/// </summary>
	static public GameObject GetSpawnSize (int Room, int index) {
		Transform TranStartPoint = Tran.FindChild ("Room" + Room + " (StartPoint)").transform;
		return TranStartPoint.GetChild (index).gameObject;
	}
	
	bool IsBadPoint(Vector3 Position,int Room)
	{
		// A grid point is bad if it falls inside any child rectangle of the room's "(BadPoint)"
		// container, each rectangle sized by its localScale.
		Transform BadPoint = Tran.FindChild ("Room" + Room + " (BadPoint)").transform;
		for (int i=0; i<BadPoint.childCount; i++) {
			Transform c = BadPoint.GetChild (i).transform;
			if (CheckIsRect (new Vector2 (Position.x, Position.y), new Vector2 (c.position.x, c.position.y), c.localScale.x, c.localScale.y)) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Inclusive rectangle test centered on RPosition, with full width RW and full height RH.
	/// </summary>
	static public bool CheckIsRect (Vector2 Position, Vector2 RPosition, float RW, float RH) {
		if (Position.x < RPosition.x - RW / 2 || 
		    Position.x > RPosition.x + RW / 2 || 
		    Position.y < RPosition.y - RH / 2 || 
		    Position.y > RPosition.y + RH / 2) {
			return false;
		} else {
			return true;
		}
	}

	//รังสร้างจุดเสกมอน แบ่งพื้นที่เป็นช้อง
	void CreatePoint (float Width, float Height, int[] Res, Vector2 OffSet,int Room)
	{
		ArrayList TmpP = new ArrayList ();
		
		
		// Spacing puts the first and last columns on the edges: 740/7 ≈ 105.7 across and 480/5 =
		// 96 up for the default grid.
		Vector2 V = new Vector2 (Width / (Res [0] - 1), Height / (Res [1] - 1));
		for (int y=0; y<Res[1]; y++) {
			for(int x=0; x<Res[0]; x++)
			{
				// z runs from -Res[1] on the bottom row to -1 on the top row, so each row gets its
				// own depth.
				TmpP.Add(new Vector3(-Width/2+V.x*x+OffSet.x,-Height/2+V.y*y+OffSet.y,-Res[1]+y));
			}
		}
		
		// Walks backward so that removing an entry does not shift entries still to be checked.
		for(int i=TmpP.Count-1;i>=0;i--)
		{
			Vector3 V3 = (Vector3)TmpP[i];
			if(IsBadPoint(V3,Room)){
				TmpP.Remove(V3);
			}
		}
		
		Points = new Vector3[TmpP.Count];
		
		for(int i=0;i<TmpP.Count;i++)
		{
			Vector3 P = (Vector3)TmpP[i];
			Points[i] = P;
			
			// Coin spots are collected only when the grid is built for GameManager.MaxRoom.
			if(Room == GameManager.MaxRoom)
			{
				CoinPosition.Add(Points[i]);
			}
		}
	}
	
	
	void OnDrawGizmos () {
		// Draws each grid point in the editor as a white sphere of radius 5.
		for (int i=0; i<Points.Length; i++) {
			Gizmos.color = Color.white;
			Gizmos.DrawSphere (Points [i], 5);
		}
	}
	
}
