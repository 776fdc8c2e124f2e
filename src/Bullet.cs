/*
 * Flies a shot from where it is when Set is called to a target in a fixed number of frames, moving
 * x in equal steps while y follows BulletAnim. At the end it reports combo and color to
 * GameManager, spawns the egg-hit effect and sound, and destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public AnimationCurve BulletAnim;
	
	public Material[] BulletMaterial;
	public MeshRenderer BulletObject;
	Vector3 TargetPosition;
	Vector3 StartPosition;
	int LifeCombo;
	
	int CurrentTime = 0;
	MonsterType.Color EffectColor;
	float FlyTime = 1.0f;
	
	public void  Set(Vector3 Position , MonsterType.Color C , int Combo)
	{
		StartPosition = transform.position;
		TargetPosition = Position;
		LifeCombo = Combo;
		Vector3 V = TargetPosition - transform.position;
		
		// LifeCombo keeps the raw combo, but combo 0 is timed as combo 1. Combo 1 gives 0.5 s and
		// combo 3 gives 0.4 s, which is 25 or 20 frames at FrameRate 50. From combo 11 on, the
		// time is zero or less and the first Update hits at once.
		if(Combo == 0)
			Combo = 1;
		
		FlyTime = 0.55f - Combo*0.05f;
		
		CurrentTime = (int)(GameManager.FrameRate*FlyTime);
		
		transform.localEulerAngles = new Vector3(0,0,Mathf.Atan2(V.y,V.x)*Mathf.Rad2Deg - 90);
		
		EffectColor = C;
		switch(C){
		case MonsterType.Color.Red:
			BulletObject.material = BulletMaterial[0];
			break;
		case MonsterType.Color.Purple:
			BulletObject.material = BulletMaterial[1];
			break;
		case MonsterType.Color.Blue:
			BulletObject.material = BulletMaterial[2];
			break;
		}
	}
	
	void Update () {
		if (CurrentTime > 0) {
			
			
			CurrentTime--;
			
			// Per rises from near 0 to 1 as CurrentTime counts down. The shot reaches the target
			// height only if BulletAnim ends at 1.
			float Per = 1-CurrentTime/FlyTime/GameManager.FrameRate;
			
			Vector3 DistanceVector = TargetPosition -StartPosition;
			float D = DistanceVector.x / FlyTime / GameManager.FrameRate;
			
			transform.position = new Vector3 (transform.position.x, StartPosition.y, transform.position.z) + new Vector3 (D, BulletAnim.Evaluate (Per) * DistanceVector.y, 0);
			
			Vector3 V = TargetPosition - transform.position;
			
			transform.localEulerAngles = new Vector3 (0, 0, Mathf.Atan2 (V.y, V.x) * Mathf.Rad2Deg - 90);
			
		} else {
			
			HitEgg ();
		}
	}
	
	public void HitEgg()
	{
		GameObject VG = GameObject.Find ("GameManager").gameObject;
		GameManager GM = VG.GetComponent<GameManager> ();
		
		GM.HitEgg (LifeCombo, EffectColor);
		
		Effect.CreateEggHitEffect(new Vector3(transform.position.x,transform.position.y,GameManager.BackGroundDeep - 5));
		
		Sound.PlayOtherAudioClip(Sound.EggCrack,1.0f);
		
		Destroy (gameObject);
	}
}
