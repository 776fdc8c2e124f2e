// The game's two scenes, built in code from the scripts of src/ with blank placeholders for the art.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds both scenes from code: Register maps each scene name to a builder, and the builders
/// create objects with Obj, add the game's scripts, fill their fields with each other and with
/// blank art, and hand templates to UnityHost.Prefab.
/// </summary>
public static class Scenes
{
	// Screen pixels are world units: the camera is orthographic, size 384, at z -100.
	const float RoomWidth = 1374f;

	// The eight spots just outside the screen edges where monsters come in or go out: x, y, z angle (up points into the room), length.
	static readonly float[][] Edges = {
		new float[] { -552, 150, -90, 280 }, new float[] { -552, -150, -90, 280 },
		new float[] { 552, 150, 90, 280 }, new float[] { 552, -150, 90, 280 },
		new float[] { -250, 424, 180, 400 }, new float[] { 250, 424, 180, 400 },
		new float[] { -250, -424, 0, 400 }, new float[] { 250, -424, 0, 400 } };

	public static void Register()
	{
		// The names must match the ones loaded by name, such as Scene_4-3, which SplashLoader
		// opens after its delay.
		UnityHost.AddScene("Splash", Splash);
		UnityHost.AddScene("Scene_4-3", Game);
	}

	static void Splash()
	{
		MainCamera();
		GameObject splash = Obj("Splash", null, 0, 0, 0);
		splash.AddComponent<SpriteRenderer>().sprite = new Sprite();
		splash.AddComponent<SplashResizer>();
		Obj("SplashLoader", null, 0, 0, 0).AddComponent<SplashLoader>();
	}

	static void Game()
	{
		// First, so that its Update fills the touch list before the scripts that read it run theirs.
		Obj("Interaction", null, 0, 0, 0).AddComponent<Interaction>();
		Obj("ReadINI", null, 0, 0, 0).AddComponent<ReadINI>();
		GameObject sound = Obj("Sound", null, 0, 0, 0);
		sound.AddComponent<Sound>();
		// Sound and SoundControl share one object, which GameManager keeps as SoundObject.
		sound.AddComponent<SoundControl>();
		Obj("EventSystem", null, 0, 0, 0).AddComponent<EventSystem>();
		Obj("LeaderBoard", null, 0, 0, 0).AddComponent<LeaderBoardControl>();
		Obj("FBControl", null, 0, 0, 0).AddComponent<FBControl>();
		GameManager game = Obj("GameManager", null, 0, 0, 0).AddComponent<GameManager>();
		game.SoundObject = sound;
		// Shadow curve keys: 0 at time 0, up to 0.5 at half time, back to 0 at time 1; the plain
		// Curve runs straight from 0 to 1.
		game.ShadowCurve = Curve(0, 0, 0.5f, 0.5f, 1, 0);
		game.Curve = Curve(0, 0, 1, 1);
		GameObject die;
		// Effects also hands back the die prefab, which the tutorial takes as its egg-hit effect.
		Effect effect = Effects(out die);
		// The bullet template: three materials and a child MeshRenderer as its graphic; Score and
		// the tutorial get this same template.
		GameObject bullet = new GameObject("Bullet");
		Bullet shot = bullet.AddComponent<Bullet>();
		shot.BulletAnim = Curve(0, 0, 1, 1);
		shot.BulletMaterial = new[] { Mat(), Mat(), Mat() };
		shot.BulletObject = Obj("BulletGraphic", bullet, 0, 0, 0).AddComponent<MeshRenderer>();
		UnityHost.Prefab(bullet);
		// The spawn rectangles are counted from the ReadINI arrays as they stand when this runs.
		game.SpawnPointScript = SpawnRooms();
		MonsterController monsters = game.MonsterControl = Obj("MonsterController", null, 0, 0, 0).AddComponent<MonsterController>();
		// Each room gets its own three monsters in red, purple, blue order: walkers, then jumpers,
		// then three bosses with no shell and their own touch tags.
		monsters.Room1Monster = new[] { Monster("Red Walker", "Monster", true), Monster("Purple Walker", "Monster", true), Monster("Blue Walker", "Monster", true) };
		monsters.Room2Monster = new[] { Monster("Red Jumper", "Monster", true), Monster("Purple Jumper", "Monster", true), Monster("Blue Jumper", "Monster", true) };
		monsters.Room3Monster = new[] { Monster("Big Boss", "BigBoss", false), Monster("Normal Boss", "NormalBoss", false), Monster("Small Boss", "SmallBoss", false) };
		// The assignment makes the three-slot array first; Rooms then fills it with each room's
		// egg object.
		game.BackGround = Rooms(game.AddMonsterObject = new GameObject[3]);
		game.KeyGame = KeyObject();

		// The camera carries the UI, which sits between it and the game (world z -90 to -60).
		GameObject cam = game.CameraObject = MainCamera();
		// Shake keys: 0, up to 1 at a quarter, down to -1 at half, 0.5 at three quarters, 0 at the
		// end.
		CameraEffect shake = cam.AddComponent<CameraEffect>();
		shake.ContactAnimation = Curve(0, 0, 0.25f, 1, 0.5f, -1, 0.75f, 0.5f, 1, 0);
		// Children of the camera sit at its z -100 plus their local z, so the red flash at 50 is
		// at world -50; it stays hidden until shown.
		shake.RedObject = Obj("RedFlash", cam, 0, 0, 50);
		Quad(shake.RedObject);
		shake.RedObject.AddComponent<AutoBlur>();
		shake.RedObject.SetActive(false);
		// Score sits at the top right, 354 right of and 340 above the center, with a TextMesh
		// child named TotalScore.
		Score score = Obj("Score", cam, 354, 340, 30).AddComponent<Score>();
		score.gameObject.AddComponent<UIAutoAdjustScreenPosition>().XPosition = 158;
		Obj("TotalScore", score.gameObject, 0, 0, 0).AddComponent<TextMesh>();
		score.Bullet = bullet;
		game.TimeG = TimeBar(cam);
		game.PB = Power(cam);
		game.Popup = Popup(cam);
		Title(cam);
		// The tutorial reuses the bullet template, the smoke puff and the die prefab.
		Tutorial(cam, bullet, effect.SmokeEffect, die);
		Pause(cam);
	}

	// Effect with its two particle systems and prefabs; die is the die effect's prefab.
	static Effect Effects(out GameObject die)
	{
		Effect effect = Obj("Effect", null, 0, 0, 0).AddComponent<Effect>();
		Obj("StarEffect", effect.gameObject, 0, 0, 0).AddComponent<ParticleSystem>();
		Obj("LightEffect", effect.gameObject, 0, 0, 0).AddComponent<ParticleSystem>();
		// The floating text template carries its animation, TextMesh and outline on one object.
		GameObject text = new GameObject("TextEffect");
		TextAnim anim = text.AddComponent<TextAnim>();
		anim.TM = text.AddComponent<TextMesh>();
		anim.TO = text.AddComponent<TextOutline>();
		UnityHost.Prefab(text);
		effect.TextEffect = text;
		die = new GameObject("DieEffect");
		DieEffect dieEffect = die.AddComponent<DieEffect>();
		dieEffect.MF = Quad(die);
		dieEffect.Anim = Curve(0, 0, 1, 1);
		UnityHost.Prefab(die);
		effect.DieEffect = die;
		// Four puff templates, each with an AutoDestroyEffect holding the object's own Spine
		// animation.
		effect.FireEffect = Puff("FireEffect");
		effect.SmokeEffect = Puff("SmokeEffect");
		effect.BossDieEffect = Puff("BossDieEffect");
		effect.EggHitEffect = Puff("EggHitEffect");
		return effect;
	}

	// BackGround1..3 at their rooms, each with its walls, egg, two interactive objects and a background object.
	static GameObject Rooms(GameObject[] eggs)
	{
		GameObject backGround = Obj("BackGround", null, 0, 0, 0);
		// Dust floats at z -20, nearer the camera than all three rooms.
		GameObject dust = Obj("Dust", backGround, 0, 0, -20);
		dust.AddComponent<ParticleSystem>();
		dust.AddComponent<ZEffect>();
		// Per room, the first object goes left with tag TouchObject, the second right with
		// TouchFireObject; room 2 swaps heights, putting its Tree at -440,-250 and its BBQ at
		// 440,250.
		string[][] things = { new[] { "Skull", "Torch" }, new[] { "Tree", "BBQ" }, new[] { "BBQ", "Skull" } };
		for (int n = 1; n <= 3; n++)
		{
			// Rooms lie side by side at x 0, 1374 and 2748.
			GameObject room = Obj("BackGround" + n, backGround, (n - 1) * RoomWidth, 0, 0);
			GameObject walls = Obj("Collider", room, 0, 0, 0);
			// Left and right walls stand at x ±430, 700 tall; top and bottom at y ±300, 900 wide;
			// all 40 thick and 20 deep.
			Box(Obj("Wall Left", walls, -430, 0, 0), 40, 700);
			Box(Obj("Wall Right", walls, 430, 0, 0), 40, 700);
			Box(Obj("Wall Top", walls, 0, 300, 0), 900, 40);
			Box(Obj("Wall Bottom", walls, 0, -300, 0), 900, 40);
			// The egg sits at the room's center, 5 units behind the walls' plane, and its object
			// fills the room's slot in eggs.
			eggs[n - 1] = MakeEgg(room, 0, 0, 5).gameObject;
			Interactive(room, things[n - 1][0], "TouchObject", -440, n == 2 ? -250 : 250);
			Interactive(room, things[n - 1][1], "TouchFireObject", 440, n == 2 ? 250 : -250);
			// The nest sits at y 330, above the top wall, and is named Egg.
			InteractiveBGObject nest = Obj("Nest", room, 0, 330, 5).AddComponent<InteractiveBGObject>();
			nest.Name = "Egg";
			nest.Anim = Skel(Obj("NestGraphic", nest.gameObject, 0, 0, 0));
			// Its touch sphere sits 30 units nearer the camera, so a ray from the camera meets it
			// before anything at the nest's depth.
			Sphere(Obj("NestTouch", nest.gameObject, 0, 0, -30), "TouchBGObject", 50);
		}
		return backGround;
	}

	// Not reached by the game (nothing calls GameManager.ToKey), but its Awake runs.
	static Key KeyObject()
	{
		Key key = Obj("Key", null, 0, 0, 0).AddComponent<Key>();
		key.KeyGame = Skel(Obj("KeyGame", Obj("KeyHolder", key.gameObject, 0, 0, 0), 0, 0, 0));
		key.LightObject = Obj("KeyLight", Obj("LightHolder", key.gameObject, 0, 0, 0), 0, 0, 0);
		key.ColliderObject = Obj("KeyCollider", key.gameObject, 0, 0, 0);
		key.ColliderObject.SetActive(false);
		key.KeyAnim = key.KeyMove = Curve(0, 0, 1, 1);
		key.StartE = Obj("KeyStars", key.gameObject, 0, 0, 0).AddComponent<ParticleSystem>();
		key.Chair = Obj("Chair", key.gameObject, 0, 0, 0);
		// The coin template: a touch sphere tagged Coin, radius 40, nearer the camera, and a
		// shadow quad 9 units behind.
		GameObject coin = new GameObject("Coin");
		Coin c = coin.AddComponent<Coin>();
		c.CoinScale = c.CoinShadow = Curve(0, 0, 1, 1);
		c.GraphicObject = Obj("CoinGraphic", coin, 0, 0, 0);
		Skel(c.GraphicObject);
		c.ColliderObject = Obj("CoinTouch", coin, 0, 0, -30);
		Sphere(c.ColliderObject, "Coin", 40);
		c.ShadowObject = Obj("CoinShadow", coin, 0, 0, 9);
		Quad(Obj("CoinShadowGraphic", c.ShadowObject, 0, 0, 0));
		UnityHost.Prefab(coin);
		key.Coin = coin;
		return key;
	}

	static TimeGame TimeBar(GameObject cam)
	{
		TimeGame time = Obj("TimeGame", cam, -354, 340, 30).AddComponent<TimeGame>();
		time.gameObject.AddComponent<UIAutoAdjustScreenPosition>();
		// Only the green bar starts shown; the other three start hidden.
		time.GreenBar = Bar(time.gameObject, "GreenBar", true);
		time.RedBar = Bar(time.gameObject, "RedBar", false);
		Bar(time.gameObject, "ArletBar", false);
		Bar(time.gameObject, "BonusBar", false);
		Obj("ClockPosition", time.gameObject, -120, 0, 0);
		time.Clock = Clock();
		return time;
	}

	static PowerBar Power(GameObject cam)
	{
		PowerBar power = Obj("PowerBar", cam, 0, -340, 30).AddComponent<PowerBar>();
		power.OutBar = Obj("OutBar", power.gameObject, 0, 0, 0);
		// The inner bar sits one unit nearer the camera than the outer one and holds three colored
		// children.
		power.InBar = Obj("InBar", power.gameObject, 0, 0, -1);
		power.InBar.AddComponent<MeshRenderer>();
		power.InBarObject = new[] { Obj("InBar Red", power.InBar, 0, 0, 0), Obj("InBar Purple", power.InBar, 0, 0, 0), Obj("InBar Blue", power.InBar, 0, 0, 0) };
		power.BarMaterial = new[] { Mat(), Mat(), Mat() };
		power.Effect = Skel(Obj("PowerEffect", power.gameObject, 0, 0, -2));
		power.Effect.gameObject.SetActive(false);
		power.EffectColor = new[] { Data(), Data(), Data() };
		return power;
	}

	static void Title(GameObject cam)
	{
		GameObject page;
		TitleScreenControl title = Panel(cam, "Title", out page).gameObject.AddComponent<TitleScreenControl>();
		// Play is centered; the three share buttons line up at y -220, 240 apart, and Click
		// returns the Button so two of them are kept.
		Click(Button(page, "Play", 0, -60), title.Onclick_Play);
		title.btnShare = Click(Button(page, "Facebook", -240, -220), title.Onclick_Facebook);
		Click(Button(page, "Twitter", 0, -220), title.Onclick_Twitter);
		title.btnLeaderBoard = Click(Button(page, "Leaderboard", 240, -220), title.Onclick_LeaderBoard);
	}

	static void Pause(GameObject cam)
	{
		GameObject page;
		UIPauseControl pause = Panel(cam, "Pause", out page).gameObject.AddComponent<UIPauseControl>();
		// The level text is a UI object placed 120 above the page center.
		GameObject level = UnityHost.NewUI("PauseLevel");
		Place(level, page, 0, 120, 0);
		pause.txtLevel = level.AddComponent<Text>();
		level.AddComponent<UILevelControl>();
		Click(Button(page, "Resume", 0, 0), pause.Onclick_Resume);
		Click(Button(page, "Home", -200, -120), pause.Onclick_home);
		Click(Button(page, "Replay", 200, -120), pause.Onclick_Replay);
		// The pause button sits on the camera itself, not in the panel, and starts not
		// interactable, so Look skips it until something sets it interactable.
		Click(Button(cam, "Button Pause", 460, 340), pause.show).interactable = false;
	}

	static GameObject MainCamera()
	{
		GameObject cam = Obj("Main Camera", null, 0, 0, -100);
		// The MainCamera tag is how Camera.main finds this camera.
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		// Size 384 shows 768 world units from bottom to top, centered on the camera.
		camera.orthographicSize = 384;
		return cam;
	}

	// Per room: the center rectangle, a start rectangle per on-screen weight, the Run and Jump spots in and out, no bad points.
	static SpawnPoint SpawnRooms()
	{
		GameObject spawn = Obj("SpawnPoint", null, 0, 0, 0);
		float[][] start = { ReadINI.PercentageOfSpwanPointOnScreenInRoom1, ReadINI.PercentageOfSpwanPointOnScreenInRoom2, ReadINI.PercentageOfSpwanPointOnScreenInRoom3 };
		float[][] walk = { ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom1, ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom2, ReadINI.PercentageOfSpwanPointOutScreenWalkInRoom3 };
		float[][] jump = { ReadINI.PercentageOfSpwanPointOutScreenJumpInRoom1, ReadINI.PercentageOfSpwanPointOutScreenJumpInRoom2, ReadINI.PercentageOfSpwanPointOutScreenJumpInRoom3 };
		for (int n = 1; n <= 3; n++)
		{
			float x = (n - 1) * RoomWidth;
			// The center rectangle is 700 by 420, its size held in the scale.
			Rect(Obj("Room" + n + " (CenterPoint)", spawn, x, 0, 0), "Center", 0, 0, 0, 700, 420);
			GameObject starts = Obj("Room" + n + " (StartPoint)", spawn, x, 0, 0);
			// Start rectangles fill two rows, the top one taking the extra when the count is odd:
			// for 5, columns is 3, each 246.7 wide; i 0,1,2 sit at x -246.7, 0, 246.7, y 120, and
			// i 3,4 at x -246.7, 0, y -120. A count of 0 adds none.
			int count = start[n - 1].Length, columns = (count + 1) / 2;
			for (int i = 0; i < count; i++)
				Rect(starts, "Start " + i, -370 + 740f / columns * (i % columns + 0.5f), i < columns ? 120 : -120, 0, 740f / columns, 240);
			// MoveIn and MoveOut get identical spots, one per Run and per Jump entry, taken from
			// Edges in order and wrapping after eight, each a strip as long as the edge, one unit
			// high, turned by its angle.
			foreach (string kind in new[] { " (MoveIn)", " (MoveOut)" })
			{
				GameObject spots = Obj("Room" + n + kind, spawn, x, 0, 0);
				for (int i = 0; i < walk[n - 1].Length; i++)
					Rect(spots, "Run " + i, Edges[i % 8][0], Edges[i % 8][1], Edges[i % 8][2], Edges[i % 8][3], 1);
				for (int i = 0; i < jump[n - 1].Length; i++)
					Rect(spots, "Jump " + i, Edges[i % 8][0], Edges[i % 8][1], Edges[i % 8][2], Edges[i % 8][3], 1);
			}
			Obj("Room" + n + " (BadPoint)", spawn, x, 0, 0);
		}
		return spawn.AddComponent<SpawnPoint>();
	}

	static void Rect(GameObject parent, string name, float x, float y, float angle, float width, float height)
	{
		GameObject rect = Obj(name, parent, x, y, 0);
		rect.transform.localEulerAngles = new Vector3(0, 0, angle);
		// Width and height are carried by the scale, not by a collider or mesh.
		rect.transform.localScale = new Vector3(width, height, 1);
		rect.AddComponent<SpawnPointEditor>();
	}

	// A monster prefab: the root moves and animates, the shell (not on bosses) holds one part, two parts and the spikes.
	static GameObject Monster(string name, string tag, bool shelled)
	{
		GameObject root = new GameObject(name);
		MonsterMovement move = root.AddComponent<MonsterMovement>();
		MonsterAnimation look = root.AddComponent<MonsterAnimation>();
		// Everything the animation draws hangs under GraphicObject, which MonsterMovement also
		// holds.
		move.GraphicObject = Obj("GraphicObject", root, 0, 0, 0);
		look.MonsterAnim = Skel(move.GraphicObject);
		look.Up = Data();
		look.Down = Data();
		look.Right = Data();
		look.UpRight = Data();
		look.DownRight = Data();
		look.TranparentAlpha = Curve(0, 0, 1, 1);
		move.Shadow = Obj("Shadow", root, 0, -5, 9);
		Quad(move.Shadow);
		move.ColliderObject = Obj("ColliderObject", root, 0, 0, 0);
		CapsuleCollider body = move.ColliderObject.AddComponent<CapsuleCollider>();
		body.radius = 30;
		body.height = 60;
		// Direction 2 lays the capsule along the z axis, toward the camera.
		body.direction = 2;
		// The touch sphere carries the given tag: Monster for walkers and jumpers, or the boss's
		// own.
		move.TouchObject = Obj("TouchObject", root, 0, 20, -20);
		Sphere(move.TouchObject, tag, 40);
		if (shelled)
		{
			Shell shell = Obj("Shell", move.GraphicObject, 0, 30, -1).AddComponent<Shell>();
			// Shell One has one part, Shell Two two and Spikes one; each holder starts hidden.
			shell.ShellObject = new[] { ShellParts(shell, "Shell One", 1), ShellParts(shell, "Shell Two", 2), ShellParts(shell, "Spikes", 1) };
			look.ShellAmor = shell;
		}
		UnityHost.Prefab(root);
		return root;
	}

	static GameObject ShellParts(Shell shell, string name, int parts)
	{
		GameObject holder = Obj(name, shell.gameObject, 0, 0, 0);
		for (int i = 0; i < parts; i++)
			Obj(name + " Part " + i, holder, 0, 0, 0).AddComponent<SpriteRenderer>().sprite = new Sprite();
		holder.SetActive(false);
		return holder;
	}

	static Egg MakeEgg(GameObject parent, float x, float y, float z)
	{
		Egg egg = Obj("Egg", parent, x, y, z).AddComponent<Egg>();
		// Offsets place the egg's graphic and LaObject around the Egg root; the break sprite is
		// one unit nearer than the graphic.
		egg.EggObject = Obj("EggObject", egg.gameObject, 1.9f, 33.2f, 0);
		egg.EggMaterial = Mat();
		egg.EggObject.AddComponent<MeshRenderer>().material = egg.EggMaterial;
		egg.LaObject = Obj("LaObject", egg.gameObject, -7, -115.3f, 9);
		egg.sprEggBreak = Obj("EggBreak", egg.EggObject, 0, 0, -1).AddComponent<SpriteRenderer>();
		egg.EggTexture = new[] { new Texture(), new Texture(), new Texture() };
		egg.EggBreakTexture = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		return egg;
	}

	static void Interactive(GameObject room, string name, string tag, float x, float y)
	{
		InteractiveObject thing = Obj(name, room, x, y, 0).AddComponent<InteractiveObject>();
		thing.Name = name;
		thing.BrokenName = "Broken";
		thing.ColliderObject = Obj(name + " Collider", thing.gameObject, 0, 0, 0);
		thing.ColliderObject.AddComponent<SphereCollider>().radius = 30;
		thing.GraphicObject = Obj(name + " Graphic", thing.gameObject, 0, 0, 0);
		Skel(thing.GraphicObject, "Broken");
		// The touch sphere is 30 up and 30 nearer the camera, and larger than the 30-radius
		// collider.
		thing.TouchObject = Obj(name + " Touch", thing.gameObject, 0, 30, -30);
		Sphere(thing.TouchObject, tag, 50);
	}

	static GameObject Clock()
	{
		GameObject clock = new GameObject("Clock");
		// The clock template: a 40-radius touch sphere tagged Clock, a 20-radius collider, a
		// graphic quad one unit nearer and a light quad turned and scaled by AutoAnim.
		CollectBonus bonus = clock.AddComponent<CollectBonus>();
		bonus.TouchCollider = Obj("ClockTouch", clock, 0, 0, -30);
		Sphere(bonus.TouchCollider, "Clock", 40);
		bonus.ColliderObject = Obj("ClockCollider", clock, 0, 0, 0);
		bonus.ColliderObject.AddComponent<SphereCollider>().radius = 20;
		bonus.GraphicObject = Obj("ClockGraphic", clock, 0, 0, -1);
		Quad(bonus.GraphicObject);
		bonus.LightGraphicObject = Obj("ClockLight", clock, 0, 0, 0);
		Quad(bonus.LightGraphicObject);
		AutoAnim spin = bonus.LightGraphicObject.AddComponent<AutoAnim>();
		spin.RotateAngle = 2;
		spin.ScaleFacter = 0.2f;
		UnityHost.Prefab(clock);
		return clock;
	}

	static GameObject Bar(GameObject parent, string name, bool active)
	{
		GameObject bar = Obj(name, parent, 0, 0, 0);
		Quad(Obj(name + " Fill", bar, 0, 0, 0));
		bar.SetActive(active);
		return bar;
	}

	static WinOrLose Popup(GameObject cam)
	{
		// The popup starts at y 1200 on the camera, well past the 384 half height, so it begins
		// off screen.
		WinOrLose popup = Obj("WinOrLose", cam, 0, 1200, 25).AddComponent<WinOrLose>();
		GameObject board = popup.gameObject;
		popup.Level = Text3D(board, "Level", 0, 150);
		popup.LevelUpScore = Obj("LevelUpScore", board, 0, -30, 0);
		popup.Score = Text3D(popup.LevelUpScore, "PopupScore", 0, 0);
		popup.Coin = Obj("Coin", popup.LevelUpScore, -60, 0, 0);
		popup.BestScore = Text3D(board, "BestScore", 0, -100);
		popup.NewBest = Text3D(board, "NewBest", 0, -140);
		popup.Win = Obj("Win", board, 0, 250, 0);
		popup.Lose = Obj("Lose", board, 0, 250, 0);
		popup.AnimatedObject = Obj("Drums", board, 0, 50, 0);
		popup.Drum = new[] { Skel(Obj("Drum Left", popup.AnimatedObject, -200, 0, 0)), Skel(Obj("Drum Right", popup.AnimatedObject, 200, 0, 0)) };
		popup.Anim = Curve(0, 0, 1, 1);
		popup.Key = new GameObject[0];
		// The black quad sits 40 in front of the camera, farther than the popup at 25 and the
		// panels at 20, so it lies between them and the game; it starts hidden.
		popup.BlackObject = Quad(Obj("Black", cam, 0, 0, 40));
		popup.BlackObject.gameObject.SetActive(false);
		popup.Star = new ParticleEmitter[6];
		for (int i = 0; i < 6; i++)
			popup.Star[i] = Obj("Star " + i, board, -250 + 100 * i, 200, 0).AddComponent<ParticleEmitter>();
		popup.btnHome = Button(board, "Popup Home", -200, -230);
		popup.btnReplay = Button(board, "Popup Replay", 0, -230);
		popup.btnShare = Button(board, "Popup Share", 200, -230);
		// Each popup button calls the onclick of its own Btn component; all three start hidden.
		Click(popup.btnHome, popup.btnHome.AddComponent<BtnHome>().onclick);
		Click(popup.btnReplay, popup.btnReplay.AddComponent<BtnReplay>().onclick);
		Click(popup.btnShare, popup.btnShare.AddComponent<BtnShare>().onclick);
		popup.btnHome.SetActive(false);
		popup.btnReplay.SetActive(false);
		popup.btnShare.SetActive(false);
		return popup;
	}

	// The tutorial: the hand's animation taps five coconuts (their bullets crack the egg), then Next, Next.
	static void Tutorial(GameObject cam, GameObject bullet, GameObject effect, GameObject eggHit)
	{
		GameObject page;
		UIControl panel = Panel(cam, "Tutorial", out page);
		UIIntructionControl tutorial = panel.gameObject.AddComponent<UIIntructionControl>();
		AnimationClip clip = new AnimationClip();
		clip.length = 3.5f;
		for (int i = 1; i <= 5; i++)
			clip.AddEvent(new AnimationEvent { time = 0.6f * i, functionName = "hitCoconut_" + i });
		panel.gameObject.AddComponent<Animation>().clip = clip;
		// The tutorial has its own egg, 120 below the page center, apart from the room eggs.
		tutorial.egg = MakeEgg(page, 0, -120, 0);
		tutorial.coconutList = new SkeletonAnimation[5];
		for (int i = 0; i < 5; i++)
			tutorial.coconutList[i] = Skel(Obj("Coconut " + (i + 1), page, -300 + 150 * i, 150, 0));
		tutorial.bullet = bullet;
		tutorial.effect = effect;
		tutorial.effectEggHit = eggHit;
		tutorial.twRhand = Obj("Hand", page, 0, 250, -1).AddComponent<TweenRotation>();
		tutorial.twRhand.gameObject.SetActive(false);
		tutorial.content = new[] { Obj("Page Combo", page, 0, 0, 0), Obj("Page Spike", page, 0, 0, 0) };
		tutorial.content[0].SetActive(false);
		tutorial.content[1].SetActive(false);
		// Next is a sprite with a collider, not a UI button; its ButtonSprRenderer calls nextStep
		// through EventDelegate, which finds private methods too, and Look lists it as a button
		// once its page shows.
		GameObject next = Obj("Next", page, 380, -300, 0);
		next.AddComponent<SpriteRenderer>().sprite = new Sprite();
		next.AddComponent<BoxCollider>().size = new Vector3(160, 60, 0);
		next.AddComponent<ButtonSprRenderer>().callback = new EventDelegate(tutorial, "nextStep");
	}

	// A panel: its black background fades, its page fades and scales; both hidden until shown.
	static UIControl Panel(GameObject cam, string name, out GameObject page)
	{
		UIControl panel = Obj(name, cam, 0, 0, 20).AddComponent<UIControl>();
		// The black background is 5 units behind the page, and both tweens on the page act on the
		// same object.
		GameObject black = Obj(name + " Background", panel.gameObject, 0, 0, 5);
		panel.twABgBlackAlpha = black.AddComponent<TweenAlpha>();
		page = Obj(name + " Page", panel.gameObject, 0, 0, 0);
		panel.twAcontent = page.AddComponent<TweenAlpha>();
		panel.twScontent = page.AddComponent<TweenScale>();
		black.SetActive(false);
		page.SetActive(false);
		return panel;
	}

	// A UI button; ButtonBrabeVo finds it by its name, so each name is unique.
	static GameObject Button(GameObject parent, string name, float x, float y)
	{
		GameObject button = UnityHost.NewUI(name);
		Place(button, parent, x, y, 0);
		((RectTransform)button.transform).sizeDelta = new Vector2(160, 60);
		button.AddComponent<Button>();
		button.AddComponent<ButtonBrabeVo>();
		return button;
	}

	static Button Click(GameObject button, Action onClick)
	{
		Button b = button.GetComponent<Button>();
		// The lambda wraps the Action for AddListener; the Button is returned so callers can keep
		// or change it.
		b.onClick.AddListener(() => onClick());
		return b;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		Place(g, parent, x, y, z);
		return g;
	}

	static void Place(GameObject g, GameObject parent, float x, float y, float z)
	{
		// Parent first, so the position given is relative to it; with no parent the object stays
		// at the top level.
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
	}

	static void Sphere(GameObject g, string tag, float radius)
	{
		g.tag = tag;
		g.AddComponent<SphereCollider>().radius = radius;
	}

	static void Box(GameObject g, float width, float height)
	{
		g.AddComponent<BoxCollider>().size = new Vector3(width, height, 20);
	}

	static TextMesh Text3D(GameObject parent, string name, float x, float y)
	{
		GameObject g = Obj(name, parent, x, y, 0);
		g.AddComponent<MeshRenderer>();
		return g.AddComponent<TextMesh>();
	}

	static GameObject Puff(string name)
	{
		GameObject puff = new GameObject(name);
		puff.AddComponent<AutoDestroyEffect>().Anim = Skel(puff);
		UnityHost.Prefab(puff);
		return puff;
	}

	static MeshFilter Quad(GameObject g)
	{
		g.AddComponent<MeshRenderer>().material = Mat();
		return g.AddComponent<MeshFilter>();
	}

	static Material Mat()
	{
		Material m = new Material(new Shader());
		m.mainTexture = new Texture();
		return m;
	}

	// Keys as time, value pairs.
	static AnimationCurve Curve(params float[] timeValue)
	{
		// Pairs are read in order; an odd count drops the last value, so 5 numbers make 2 keys.
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	// A Spine animation looping "animation", whose data also holds the other names it is asked to play.
	static SkeletonAnimation Skel(GameObject g, params string[] more)
	{
		SkeletonAnimation skeleton = g.AddComponent<SkeletonAnimation>();
		// The data gets the default animation plus any extra names, so those can be played later.
		skeleton.skeletonDataAsset = Data(more);
		skeleton.AnimationName = "animation";
		return skeleton;
	}

	static SkeletonDataAsset Data(params string[] more)
	{
		SkeletonDataAsset data = new SkeletonDataAsset();
		// Each animation lasts 1 second; a repeated name overwrites its earlier entry.
		data.AddAnimation("animation", 1f);
		foreach (string name in more)
			data.AddAnimation(name, 1f);
		return data;
	}
}
