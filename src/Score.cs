/*
 * Tracks the running score, the per-room combo chain and the saved best score as static state
 * shared by every caller. IncreaseScore handles each kill: it grows or breaks the combo by colour
 * and timing, adds points through AddScore, shows floating text, and may fire a bullet or hit the
 * egg. Update counts the combo window down each frame and drops Combo back to 1 when it runs out.
 * Awake must run first, since it fills TotalMesh, B and PowerObject, which the static methods use.
 */
using UnityEngine;

public class Score : MonoBehaviour 
{
	public static int TotalScore;
	public static int ScoreAdd = 100;
	
	public static int CurrentScore;

	
	public static int Combo = 1;
	public static int TimeCombo;
	public static TextMesh TotalMesh;

	public static GameObject B;

	public static MonsterType.Color CurrentColor;
	public static int TotalCombo;
	public static PowerBar PowerObject;

	public GameObject Bullet;

	public static void ResetRoomScore()
	{
		TotalCombo = 0;
		CurrentScore = 0;
		ScoreAdd = 100;
		Combo = 1;
		CurrentColor = MonsterType.Color.None;
	}
	
	public static void CreateBullet(Vector3 Position, Vector3 TargetPosition, MonsterType.Color C, int Combo)
	{

		if(GameManager.EggHealth > 0)
		{
			GameObject Object = Instantiate(B, Position, Quaternion.identity) as GameObject;
			Bullet Bul = Object.GetComponent<Bullet>();
			Bul.Set(TargetPosition, C, Combo);
		}
	}
	
	public static void AddScore(int S)
	{
		TotalScore += S;
		
		TotalMesh.text = string.Empty + TotalScore;

		Sound.PlayOtherAudioClip(Sound.ScoreAddClip,1);
	}

	public static void IncreaseScore(Vector3 Position,int BossScore, MonsterType.Color C)
	{
		// A kill of the same colour inside the window extends the chain. Any other kill resets it
		// and clears the power bar.
		if(TimeCombo > 0 && C == CurrentColor)
		{
			Combo++;
			Combo = Mathf.Clamp(Combo, 1, 4); //maxcombo 4
			
			Sound.PlayOtherAudioClip(Sound.ComboClip,1);
			
			TotalCombo ++;
			TotalCombo = Mathf.Clamp(TotalCombo, 0, 5);
			
			// Five chained kills hit the egg for 4 and then restart the chain from 1.
			if(TotalCombo == 5 && GameManager.EggHealth > 0)
			{
				GameObject Object = GameObject.Find("GameManager").gameObject;
				GameManager GM = Object.GetComponent<GameManager>();
				
				GM.HitEgg(4, C);
				Vector3 VEgg = GM.AddMonsterObject[GameManager.CurrentRoom - 1].transform.position;
				
				Effect.CreateEggHitEffect(new Vector3(VEgg.x, VEgg.y, GameManager.BackGroundDeep - 5));
				
				PowerObject.EffectEmit(C);
				
				Combo = 1;
				TotalCombo = 0;
			}
		}
		else
		{
			PowerObject.SetBarGraphic(0,C);
			
			Combo = 1;
			TotalCombo = 0;
		}
		
		// ScoreAdd grows by 100 per kill. With BossScore 0, a first kill gives 100, and a
		// same-colour second kill within the window gives 200*2 = 400.
		int TotalScoreUp = ScoreAdd*Combo + BossScore;
		CurrentScore +=	TotalScoreUp;
		//Call TextEffect	
		if(Combo == 1)
			Effect.CreateTextEffect(Position,"+"+TotalScoreUp,1.0f,C);
		else
			Effect.CreateTextEffect(Position,"Combo x "+Combo+"\n+"+TotalScoreUp,1.0f,C);
		ScoreAdd += 100;
		// Converts milliseconds to frames. For example, 1500 ms at 60 frames per second gives 90
		// frames for Update to count down.
		TimeCombo = (int)(ReadINI.ComboTimeDuration / 1000f * GameManager.FrameRate);
		CurrentColor = C;
		
		AddScore(TotalScoreUp);
		
		if(Combo > 1)
		{
			CreateBullet(Position, new Vector3(GameManager.CameraPostion.x,0,0), C, Combo);
		}
	}
	
	public static bool SaveScore()
	{
		// GetInt returns 0 when the key is absent, so any positive score beats an empty record and
		// is stored.
		int HighScore = PlayerPrefs.GetInt("TotalScore");
		if(TotalScore > HighScore)
		{
			PlayerPrefs.SetInt("TotalScore",TotalScore);
			return true;
		}
		return false;
	}
	
	public static int GetHighScore()
	{
		return PlayerPrefs.GetInt("TotalScore");
	}

	public static void ClearScore()
	{
		PlayerPrefs.DeleteKey("TotalScore");
	}
	
	void Awake () {
		
		TotalMesh = transform.GetChild(0).gameObject.GetComponent<TextMesh>();
		ScoreAdd = 100;
		TotalScore = 0;
		if(ReadINI.IsResetBestScore)
			ClearScore();

		B = Bullet;
		
		GameObject Object = GameObject.Find("GameManager").gameObject;
		GameManager GM = Object.GetComponent<GameManager>();
		
		PowerObject = GM.PB;
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
		{
			ClearScore();
		}
		
		if(TimeCombo > 0)
		{
			TimeCombo --;
		}
		else
			Combo = 1;
	}
	
}
