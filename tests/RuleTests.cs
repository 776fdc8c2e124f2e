// Tests of the rules the jobs rest on, in the player's scenes: weighted picks, cooldowns, shells, time, win, combo, bosses, rooms.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Game
{
	// A walker's entry point in room 1: its index, after checking the heading is that point's up.
	static int MoveIn()
	{
		// GetRandomSpawnPointToMoveIn returns a pair whose second entry is the heading. The check
		// ties that heading to the up vector of the point the pick recorded.
		Vector3[] r = SpawnPoint.GetRandomSpawnPointToMoveIn(1, MonsterType.Type.Walk);
		// The pick appends the used point to OldSpwanPoint, so its last DelayData entry holds the
		// chosen index.
		int index = ((SpawnPoint.DelayData)SpawnPoint.OldSpwanPoint[SpawnPoint.OldSpwanPoint.Count - 1]).Data;
		Assert.Equal(SpawnPoint.SPoint[index].transform.up, r[1]);
		return index;
	}

	[Fact]
	public void Entry_points_are_picked_by_weight_and_cooling_ones_are_skipped()
	{
		Start();
		// Only points 0 and 4 carry weight, at 25 and 75. Over 400 picks point 0 should come up
		// about 100 times, and 70 to 120 leaves room for chance.
		ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom1 = new float[] { 25, 0, 0, 0, 75 };
		int[] picks = new int[5];
		for (int i = 0; i < 400; i++)
		{
			// Clearing the list before each pick keeps earlier picks from putting points on
			// cooldown.
			SpawnPoint.OldSpwanPoint.Clear();
			picks[MoveIn()]++;
		}
		Assert.Equal(0, picks[1] + picks[2] + picks[3]);
		Assert.InRange(picks[0], 70, 120);
		for (int i = 0; i < 20; i++)
		{
			SpawnPoint.OldSpwanPoint.Clear();
			// Marking point 0 as used leaves point 4 as the only weighted point that is not
			// cooling, so every pick must land there.
			SpawnPoint.OldSpwanPoint.Add(new SpawnPoint.DelayData { Data = 0, TimeDelay = 9 });
			Assert.Equal(4, MoveIn());
		}
	}

	[Fact]
	public void Bosses_from_the_fire_are_picked_by_PercentageOfBoss()
	{
		Start();
		Play();
		// The middle weight is zero, so no "Normal Boss" may appear. The 10 to 30 range around 20
		// out of 100 matches the first weight.
		ReadINI.PercentageOfBoss = new float[] { 20, 0, 80 };
		for (int i = 0; i < 100; i++)
			GameManager.instance.MonsterControl.CreatBossWithDirection(Vector3.zero, Vector3.right);
		string[] names = Monsters.Where(m => m.GetComponent<MonsterMovement>().Type == MonsterType.Type.Boss).Select(m => m.name).ToArray();
		Assert.Equal(100, names.Length);
		Assert.DoesNotContain("Normal Boss(Clone)", names);
		Assert.InRange(names.Count(n => n == "Big Boss(Clone)"), 10, 30);
	}

	[Fact]
	public void Used_entry_and_wander_points_rest_for_four_and_two_seconds()
	{
		Start();
		int entry = MoveIn();
		// Builds room 1's wander points, which are needed before GetRandomPoint can be asked for
		// one.
		GameManager.instance.SpawnPointScript.CreateSpawnPoint(1, Vector3.zero);
		Vector3 from = new Vector3(-300, 0, 0), to = SpawnPoint.GetRandomPoint(1, from, 100);
		int wander = System.Array.IndexOf(SpawnPoint.Points, to);
		// The wander point picked must lie more than 150 from the starting position.
		Assert.True(Vector3.Distance(from, to) > 150);
		// The waits bring the total elapsed time to 1.98, 2.04, 3.98 and 4.04 seconds. These
		// bracket the two-second rest for wander points and the four-second rest for entry points.
		Run("wait 1.98");
		Assert.True(SpawnPoint.CheckIsOldRandomPoint(wander));
		Run("wait 0.06");
		Assert.False(SpawnPoint.CheckIsOldRandomPoint(wander));
		Run("wait 1.94");
		Assert.True(SpawnPoint.CheckIsOldPoint(entry));
		Run("wait 0.06");
		Assert.False(SpawnPoint.CheckIsOldPoint(entry));
	}

	/// <summary>
	/// Uses First, so it throws if no walker is alive.
	/// </summary>
	static MonsterMovement Walker() { return Monsters.First(m => m.GetComponent<MonsterMovement>().Type == MonsterType.Type.Walk).GetComponent<MonsterMovement>(); }

	[Fact]
	public void A_strong_shell_loses_a_piece_per_tap_before_the_monster_dies()
	{
		Start();
		// All shell weight goes to the third kind, which starts the monster with two pieces shown
		// on ShellObject[1].
		ReadINI.PercentageOfShell = new float[] { 0, 0, 100, 0 };
		Play();
		MonsterMovement m = Walker();
		GameObject shell = m.GetComponent<MonsterAnimation>().ShellAmor.ShellObject[1];
		Assert.Equal(2, m.Life);
		Assert.True(shell.activeSelf);
		// Each tap while a piece remains returns false and hides one child of the shell, child 1
		// first and then child 0. The score stays at 0 until the third tap kills the monster for
		// 100. The skull sound plays once per piece.
		Assert.False(m.Destroy());
		Assert.False(shell.transform.GetChild(1).gameObject.activeSelf);
		Assert.True(shell.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(m.Destroy());
		Assert.False(shell.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(0, Score.TotalScore);
		Assert.True(m.Destroy());
		Assert.Equal(100, Score.TotalScore);
		Assert.Equal(2, Output.Split('\n').Count(l => l == "sound: Interactive_Object_Skull"));
	}

	[Fact]
	public void A_raised_spiky_shell_costs_time_and_shakes_a_lowered_one_lets_the_monster_die()
	{
		Start();
		// All weight goes to the fourth kind, whose shell starts raised and cannot be destroyed.
		ReadINI.PercentageOfShell = new float[] { 0, 0, 0, 100 };
		Play();
		// The checks below run after Pause is tapped. Resume comes before the four-second wait,
		// after which the shell is lowered and a tap kills the monster.
		Tap("Button Pause");
		MonsterMovement m = Walker();
		Assert.True(m.GetComponent<MonsterAnimation>().ShellAmor.IsCannotDestroy);
		int time = TimeGame.CurrentTimeGame;
		Assert.False(m.Destroy());
		// A tap on the raised spikes takes TimeDecreaseWhenTouchSpiky times 50 off the clock and
		// sets a shake of 50. The shake moves the camera off y 0, shows RedFlash and plays the
		// spiky sound.
		Assert.Equal(time - ReadINI.TimeDecreaseWhenTouchSpiky * 50, TimeGame.CurrentTimeGame);
		Assert.Equal(50, TimeGame.TimeShaking);
		Run("wait 0.1");
		Assert.NotEqual(0f, Camera.main.transform.position.y);
		Assert.True(GameObject.Find("RedFlash").activeSelf);
		Assert.Contains("sound: Spiky_tapping_2", Output);
		Tap("Resume");
		Run("wait 4");
		Assert.False(m.GetComponent<MonsterAnimation>().ShellAmor.IsCannotDestroy);
		Assert.True(m.Destroy());
	}

	[Fact]
	public void Time_penalty_is_at_once_a_bonus_runs_up_and_a_penalty_ends_a_bonus()
	{
		Start();
		Play();
		Tap("Button Pause");
		int time = TimeGame.CurrentTimeGame;
		Assert.Equal(GameManager.State.Intro, GameManager.GameScr);
		// A penalty lowers CurrentTimeGame at once and shows the alert bar, and a later bonus
		// hides it at once.
		TimeGame.AddTimeGame(-500);
		Assert.Equal(time - 500, TimeGame.CurrentTimeGame);
		Run("wait 0.1");
		Assert.True(TimeGame.ArletBar.activeSelf);
		TimeGame.AddTimeGame(100);
		Assert.False(TimeGame.ArletBar.activeSelf);
		Run("wait 0.2");
		Assert.True(TimeGame.BonusBar.activeSelf);
		// The bonus does not land at once. After 0.2 seconds only 50 of the 100 has run up.
		Assert.Equal(time - 450, TimeGame.CurrentTimeGame);
		// Five up a frame while the bonus's end counts down one a frame: 100 more gives 83.
		Run("wait 1");
		Assert.Equal(time - 417, TimeGame.CurrentTimeGame);
		Assert.False(TimeGame.BonusBar.activeSelf);
		// A bonus given while one runs up adds to its end, up to the room's time.
		TimeGame.AddTimeGame(100);
		TimeGame.AddTimeGame(100);
		// Once the first bonus has ended at time - 417, two more bonuses of 100 each push its end
		// to time - 217.
		Assert.Equal(time - 217, TimeGame.BonusTime);
		TimeGame.AddTimeGame(-50);
		// The penalty first settles the running bonus at its end, time - 217, and then takes 50,
		// giving time - 267.
		Assert.Equal(time - 267, TimeGame.CurrentTimeGame);
		TimeGame.AddTimeGame(100000);
		// A huge bonus is capped at MaxTime, and a huge penalty stops the clock at 0 rather than
		// going below.
		Assert.Equal(TimeGame.MaxTime, TimeGame.BonusTime);
		TimeGame.AddTimeGame(-100000);
		Assert.Equal(0, TimeGame.CurrentTimeGame);
		Assert.Contains("sound: time_up", Output);
		Assert.Contains("sound: time_down", Output);
	}

	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(1, 0, false)]
	[InlineData(0, 1, false)]
	public void The_last_kill_wins_only_when_the_egg_and_the_spare_eggs_are_gone(int egg, int spare, bool win)
	{
		Start();
		// A one-entry weight table puts every monster on the first shell kind.
		ReadINI.PercentageOfShell = new float[] { 100 };
		Play();
		Run("wait 0.5");
		GameManager.EggHealth = egg;
		GameManager.NumberOfEgg = spare;
		// Every monster but the first is removed through Destroy. Only the last is killed through
		// Kill, so that kill alone decides the state.
		foreach (GameObject m in Monsters.Skip(1))
			m.GetComponent<MonsterMovement>().Destroy();
		Kill(Monsters[0]);
		Assert.Equal(win ? GameManager.State.Win : GameManager.State.Game, GameManager.GameScr);
	}

	[Fact]
	public void Same_colour_kills_multiply_and_the_fifth_combo_hits_the_egg_for_4()
	{
		Start();
		Play();
		Score.IncreaseScore(Vector3.zero, 0, MonsterType.Color.Red);
		Score.IncreaseScore(Vector3.zero, 0, MonsterType.Color.Blue);
		Score.IncreaseScore(Vector3.zero, 0, MonsterType.Color.Blue);
		// A colour change gives plain scores of 100 and 200. A repeated blue doubles the third
		// kill's 300.
		Assert.Equal(100 + 200 + 300 * 2, Score.TotalScore);
		for (int i = 0; i < 3; i++)
			Score.IncreaseScore(Vector3.zero, 0, MonsterType.Color.Blue);
		// Later blues score 400 times 3 and 500 times 4, then 600 times 4, so the multiplier stops
		// at 4 and the egg stays at 30. The next kill scores a plain 700 and takes 4 from the egg.
		Assert.Equal(30, GameManager.EggHealth);
		Score.IncreaseScore(Vector3.zero, 0, MonsterType.Color.Blue);
		Assert.Equal(26, GameManager.EggHealth);
		Assert.Equal(900 + 400 * 3 + 500 * 4 + 600 * 4 + 700, Score.TotalScore);
		Assert.True(GameManager.instance.PB.Effect.gameObject.activeSelf);
		// The combo lasts ComboTimeDuration milliseconds.
		Run("wait 10.1");
		Score.IncreaseScore(Vector3.zero, 0, MonsterType.Color.Blue);
		// After 10.1 seconds the old combo has lapsed, so this kill starts a new one at 1.
		Assert.Equal(1, Score.Combo);
	}

	[Theory]
	[InlineData(1, 1, 1)]
	[InlineData(1, 3, 3)]
	[InlineData(1, 12, 8)]
	[InlineData(0, 1, 1)]
	public void A_broken_egg_lets_out_the_level_s_bosses(int first, int level, int bosses)
	{
		Start();
		Play();
		ReadINI.NumberOfBossSpawn = first;
		GameManager.CurrentLevel = level;
		GameManager.EggHealth = 1;
		GameManager.instance.HitEgg(1, MonsterType.Color.Red);
		// NumberOfBossSpawn sets how many bosses come at level 1. The count grows with the level,
		// reaching 8 at level 12, and a setting of 0 still lets out one.
		Assert.Equal(bosses, Monsters.Count(m => m.GetComponent<MonsterMovement>().Type == MonsterType.Type.Boss));
	}

	[Fact]
	public void Rooms_cycle_1_2_3_1_with_the_level_and_the_egg_rising()
	{
		Start();
		Play();
		foreach (int room in new[] { 2, 3, 1 })
		{
			// Each win, after 3.1 seconds, moves to the next room in the cycle and resets the egg
			// to its base plus the increase per level above 1.
			GameManager.instance.ToWinOrLose(true);
			Run("wait 3.1");
			Assert.Equal(GameManager.State.Game, GameManager.GameScr);
			Assert.Equal(room, GameManager.CurrentRoom);
			Assert.Equal(ReadINI.EggHealth + ReadINI.EggHealthIncrease * (GameManager.CurrentLevel - 1), GameManager.EggHealth);
		}
		Assert.Equal(4, GameManager.CurrentLevel);
		GameManager.NumberOfEgg = 1;
		// With one spare egg left, NewEgg refills the egg to the level 4 value.
		GameManager.instance.gameObject.SendMessage("NewEgg");
		Assert.Equal(ReadINI.EggHealth + ReadINI.EggHealthIncrease * 3, GameManager.EggHealth);
		// The camera and BackGround1 end at three times 1374 on x even though the room number is
		// back at 1.
		Assert.Equal(3 * 1374f, Camera.main.transform.position.x);
		Assert.Equal(3 * 1374f, GameObject.Find("BackGround1").transform.position.x);
	}

	[Fact]
	public void A_coin_collected_as_it_fades_still_flies_to_the_bonus_and_scores()
	{
		Start();
		GameManager.instance.KeyGame.CreateCoin(Vector3.zero);
		GameObject coin = GameObject.Find("Coin(Clone)");
		// The coin is collected after 6.6 seconds. One second later Unity reports it destroyed,
		// and the score has gained CoinScore.
		Run("wait 6.6");
		coin.SendMessage("Collect", 1);
		Run("wait 1");
		Assert.False(coin);
		Assert.Equal(ReadINI.CoinScore, Score.TotalScore);
	}
}
