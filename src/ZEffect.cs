/*
 * Emits one particle every FrameRate frames while the game state is Game; the counter pauses in
 * other states.
 */
using UnityEngine;

public class ZEffect : MonoBehaviour {
	
	ParticleSystem PS;
	
	void Awake()
	{
		PS = GetComponent<ParticleSystem>();
	}
	
	int n=0;
	void Update()
	{
		if(GameManager.GameScr != GameManager.State.Game)
			return;
		n++;
		n=n%GameManager.FrameRate;
		if(n == 0)
		{
			PS.Emit(1);
		}
	}
}
