/*
 * While the game state is Game, spins the object by RotateAngle degrees each frame and pulses its
 * scale between 1 and 1 plus ScaleFacter.
 */
using UnityEngine;

public class AutoAnim : MonoBehaviour{
	
	
	public float RotateAngle=0;
	public float ScaleFacter=0;
	
	void Update()
	{
		if(GameManager.GameScr != GameManager.State.Game)
			return;
		
		transform.localEulerAngles +=new Vector3(0,0,RotateAngle);
		transform.localScale = Vector3.one*(Mathf.PingPong(Time.time,ScaleFacter)+1);
	}
}
