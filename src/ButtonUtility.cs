public static class ButtonUtility {
	//"Bt_Wall_2"のような名前の最後の番号
	public static int GetID(string param) {
		int id = 0;
		// A name like "Bt_Wall_2" yields 2; a non-numeric tail yields 0.
		int.TryParse(param.Substring(param.LastIndexOf('_') + 1), out id);
		return id;
	}
}
