/// <summary>
/// One shared static screen shape; until set it reads Rectangle_4_3.
/// </summary>
public class WindowMover {

	public enum Table {
		Rectangle_4_3,
		Rectangle_16_9,
		Rectangle_1_1,
		Round
	}

	public static Table _Table;
}
