//tableProd.txtの列
public enum CHARA_CSV {
	/// <summary>
	/// Member order gives the column index, so NAME is 7 and DETAIL is 8.
	/// </summary>
	ID,
	LEVEL,
	COST,
	COST_RATE,
	POWER,
	POWER_RATE,
	IMAGE,
	NAME,
	DETAIL,
}
