/*
 * Fills in and animates the end-of-round board for a win or a loss. SetWinOrLose sets texts,
 * panels and buttons, and shows the black overlay at zero alpha. A caller then drives
 * UpdateBoardAnim or UpdateBoardBack with a progress value to slide the board and darken the
 * screen. SetStar starts the star timer, and Update emits three pairs of star bursts at set times
 * afterward.
 */
using UnityEngine;

public class WinOrLose : MonoBehaviour {

	public TextMesh  Score;
	public TextMesh  BestScore;
	public TextMesh  NewBest;
	public TextMesh  Level;
	public GameObject LevelUpScore;
	
	public GameObject Coin;
	
	public GameObject Win;
	public GameObject Lose;

	public GameObject AnimatedObject;
	public SkeletonAnimation[] Drum;

	public AnimationCurve Anim;

	public GameObject[] Key;

	public MeshFilter BlackObject;
	public ParticleEmitter[] Star;
	
	
	int CurrentKey; 
	/// <summary>
	/// Starting at Infinity keeps Update idle until SetStar sets this to 0.
	/// </summary>
	float CurrentTimeStar = Mathf.Infinity;
	float[] TimeStar = new float[3]{0.1f,0.225f,0.375f};

	public GameObject btnHome;
	public GameObject btnReplay;
	public GameObject btnShare;
	
	public void SetWinOrLose (int GScore, int HighScore, bool IsHighScore, bool IsW)
	{
		Level.text = "Level " + GameManager.CurrentLevel.ToString();
		Score.text = GScore.ToString();
		
		Win.SetActive(IsW);
		Lose.SetActive(!IsW);
		AnimatedObject.SetActive(IsW);
		
		MeshRenderer M = Score.gameObject.GetComponent<MeshRenderer>();
		float X =M.bounds.size.x;
		
		// Places the coin left of the centred score text, at half its width plus 25 units.
		Coin.transform.localPosition = new Vector3(-X/2-25,Coin.transform.localPosition.y,Coin.transform.localPosition.z);
		
		if(IsW)
		{
			NewBest.gameObject.SetActive(false);
			BestScore.gameObject.SetActive(false);
			
			LevelUpScore.gameObject.transform.localPosition = new Vector3(0,-70,0);
			
			Sound.PlayOtherAudioClipDelay(Sound.WinClip,1,0.5f);
			
			btnHome.SetActive(false);
			btnReplay.SetActive(false);
			btnShare.SetActive(false);
			
		}
		else
		{
			NewBest.gameObject.SetActive(true);
			
			BestScore.text = HighScore.ToString();
			BestScore.gameObject.SetActive(!IsHighScore);
			
			// A new best is centred. Otherwise the label moves to minus half the best score's
			// width plus 10.
			if(IsHighScore)
			{
				NewBest.text = "NEW BEST!";
				NewBest.transform.localPosition = new Vector3(0,NewBest.transform.localPosition.y,NewBest.transform.localPosition.z);
			}
			else
			{
				MeshRenderer M2 = BestScore.gameObject.GetComponent<MeshRenderer>();
				float X2 =M2.bounds.size.x;
		
				NewBest.text = "BEST";
				NewBest.transform.localPosition = new Vector3(-X2/2+10,NewBest.transform.localPosition.y,NewBest.transform.localPosition.z);
			}
			
			LevelUpScore.gameObject.transform.localPosition = new Vector3(0,-30,0);
			Sound.PlayOtherAudioClipDelay(Sound.LoseClip,1,0.5f);
			
			
			btnHome.SetActive(true);
			btnReplay.SetActive(true);
			btnShare.SetActive(true);
		}
		BlackObject.gameObject.SetActive(true);
		
		UpdateBlack(0);
	}
	
	public void UpdateBoardBack(float f)
	{
		float f2 = Mathf.Clamp(f/2,0,0.5f);
		UpdateBlack(f2);
		// f = 1 puts the board at y 80 and f = 0 at y 1200. Overlay alpha is half of f, capped at
		// 0.5.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x,80 + 1120 *(1-f),this.transform.localPosition.z);
	}
	
	public void UpdateBoardAnim (float f)
	{
		float f2 = Mathf.Clamp(f,0,0.5f);
		UpdateBlack(f2);
		// Same motion, shaped by the Anim curve, with alpha equal to f capped at 0.5.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x,80 + 1120 *(1-Anim.Evaluate(f)),this.transform.localPosition.z);
	}
	
	public void SetStar ()
	{
		if(this.AnimatedObject.activeSelf)
		{
			CurrentTimeStar = 0;
			for(int i = 0; i < Drum.Length;i++)
				Drum[i].Reset();	
		}
	}
	
	void Update()
	{
		// At 60 frames per second the window is 42 frames, and bursts fire at frames 6, 13 and 22
		// from the truncated products.
		if(CurrentTimeStar < (TimeStar[0]+TimeStar[1]+TimeStar[2]) * GameManager.FrameRate)
		{
			CurrentTimeStar ++;
			if(CurrentTimeStar == (int)(TimeStar[0] *GameManager.FrameRate))
			{
				// Star must hold at least six emitters; each pair emits five particles at its
				// moment.
				Star[0].Emit(5);
				Star[1].Emit(5);
			}
			else if(CurrentTimeStar == (int)(TimeStar[1] * GameManager.FrameRate))
			{
				Star[2].Emit(5);
				Star[3].Emit(5);
			}
			else if(CurrentTimeStar == (int)(TimeStar[2] * GameManager.FrameRate))
			{
				Star[4].Emit(5);
				Star[5].Emit(5);
			}
		}
	}
	
	public void UpdateBlack (float f)
	{
		Color[] Colors = new Color[4];
		
		for(int i = 0;i < Colors.Length;i ++)
		{
			Colors[i] = new Color(1,1,1,f);
		}
		
		BlackObject.mesh.colors = Colors;
	}
	

}
