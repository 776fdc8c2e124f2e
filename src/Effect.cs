/*
 * Gives static access to effect prefabs and two particle systems. Awake copies the inspector
 * prefabs into static fields and takes the particle systems from children 0 and 1. After that, any
 * class can spawn fire, smoke, death, egg-hit and floating-text effects, or emit particles. Every
 * static method depends on that Awake having run first.
 */
using UnityEngine;

public class Effect : MonoBehaviour {
	
	
	public GameObject TextEffect;
	public GameObject DieEffect;
	
	public GameObject FireEffect;
	public GameObject SmokeEffect;
	
	public GameObject BossDieEffect;
	
	public GameObject EggHitEffect;
	
	
	static public ParticleSystem StarEffect;
	static public ParticleSystem LightEffect;
	
	static public GameObject DieF;
	static public GameObject TextF;
	static public GameObject FireF;
	static public GameObject SmokeF;
	static public GameObject BossDieF;
	
	static public GameObject EggHitE;
	
	void Awake () {
		TextF = TextEffect;
		DieF = DieEffect;
		
		FireF = FireEffect;
		SmokeF = SmokeEffect;
		
		BossDieF= BossDieEffect;
		StarEffect = transform.GetChild (0).gameObject.GetComponent<ParticleSystem> ();
		LightEffect = transform.GetChild (1).gameObject.GetComponent<ParticleSystem> ();
		
		EggHitE = EggHitEffect;
	}
	
	static public void StarEffectEmit (Vector3 Position, float Size, float Speed, float TimeLife) {
		// Emits one particle per MonsterController.Direction entry, each moving along that
		// direction scaled to length Speed, so the burst takes the shape of that array.
		for (int i=0; i<MonsterController.Direction.Length; i++) {
			StarEffect.Emit (Position, MonsterController.Direction [i].normalized * Speed, Size, TimeLife, Color.white);
		}
	}
	
	static public void LightEffectEmit (Vector3 Position, float Size, float TimeLife) {
		LightEffect.Emit (Position, Vector3.zero, Size, TimeLife, Color.white);
	}

	static public void CreateBossDieEffect(Vector3 Position)
	{
		Instantiate(BossDieF,Position,Quaternion.identity);
	}
	
	static public void CreateDieEffect(Vector3 Position)
	{
		Instantiate(DieF,Position,Quaternion.identity);
	}
	
	static public void CreateEggHitEffect(Vector3 Position)
	{
		Instantiate(EggHitE,Position,Quaternion.identity);
	}
	
	static public void CreateTextEffect (Vector3 Position, string T, float SizeScale, MonsterType.Color C) {
		// The text spawns at depth GameManager.ScoreEffectDeep whatever z Position has. SetSize
		// multiplies the prefab's scale before TextAnim starts growing it.
		GameObject G = Instantiate (TextF, new Vector3 (Position.x, Position.y, GameManager.ScoreEffectDeep), Quaternion.identity)as GameObject;
		TextAnim TE = G.GetComponent<TextAnim> ();
		TE.SetSize (SizeScale);
		TE.SetText (T, C);
	}
	
	static public void CreateObjectEffect(EffectType  E,Vector3 Position,Transform Parent = null)
	{
		// EffectType.None spawns nothing, and spawned effects follow Parent from then on.
		switch(E){
		case EffectType.Fire:
			GameObject F =  Instantiate (FireF, Position, Quaternion.identity)as GameObject;
			F.transform.parent = Parent;
			break;
		case EffectType.Smoke:
			GameObject F1 = Instantiate (SmokeF, Position, Quaternion.identity)as GameObject;
			F1.transform.parent = Parent;
			break;
		}
	}
	
	static public void SetAlphaObject(GameObject G,float f)
	{
		MeshFilter MF = G.GetComponent<MeshFilter>();
		// Unity requires one color per vertex, so G needs a four-vertex mesh such as a quad.
		Color[] color1 =new Color[4];
		for(int i=0;i<color1.Length;i++)
		{
			color1[i] = new Color(1.0f, 1.0f, 1.0f,f);
		}
		MF.mesh.colors =color1;	
	}
	
	public enum EffectType {
		Fire,Smoke,None
	}
}
