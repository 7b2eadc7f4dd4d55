//tableItem.txtの列
public enum ITEM_CSV {
	/// <summary>
	/// Member order gives the column index, starting at 0.
	/// </summary>
	ID,
	NAME,
	NUM,
}
