using UnityEngine;
using SylaRiaFramework;

public class UserDataManager : MonoBehaviour {
	public static UserDataManager instance = null;

	void Awake () {
		instance = this;
		// Loading in Awake makes the save ready before any Start calls UserToApp.
		User.Load();
	}

	//アプリの進行をセーブデータへ
	public void AppToUser () {
		User.floor = App.floor;
		User.stage = App.stage;
		User.loopcnt = App.loopcnt;
		User.stageMax = App.stageMax;
		User.prod = App.prod;
		// Arrays are shared, not copied, so later App changes show in User as well.
		User.charaNum = App.charaNum;
		User.itemNum = App.itemNum;
	}

	//セーブデータをアプリへ (セーブがあるときだけ)
	public void UserToApp () {
		// A null charaNum means no save was found, because Load leaves missing arrays null.
		if (User.charaNum == null) {
			return;
		}
		App.floor = User.floor;
		App.stage = User.stage;
		App.loopcnt = User.loopcnt;
		App.stageMax = User.stageMax;
		App.prod = User.prod;
		App.charaNum = User.charaNum;
		App.itemNum = User.itemNum;
	}
}
