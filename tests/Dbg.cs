using System;
using System.Linq;
using UnityEngine;
using Xunit;
public class Dbg : Game
{
	[Fact]
	public void Tut()
	{
		Start();
		Tap("Play");
		for (int i = 0; i < 200; i++) { Run("wait 0.02"); var bs = UnityHost.Objects.Where(g => g.name.StartsWith("Bullet")).ToArray(); if (bs.Length > 0) System.IO.File.AppendAllText("/tmp/dbg/out", i + " " + string.Join(",", bs.Select(b => b.name + ":" + (b.transform.parent == null ? "-" : b.transform.parent.name + "/" + UnityHost.Objects.Contains(b.transform.parent.gameObject) + "/" + (b.transform.parent.GetComponent<Bullet>() != null)))) + "\n"); }
		System.IO.File.AppendAllText("/tmp/dbg/out", Sounds);
	}
}
