/*
 * Loads all music and effect clips once and plays them through three AudioSources added to this
 * GameObject: a looping music source, a shared source for effects, and a looping source for the
 * ticking clock. Every clip and source is a static field, so the static Play methods can be called
 * from anywhere but depend on Start having run first. IsSound gates effect playback at each call.
 * IsMusic is read only in Start, so changing it later neither starts nor stops the music. The
 * lookup helpers map a name or colour to a clip and play nothing for an unknown name.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
	public static AudioSource BackGroundSources;
	public static AudioSource LoopSources;
	public static AudioSource OtherSources;
	
	//Other
	public static AudioClip[] DieClip = new AudioClip[3] ;
	public static AudioClip InteractiveObjectSkull;
	public static AudioClip InteractiveObjectTorch;
	public static AudioClip InteractiveObjectTree;
	public static AudioClip InteractiveObjectBBQ;
	public static AudioClip InteractiveObjectEgg;
	
	public static AudioClip BigBoss;
	public static AudioClip NormalBoss;
	public static AudioClip SmallBoss;

	
	public static AudioClip TicTacClip;
	public static AudioClip WinClip;
	public static AudioClip LoseClip;
	public static AudioClip BossDisappear;
	public static AudioClip BossAppear;
	public static AudioClip ComboClip;
	public static AudioClip ClockCollectedClip;
	public static AudioClip KeyAppearClip;
	public static AudioClip KeyCollectClip;
	public static AudioClip KeyFillINClip;
	public static AudioClip ScoreAddClip;
	public static AudioClip ChairScrollBack;
	public static AudioClip CoinSpawn;
	public static AudioClip ComboSound;
	public static AudioClip SpikyTapping;
	public static AudioClip TimeAdd;
	public static AudioClip TimeReduce;
	public static AudioClip EggCrack;
	public static AudioClip ChangeRoom;
	public static AudioClip Click_Button;
	
	public static bool IsSound = true;
	public static bool IsMusic = true;

	// Use this for initialization
	void Start () {
		
		// Effects and music use separate sources, so setting the effect volume never changes the
		// music volume.
		BackGroundSources = gameObject.AddComponent<AudioSource>();
		OtherSources = gameObject.AddComponent<AudioSource>();
		
		LoopSources = gameObject.AddComponent<AudioSource>();
		// Looping is set here once, so PlayTicTacSound only has to swap in the clip and play it.
		LoopSources.loop = true;
		
		
		BackGroundSources.clip = Resources.Load("Sounds/BackGround/CoconutTemple_Music") as AudioClip;
		BackGroundSources.loop = true;
		BackGroundSources.volume = 1;
		
		if(IsMusic)
			BackGroundSources.Play();

		// Loads the files with suffixes 0, 1 and 2 into the three slots.
		for(int i =0;i<DieClip.Length ;i++)
			DieClip[i] = Resources.Load("Sounds/Coconut_Temple_SFX/Coconut_hit_to_die" + i) as AudioClip;
		
		InteractiveObjectSkull = Resources.Load("Sounds/Coconut_Temple_SFX/Interactive_Object_Skull") as AudioClip;
		InteractiveObjectTorch = Resources.Load("Sounds/Coconut_Temple_SFX/Interactive_Object_Torch") as AudioClip;
		InteractiveObjectTree = Resources.Load("Sounds/Coconut_Temple_SFX/Interactive_Object_Tree") as AudioClip;
		InteractiveObjectBBQ = Resources.Load("Sounds/Coconut_Temple_SFX/Interactive_Object_TorchBBQ") as AudioClip;
		InteractiveObjectEgg = Resources.Load("Sounds/Coconut_Temple_SFX/Interactive_Object_Egg") as AudioClip;
		
		BigBoss = Resources.Load("Sounds/Coconut_Temple_SFX/Sorcerer_hit_Vox") as AudioClip;
		NormalBoss = Resources.Load("Sounds/Coconut_Temple_SFX/Sorcerer_hit_Yellow_Vox") as AudioClip;
		SmallBoss = Resources.Load("Sounds/Coconut_Temple_SFX/Sorcerer_hit_Blue_Vox") as AudioClip;
		
		ComboClip = Resources.Load("Sounds/Coconut_Temple_SFX/Combo_point") as AudioClip;
		ClockCollectedClip = Resources.Load("Sounds/Coconut_Temple_SFX/Clock_collection") as AudioClip;
		KeyAppearClip = Resources.Load("Sounds/Coconut_Temple_SFX/Key_appear") as AudioClip;
		KeyCollectClip = Resources.Load("Sounds/Coconut_Temple_SFX/Key_collection") as AudioClip;
		KeyFillINClip = Resources.Load("Sounds/Coconut_Temple_SFX/Treasure_fill_in") as AudioClip;
		ScoreAddClip = Resources.Load("Sounds/Coconut_Temple_SFX/Point_added") as AudioClip;
		ChairScrollBack = Resources.Load("Sounds/Coconut_Temple_SFX/Chair_scroll_back") as AudioClip;
		CoinSpawn = Resources.Load("Sounds/Coconut_Temple_SFX/Coin_spawn_01") as AudioClip;
		ChangeRoom = Resources.Load("Sounds/Coconut_Temple_SFX/Door_Open_transition") as AudioClip;
		WinClip = Resources.Load("Sounds/Coconut_Temple_SFX/Game_win") as AudioClip;
		LoseClip = Resources.Load("Sounds/Coconut_Temple_SFX/Game_over") as AudioClip;
		TicTacClip = Resources.Load("Sounds/Coconut_Temple_SFX/Time_added_popup") as AudioClip;
		
		BossDisappear = Resources.Load("Sounds/Coconut_Temple_SFX/Boss_disappear") as AudioClip;
		BossAppear = Resources.Load("Sounds/Coconut_Temple_SFX/Boss_appear") as AudioClip;

		ComboSound = Resources.Load("Sounds/Coconut_Temple_SFX/combo_4") as AudioClip;
		SpikyTapping = Resources.Load("Sounds/Coconut_Temple_SFX/Spiky_tapping_2") as AudioClip;
		TimeAdd = Resources.Load("Sounds/Coconut_Temple_SFX/time_up") as AudioClip;
		TimeReduce = Resources.Load("Sounds/Coconut_Temple_SFX/time_down") as AudioClip;
		EggCrack = Resources.Load("Sounds/Coconut_Temple_SFX/egg_crack") as AudioClip;
		
		Click_Button = Resources.Load("Sounds/Coconut_Temple_SFX/Sound_asset/click_button") as AudioClip;
	}
	
	public static void PlayOtherAudioClipDelay (AudioClip Clip, float Volume, float DelayTime)
	{
		if(IsSound)
		{
			// Unlike the one-shot methods, this assigns the source's clip. A second delayed call
			// made before the first starts replaces it.
			OtherSources.volume = Volume;
			OtherSources.clip = Clip;
			OtherSources.PlayDelayed(DelayTime);	
		}
	}
	
	public static void PlayDieClip(MonsterType.Color C)
	{
		// MonsterType.GetIndex turns the colour into an index into the three-entry DieClip array.
		if(IsSound)
			OtherSources.PlayOneShot(DieClip[MonsterType.GetIndex(C)]);
	}
	
	public static void PlayOtherAudioClip (AudioClip Clip, float Volume)
	{
		if(IsSound)
		{
			// The volume is set on the shared source. PlayDieClip, which sets no volume, therefore
			// plays at whatever level the last call left.
			OtherSources.volume = Volume;
			OtherSources.PlayOneShot(Clip);
		}
	}
	
	public static void PlayTicTacSound ()
	{
		// The isPlaying check lets callers invoke this every frame without restarting the loop
		// from its beginning.
		if(IsSound && !LoopSources.isPlaying)
		{
			LoopSources.clip = TicTacClip;
			LoopSources.Play();
		}
	}
	
	public static void StopTicTacSound ()
	{
		// Not gated by IsSound, so the tick can still be stopped after effects are turned off.
		LoopSources.Stop();
	}
	
	public static void PlayInteractiveObjectClip (string Name)
	{
		switch(Name)
		{
			case "Skull":
				Sound.PlayOtherAudioClip(InteractiveObjectSkull,1);
				break;
			case "Tree":
				Sound.PlayOtherAudioClip(InteractiveObjectTree,1);
				break;
			case "Torch":
				Sound.PlayOtherAudioClip(InteractiveObjectTorch,1);
				break;
			case "BBQ":
				Sound.PlayOtherAudioClip(InteractiveObjectBBQ,1);
				break;
			case "Egg":
				Sound.PlayOtherAudioClip(InteractiveObjectEgg,1);
				break;
		}
	}
	
	public static void PlayBossDie(string Name)
	{
		switch(Name)
		{
			case "BigBoss":
				Sound.PlayOtherAudioClip(BigBoss,1);
				break;
			case "NormalBoss":
				Sound.PlayOtherAudioClip(NormalBoss,1);
				break;
			case "SmallBoss":
				Sound.PlayOtherAudioClip(SmallBoss,1);
				break;
		}
	}
	
	public static void playClickButton()
	{
		// Plays at volume 2, double the value the other helpers pass.
		PlayOtherAudioClip(Click_Button, 2);
	}
}
