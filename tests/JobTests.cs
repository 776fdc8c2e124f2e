// One test per job of JOBS.md (2 and 18 are in IniFileTests), through the player's scenes as a user drives them.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test first calls Start, which resets the statics, uses a fixed random seed and a fresh
/// prefs file, and runs the splash until Play exists. Each test then drives the scenes through
/// taps, waits and Look().
/// </summary>
public class JobTests : Game
{
	[Fact]
	public void J01_splash_hands_on_to_the_title_and_a_skipped_splash_is_sent_back()
	{
		Start();
		// Start has already left the splash, so it is gone.
		Assert.Null(GameObject.Find("Splash"));
		// Clearing the flag makes loading scene 1 act as if the splash was skipped. The checks
		// then expect the splash at full scale with no GameManager, and the title back after two
		// seconds.
		SplashLoader.ISLOADED = false;
		UnityHost.Load(1);
		Run("wait 0.1");
		Assert.Equal(Vector3.one, GameObject.Find("Splash").transform.localScale);
		Assert.Null(GameObject.Find("GameManager"));
		Run("wait 2");
		Assert.NotNull(GameObject.Find("Play"));
	}

	[Fact]
	public void J03_Play_opens_the_tutorial_once_then_starts_room_1_at_once()
	{
		Start();
		Tap("Play");
		Assert.Contains("button Next", Program.Look());
		Tap("Next");
		Tap("Next");
		Assert.Equal(GameManager.State.Game, GameManager.GameScr);
		Tap("Button Pause");
		Tap("Home");
		// The return to the title gets half a second before Play is tapped again. The second Play
		// must go straight to room 1 without the tutorial.
		Run("wait 0.5");
		Tap("Play");
		Assert.Equal(GameManager.State.Game, GameManager.GameScr);
		Assert.Equal(1, GameManager.CurrentRoom);
	}

	[Fact]
	public void J04_tutorial_hand_taps_five_coconuts_that_crack_its_egg_then_Next_Next()
	{
		Start();
		Tap("Play");
		// No taps are needed: within five seconds the tutorial taps every coconut itself.
		Run("wait 5");
		UIIntructionControl tutorial = UIIntructionControl.instance;
		Assert.All(tutorial.coconutList, c => Assert.False(c.gameObject.activeSelf));
		// Exactly one egg_crack sound per coconut, and the egg ends on its fifth break sprite
		// (index 4).
		Assert.Equal(5, Output.Split('\n').Count(l => l == "sound: egg_crack"));
		Assert.Same(tutorial.egg.EggBreakTexture[4], tutorial.egg.sprEggBreak.sprite);
		Assert.True(tutorial.content[0].activeSelf);
		Tap("Next");
		Assert.True(tutorial.content[1].activeSelf);
		Assert.False(tutorial.content[0].activeSelf);
		Tap("Next");
		Assert.Equal(GameManager.State.Game, GameManager.GameScr);
	}

	[Fact]
	public void J05_monsters_stand_walk_leave_and_come_back_while_the_time_bar_runs_down()
	{
		Start();
		Play();
		Assert.Equal(ReadINI.MaximumMonstersOnScreen1, Monsters.Length);
		Assert.Equal(2, Monsters.Count(m => m.GetComponent<MonsterMovement>().Type == MonsterType.Type.Stand));
		Vector3[] before = Monsters.Select(m => m.transform.position).ToArray();
		GameObject[] all = Monsters;
		bool[] left = new bool[all.Length], back = new bool[all.Length];
		// Samples every second for 24 s. A monster counts as shown while |x| < 512. back[i]
		// becomes true only when a monster that was off screen at an earlier sample is shown
		// again.
		for (int s = 0; s < 24; s++)
		{
			Run("wait 1");
			for (int i = 0; i < all.Length; i++)
			{
				bool shown = Mathf.Abs(all[i].transform.position.x) < 512;
				back[i] |= left[i] && shown;
				left[i] |= !shown;
			}
		}
		Assert.Contains(back, b => b);
		Assert.Equal(3, all.Zip(before, (m, p) => m.transform.position != p).Count(moved => moved));
		TimeGame time = GameManager.instance.TimeG;
		// 1500 − 24 × 50 = 300, the top of the range, taking 1500 as a fresh room's time (see J13)
		// and 50 per second as J09's ClockAdd × 50 assumes.
		Assert.InRange(TimeGame.CurrentTimeGame, 250, 300);
		Assert.True(time.RedBar.activeSelf);
		Assert.False(time.GreenBar.activeSelf);
		Assert.Contains("sound: Time_added_popup", Output);
	}

	[Fact]
	public void J06_a_tapped_monster_dies_with_score_text_die_effect_and_sound()
	{
		Start();
		Play();
		Run("wait 0.5");
		GameObject first = Monsters[0];
		// Taps the first monster that Look() lists.
		TapListed("Monster");
		// Unity's bool conversion makes a destroyed object false, so this checks the monster was
		// removed.
		Assert.False(first);
		Assert.Equal(100, Score.TotalScore);
		string look = Program.Look();
		Assert.Contains("text TextEffect(Clone): +100", look);
		Assert.Contains("text TotalScore: 100", look);
		Assert.Contains(UnityHost.Objects, g => g.name == "DieEffect(Clone)");
		Assert.Contains("sound: Coconut_hit_to_die0", Output);
	}

	[Fact]
	public void J07_two_red_kills_in_a_row_combo_and_the_bullet_cracks_the_egg()
	{
		Start();
		Play();
		Run("wait 0.5");
		// Monsters is evaluated again on each call, so the second Kill targets the new first
		// monster. The expected 500 is 100 for the first kill plus the "Combo x 2 +400" of the
		// second.
		Kill(Monsters[0]);
		Kill(Monsters[0]);
		Assert.Equal(500, Score.TotalScore);
		Assert.Contains("text TextEffect(Clone): Combo x 2 +400", Program.Look());
		Assert.Contains(UnityHost.Objects, g => g.name == "Bullet(Clone)");
		Run("wait 0.5");
		Assert.Equal(28, GameManager.EggHealth);
		Egg egg = GameManager.instance.AddMonsterObject[0].GetComponent<Egg>();
		Assert.Same(egg.EggBreakTexture[0], egg.sprEggBreak.sprite);
		// 0.06 + 0.2 × 0.88 = 0.236, compared to three decimals.
		Assert.Equal(0.06f + 0.2f * 0.88f, GameManager.instance.PB.InBar.transform.localScale.x, 3);
		Assert.Contains("sound: egg_crack", Output);
	}

	[Fact]
	public void J08_a_broken_egg_lets_a_boss_out_that_vanishes_reappears_and_releases_monsters()
	{
		Start();
		Play();
		Run("wait 0.5");
		// With only 2 health left, the bullet from the two kills breaks the egg, leaving 0.
		GameManager.EggHealth = 2;
		Kill(Monsters[0]);
		Kill(Monsters[0]);
		Run("wait 0.5");
		Assert.Equal(0, GameManager.EggHealth);
		Assert.NotEqual(0f, Camera.main.transform.position.y);
		GameObject boss = Monsters.Single(m => m.GetComponent<MonsterMovement>().Type == MonsterType.Type.Boss);
		Assert.False(GameManager.instance.AddMonsterObject[0].GetComponent<Egg>().EggObject.activeSelf);
		// Eight seconds lets the boss disappear and appear again before it is tapped.
		Run("wait 8");
		Assert.Contains("sound: Boss_disappear", Output);
		Assert.Contains("sound: Boss_appear", Output);
		Assert.Equal("BigBoss", boss.GetComponent<MonsterMovement>().TouchObject.tag);
		int score = Score.TotalScore, count = Monsters.Length;
		Kill(boss);
		Assert.False(boss);
		// Killing the boss adds 900 + 300. It then leaves, and GreenBossSpawn new monsters join
		// the count.
		Assert.Equal(score + 900 + 300, Score.TotalScore);
		Assert.Equal(count - 1 + ReadINI.GreenBossSpawn, Monsters.Length);
		Assert.Contains("sound: Sorcerer_hit_Vox", Output);
	}

	[Fact]
	public void J09_a_kill_late_in_the_room_drops_a_clock_that_fades_or_adds_time()
	{
		Start();
		Play();
		// 18.1 s into the room, so this kill comes late enough to drop a clock. After another 6.1
		// s an untapped clock is gone.
		Run("wait 18.1");
		Kill(Monsters[0]);
		Assert.Single(UnityHost.Objects, g => g.name == "Clock(Clone)");
		Run("wait 6.1");
		Assert.DoesNotContain(UnityHost.Objects, g => g.name == "Clock(Clone)");
		Kill(Monsters[0]);
		Run("wait 0.5");
		int time = TimeGame.CurrentTimeGame;
		TapListed("Clock");
		Run("wait 3.5");
		// The clock adds ClockAdd × 50. The lower bound allows up to 200 of countdown during the
		// 3.5 s wait, and the upper bound allows none.
		Assert.InRange(TimeGame.CurrentTimeGame, time + ReadINI.ClockAdd * 50 - 200, time + ReadINI.ClockAdd * 50);
		Assert.DoesNotContain(UnityHost.Objects, g => g.name == "Clock(Clone)");
		Assert.Contains("sound: time_up", Output);
		Assert.Contains("sound: Clock_collection", Output);
	}

	[Fact]
	public void J10_tapped_objects_break_with_smoke_or_fire_and_the_nest_plays_fast()
	{
		Start();
		Play();
		InteractiveObject skull = GameObject.Find("Skull").GetComponent<InteractiveObject>();
		Tap(skull.TouchObject);
		Assert.False(skull.TouchObject.activeSelf);
		Assert.Equal("Broken", skull.GraphicObject.GetComponent<SkeletonAnimation>().state.GetCurrent(0).animation.name);
		Assert.Contains(UnityHost.Objects, g => g.name == "SmokeEffect(Clone)");
		Assert.Contains("sound: Interactive_Object_Skull", Output);
		Tap(GameObject.Find("Torch Touch"));
		Assert.Contains(UnityHost.Objects, g => g.name == "FireEffect(Clone)");
		Assert.Contains("sound: Interactive_Object_Torch", Output);
		InteractiveBGObject nest = GameObject.Find("Nest").GetComponent<InteractiveBGObject>();
		TapListed("TouchBGObject");
		// Tapping the nest speeds its animation to 5×; two seconds later it is back to normal
		// speed.
		Assert.Equal(5f, nest.Anim.timeScale);
		Assert.Contains("sound: Interactive_Object_Egg", Output);
		Run("wait 2");
		Assert.Equal(1f, nest.Anim.timeScale);
	}

	[Fact]
	public void J11_clearing_the_room_shows_Win_and_slides_to_room_2_at_level_2()
	{
		Start();
		ReadINI.PercentageOfShell = new float[] { 100 };
		Play();
		GameManager.EggHealth = 0;
		// At most 200 rounds. Each round kills the first monster whose touch object is active and
		// which lies within |x| < 480 and |y| < 350; if none qualifies, it waits 0.1 s. The loop
		// stops once no monsters are left.
		for (int i = 0; i < 200 && Monsters.Length > 0; i++)
		{
			GameObject m = Monsters.FirstOrDefault(g => g.GetComponent<MonsterMovement>().TouchObject.activeSelf && Mathf.Abs(g.transform.position.x) < 480 && Mathf.Abs(g.transform.position.y) < 350);
			if (m != null) Kill(m); else Run("wait 0.1");
		}
		Assert.Equal(GameManager.State.Win, GameManager.GameScr);
		Run("wait 1.5");
		string look = Program.Look();
		Assert.Contains("text Level: Level 1", look);
		Assert.Contains("text PopupScore: " + Score.TotalScore, look);
		Assert.True(GameManager.instance.Popup.AnimatedObject.activeSelf);
		Assert.Contains("sound: Game_win", Output);
		Run("wait 1");
		Assert.Equal(GameManager.State.ChangeRoom, GameManager.GameScr);
		Run("wait 1.1");
		Assert.Equal(GameManager.State.Game, GameManager.GameScr);
		// After the slide, the camera is at x = 1374, room 2.
		Assert.Equal(1374f, Camera.main.transform.position.x);
		Assert.Contains("state=Game room=2 level=2", Program.Look());
	}

	[Fact]
	public void J12_time_up_shows_Lose_with_NEW_BEST_saves_and_reports_the_score()
	{
		Start();
		Play();
		Run("wait 0.5");
		Kill(Monsters[0]);
		// After one kill worth 100, 32 s runs the room's time out.
		Run("wait 32");
		string look = Program.Look();
		Assert.Equal(GameManager.State.Lose, GameManager.GameScr);
		Assert.Contains("text PopupScore: 100", look);
		Assert.Contains("text NewBest: NEW BEST!", look);
		Assert.DoesNotContain("text BestScore", look);
		Assert.Contains("button Popup Home", look);
		Assert.Contains("button Popup Replay", look);
		Assert.Contains("button Popup Share", look);
		// The prefs file holds key=value lines, so the saved best shows as TotalScore=100.
		Assert.Contains("TotalScore=100", File.ReadAllText(UnityHost.PrefsFile));
		Assert.Contains("Reporting score 100 on leaderboard 1", Output);
	}

	[Fact]
	public void J13_pause_shows_the_level_and_stops_play_Resume_goes_on_Replay_starts_again()
	{
		Start();
		Play();
		Run("wait 1");
		Tap("Button Pause");
		Assert.Contains("text PauseLevel: LEVEL 1", Program.Look());
		int time = TimeGame.CurrentTimeGame;
		Vector3[] at = Monsters.Select(m => m.transform.position).ToArray();
		Run("wait 1");
		// While paused, neither the time nor any monster position changes over a second.
		Assert.Equal(time, TimeGame.CurrentTimeGame);
		Assert.Equal(at, Monsters.Select(m => m.transform.position).ToArray());
		Tap("Resume");
		Run("wait 1");
		// After Resume, one second takes the time down by more than 40.
		Assert.True(TimeGame.CurrentTimeGame < time - 40);
		Tap("Button Pause");
		Tap("Replay");
		Assert.Equal(GameManager.State.Game, GameManager.GameScr);
		Assert.InRange(TimeGame.CurrentTimeGame, 1490, 1500);
		// Play is absent, so Replay stayed in the game instead of going to the title.
		Assert.Null(GameObject.Find("Play"));
	}

	[Fact]
	public void J14_the_best_score_survives_a_restart_and_Shift_R_clears_it()
	{
		Start();
		string prefs = UnityHost.PrefsFile;
		Play();
		Run("wait 0.5");
		Kill(Monsters[0]);
		// Setting the time to zero ends the room, so the 100 is saved as the best score.
		TimeGame.AddTimeGame(-TimeGame.CurrentTimeGame);
		Run("wait 0.1");
		// Starting again with the same prefs file makes the new run read the saved best.
		Start(prefs: prefs);
		Assert.Contains("best=100", Program.Look());
		Run("key LeftShift R");
		// After Shift+R, the next start reads a best of 0 from that same file.
		Start(prefs: prefs);
		Assert.Contains("best=0", Program.Look());
	}

	[Fact]
	public void J15_on_a_phone_Facebook_and_the_popup_Share_post_on_the_table_Facebook_is_hidden()
	{
		Start();
		// On Windows the Facebook button is absent, so the test restarts as Android.
		Assert.Null(GameObject.Find("Facebook"));
		Start(platform: RuntimePlatform.Android);
		Tap("Facebook");
		Assert.Contains("facebook post: Hey young explorers", Output);
		Assert.Contains("id: post_", Output);
		Play();
		// Zeroing the time ends the room with no kills; 2.5 s later the Lose popup is up, and its
		// share text says 0 points.
		TimeGame.AddTimeGame(-TimeGame.CurrentTimeGame);
		Run("wait 2.5");
		Tap("Popup Share");
		Assert.Contains("facebook post: Wow!I just got 0 points at level 1", Output);
	}

	[Fact]
	public void J16_on_a_phone_the_board_loads_at_start_shows_and_gets_the_lost_score()
	{
		Start();
		Assert.Null(GameObject.Find("Leaderboard"));
		Start(platform: RuntimePlatform.Android);
		Assert.Matches("Received [0-9]+ scores", Output);
		Play();
		Run("wait 0.5");
		Kill(Monsters[0]);
		TimeGame.AddTimeGame(-TimeGame.CurrentTimeGame);
		Run("wait 2.5");
		Assert.Contains("Reporting score 100 on leaderboard 1", Output);
		Tap("Popup Home");
		Run("wait 0.5");
		Tap("Leaderboard");
		// Carriage returns are removed so the line-end checks also hold where lines end in "\r\n".
		Assert.Contains("leaderboard 1:\n", Output.Replace("\r", ""));
		Assert.Contains("  100\n", Output.Replace("\r", ""));
	}

	[Fact]
	public void J17_music_plays_from_the_start_and_events_play_their_clips()
	{
		Start();
		// The music clip must be the very first thing written.
		Assert.StartsWith("sound: CoconutTemple_Music", Output);
		Tap("Play");
		Assert.Contains("sound: click_button", Output);
		Tap("Next");
		Tap("Next");
		// At 200 time, one second triggers Time_added_popup exactly once.
		TimeGame.AddTimeGame(200 - TimeGame.CurrentTimeGame);
		Run("wait 1");
		Assert.Single(Output.Split('\n'), l => l.StartsWith("sound: Time_added_popup"));
		TimeGame.AddTimeGame(-TimeGame.CurrentTimeGame);
		// Game_over is not played 0.1 s after time runs out, but it is by 0.6 s.
		Run("wait 0.1");
		Assert.DoesNotContain("sound: Game_over", Output);
		Run("wait 0.5");
		Assert.Contains("sound: Game_over", Output);
	}

	[Fact]
	public void J19_table_touches_press_interactable_buttons_and_Next_highlights_until_released()
	{
		Start();
		Tap("Button Pause");
		// Tapping pause on the title leaves the level text hidden.
		Assert.False(GameObject.Find("Pause").GetComponent<UIPauseControl>().txtLevel.gameObject.activeInHierarchy);
		Vector3 play = At(GameObject.Find("Play"));
		// The tap lands 75 right of and 25 above Play's centre and still opens the tutorial.
		Run(string.Format("tap {0} {1}", play.x + 75, play.y + 25));
		GameObject next = GameObject.Find("Next");
		// After the first frame with the press, Next is tinted and the tutorial has not moved on.
		// After the following frame it is white again and the second page shows, so the action
		// comes on release.
		UnityHost.Press(At(next).x, At(next).y);
		UnityHost.Frame();
		Assert.NotEqual(Color.white, next.GetComponent<SpriteRenderer>().color);
		Assert.False(UIIntructionControl.instance.content[1].activeSelf);
		UnityHost.Frame();
		Assert.Equal(Color.white, next.GetComponent<SpriteRenderer>().color);
		Assert.True(UIIntructionControl.instance.content[1].activeSelf);
	}
}
