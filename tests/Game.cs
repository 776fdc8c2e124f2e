// Test harness: starts the player's scenes afresh for each test (fixed seed, own prefs file) and drives them as a user would.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	// Unity's statics and the game's live on between scenes: each test starts from the values the code declares.
	protected void Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, string prefs = null)
	{
		UnityHost.Reset();
		foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// TypeInitializer.Invoke does not run a static constructor again on .NET 10; a call to it does.
			if (t.TypeInitializer == null) continue;
			DynamicMethod cctor = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = cctor.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			cctor.Invoke(null, null);
		}
		Directory.SetCurrentDirectory(Path.Combine(AppContext.BaseDirectory, "Game"));
		UnityHost.PrefsFile = prefs ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Application.platform = platform;
		UnityEngine.Random.InitState(1);
		Console.SetOut(log);
		Scenes.Register();
		UnityHost.Load(0);
		Run("wait 2.5");
		Assert.NotNull(GameObject.Find("Play"));
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (UnityHost.PrefsFile != null) File.Delete(UnityHost.PrefsFile);
		Assert.DoesNotContain("Exception", Output);
	}

	protected static void Run(string command) { Assert.True(Program.Run(command), command); }

	// Where a live object is on screen.
	protected static Vector3 At(GameObject g) { return Camera.main.WorldToScreenPoint(g.transform.position); }

	protected static void Tap(GameObject g) { Vector3 p = At(g); Run(FormattableString.Invariant($"tap {p.x} {p.y}")); }

	protected static void Tap(string name) { Tap(GameObject.Find(name)); }

	// "tap X Y" for the first thing Look() lists with this start.
	protected static void TapListed(string start)
	{
		string line = Program.Look().Split('\n').First(l => l.StartsWith(start));
		Run("tap " + line.Substring(line.LastIndexOf(" at ") + 4).Replace(',', ' '));
	}

	// Title -> Play -> (tutorial: Next, Next) -> room 1.
	protected void Play()
	{
		Tap("Play");
		if (GameManager.GameScr != GameManager.State.Game)
		{
			Tap("Next");
			Tap("Next");
		}
		Assert.Equal(GameManager.State.Game, GameManager.GameScr);
	}

	protected static void Kill(GameObject monster) { Tap(monster.GetComponent<MonsterMovement>().TouchObject); }

	protected static GameObject[] Monsters { get { return MonsterController.MonsterOnScreen.Cast<GameObject>().Where(g => g).ToArray(); } }

	// What the game wrote: `sound: <clip>` lines, posts, leaderboard lines.
	protected string Output { get { return log.ToString(); } }
}
