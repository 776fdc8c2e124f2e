/*
 * Runs a frame-counted score pop: the text grows and rises for TimeBigger times FrameRate frames,
 * then shrinks at half that step while rising and fading for TimeBlur times FrameRate frames, then
 * destroys itself.
 */
using UnityEngine;

public class TextAnim :MonoBehaviour{
	
	public TextMesh TM;
	public TextOutline TO;
	
	
	int CurrentTime = 0;
	
	public float TimeBigger = 0.25f;
	public float TimeBlur =0.5f;
	public float ScaleFacter = 1.0f;
	public float MoveSpeed = 2.0f;
	
	
	void Update()
	{
		if( CurrentTime < TimeBigger*GameManager.FrameRate )
		{
			CurrentTime++;
			
			// With FrameRate 50 and the defaults, 13 growth frames add 1.3 to each axis and 25
			// shrink frames take 1.25 back, so the text ends 0.05 larger than the scale SetSize gave it.
			transform.localScale +=Vector3.one*0.1f*ScaleFacter;
			transform.localPosition +=new Vector3(0,MoveSpeed,0);
		}
		else if( CurrentTime < (TimeBigger+TimeBlur)*GameManager.FrameRate)
		{
			CurrentTime++;
			
			transform.localScale -=Vector3.one*0.05f*ScaleFacter;
			transform.localPosition +=new Vector3(0,MoveSpeed,0);
			
			float Per = (CurrentTime - (TimeBigger*GameManager.FrameRate))/(TimeBlur*GameManager.FrameRate);
			
			TM.color = new Color(TM.color.r,TM.color.g,TM.color.b,1-Per);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public void SetText(string T, MonsterType.Color C)
	{
		TM.text = T;
		TO.outlineColor = MonsterType.GetColor(C);
	}
	
	public void SetSize(float f)
	{
		transform.localScale = transform.localScale * f;
	}
}
