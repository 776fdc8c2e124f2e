// Tests of melveRio.IniFile through the kernel32 replacement, and of ReadINI's table shape.
using System.IO;
using melveRio;
using UnityEngine;
using Xunit;

// ReadINI reads from the working folder: these tests run alone.
[CollectionDefinition("cwd", DisableParallelization = true)]
public class CwdCollection { }

[Collection("cwd")]
public class IniFileTests
{
	/// <summary>
	/// Each call makes a new folder under the test output with a random name and a subfolder d, so
	/// the file inside d starts absent and no two tests share data.
	/// </summary>
	static string NewFolder()
	{
		string d = Path.Combine(System.AppContext.BaseDirectory, "ini", Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(d, "d"));
		return d;
	}

	// A path as the engine gives one, '/' between folders.
	static IniFile NewIni() { return new IniFile(NewFolder() + "/d/t.ini"); }

	[Fact]
	public void Values_are_written_and_read_back()
	{
		IniFile ini = NewIni();
		ini.writeString("S", "s", "héllo wörld");
		ini.writeInt("S", "i", 1);
		// Written twice under the same key; the read below expects the later value, -42.
		ini.writeInt("S", "i", -42);
		ini.writeLong("S", "l", 1L << 40);
		ini.writeBool("S", "b", true);
		// Stored as text and read back with readFloat, so the float comes from parsing "2.5".
		ini.writeString("S", "f", "2.5");
		ini.writeString("A", "ints", "1,2,3");
		// Comma-separated lists come back as arrays, and "2" becomes 2f.
		ini.writeString("A", "floats", "1.5,2");
		Assert.Equal("héllo wörld", ini.readString("S", "s", "x"));
		Assert.Equal(-42, ini.readInt("S", "i", 0));
		Assert.Equal(1L << 40, ini.readLong("S", "l", 0));
		Assert.True(ini.readBool("S", "b", false));
		Assert.Equal(2.5f, ini.readFloat("S", "f", 0));
		Assert.Equal(new[] { 1, 2, 3 }, ini.readIntArray("A", "ints", null));
		Assert.Equal(new[] { 1.5f, 2f }, ini.readFloatArray("A", "floats", null));
		// A missing key and a missing section both give the default that was passed in.
		Assert.Equal(7, ini.readInt("S", "missing", 7));
		Assert.Equal("d", ini.readString("Missing", "s", "d"));
	}

	[Fact]
	public void Sections_categories_and_keys()
	{
		IniFile ini = NewIni();
		ini.writeString("B", "k", "v");
		ini.writeSection("A", new[] { "a=1", "b=2" });
		Assert.Equal(new[] { "a=1", "b=2" }, ini.readSection("A"));
		// Sections are listed in the order they were first written, so B comes before A.
		Assert.Equal(new[] { "B", "A" }, ini.GetCategories());
		Assert.Equal(new[] { "a", "b" }, ini.GetKeys("A"));
		// Writing a section again replaces its lines rather than adding to them.
		ini.writeSection("A", new[] { "c=3" });
		Assert.Equal(new[] { "c=3" }, ini.readSection("A"));
		ini.resetSection("A");
		// resetSection removes the section itself, so afterwards its key reads as the default.
		Assert.Equal(new[] { "B" }, ini.GetCategories());
		Assert.Equal("gone", ini.readString("A", "c", "gone"));
	}

	[Theory]
	[InlineData(2, WindowMover.Table.Rectangle_16_9)]
	[InlineData(4, WindowMover.Table.Round)]
	public void ReadINI_sets_the_table_shape(int mode, WindowMover.Table shape)
	{
		// The working folder becomes a new folder named Table that holds Table/Table.ini,
		// containing only an AutoZoom PlayMode line.
		string cwd = Directory.GetCurrentDirectory(), dir = Path.Combine(NewFolder(), "Table");
		RuntimePlatform platform = Application.platform;
		Directory.CreateDirectory(Path.Combine(dir, "Table"));
		File.WriteAllText(Path.Combine(dir, "Table", "Table.ini"), "[AutoZoom]\nPlayMode=" + mode + "\n");
		Directory.SetCurrentDirectory(dir);
		Application.platform = RuntimePlatform.WindowsPlayer;
		// The component is added and destroyed at once, and its effect is read from the static
		// WindowMover._Table. The finally block puts back the working folder and platform even
		// when this throws.
		try { Object.DestroyImmediate(new GameObject().AddComponent<ReadINI>().gameObject); }
		finally { Directory.SetCurrentDirectory(cwd); Application.platform = platform; }
		Assert.Equal(shape, WindowMover._Table);
	}
}
