// The four scenes and the prefabs, built in code as Unity's scene and prefab files would hold them:
// objects, children and the fields the inspector sets. Layout only.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Each scene builder is stored with Engine under its level name and runs only when that level
	/// loads. The prefabs are built once, up front, because the GameMain builder fetches two of
	/// them with Resources.Load and casts the result to GameObject.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Shared by every Button(GameObject, ...) call in all scenes and prefabs and never reset.
		/// Each call therefore takes a new slot number, and with it a local position that no
		/// earlier call gave, even when a scene is built again.
		/// </summary>
		static int slot;

		public static void Register()
		{
			Engine.RegisterScene("Start", BuildStart);
			Engine.RegisterScene("Title", BuildTitle);
			Engine.RegisterScene("Loading", BuildLoading);
			Engine.RegisterScene("GameMain", BuildGameMain);

			// Components are added while the prefab is still inactive, so Engine.Enable finds them
			// not live and skips Awake and OnEnable. Only the clones made later by Instantiate get
			// those calls, since each cloned behaviour starts out not awoken.
			GameObject damage = Prefab("DamageDispNum");
			damage.AddComponent<Text>();
			damage.AddComponent<DamageDispNum>();
			Engine.RegisterPrefab("Prefab/DamageDispNum", damage);

			GameObject tap = Prefab("Img_Tap_Random");
			tap.AddComponent<Image>();
			TapEffectRandom random = tap.AddComponent<TapEffectRandom>();
			// Each of the three lists gets three sprites numbered from 1; for example, the second
			// list loads Image/effect/tap_2_1, tap_2_2 and tap_2_3.
			random.effectImageList = Sprites("Image/effect/tap_1_", 3);
			random.effectImageList_v2 = Sprites("Image/effect/tap_2_", 3);
			random.effectImageList_v3 = Sprites("Image/effect/tap_3_", 3);
			Engine.RegisterPrefab("Prefab/GameMain/MainView/Img_Tap_Random", tap);

			GameObject blood = Prefab("Img_Tishibuki");
			blood.AddComponent<Image>();
			Engine.RegisterPrefab("Prefab/GameMain/MainView/Img_Tishibuki", blood);

			GameObject gold = Prefab("Effect_Shine");
			gold.AddComponent<Image>();
			EffectGold effect = gold.AddComponent<EffectGold>();
			effect.GoalPos = new Vector2(-250f, 550f);
			effect.goalDis = 40f;
			Engine.RegisterPrefab("Prefab/GameMain/MainView/Effect_Shine", gold);

			GameObject dialog = Prefab("Dialog");
			// The three dialog buttons have empty labels, yet each still gets a child Text named
			// "Text". They carry the same target, message and empty parameter, so they differ only
			// by name.
			Label("Text_Message", dialog.transform);
			foreach (string name in new string[] { "Bt_Yes", "Bt_No", "Bt_Close" }) {
				Button(name, dialog.transform, "DialogManager", "OnDialog", string.Empty, string.Empty);
			}
			Engine.RegisterPrefab("Prefab/Dialog", dialog);

			GameObject wall = Prefab("Bt_Wall");
			// The four-argument overload adds no label, so the child Text is added separately.
			// This button still takes a slot, and clones start from the local position it sets.
			Button(wall, "FreePopup", "Action_PushFreeButton", string.Empty);
			Label("Text", wall.transform);
			Engine.RegisterPrefab("Prefab/GameMain/FreePopup/Bt_Wall", wall);
		}

		static void BuildStart()
		{
			// Every manager is a child of ManagerManager. A level load destroys only root objects
			// without the keep flag, so keeping that one root with DontDestroyOnLoad keeps them
			// all.
			Transform managers = Obj("ManagerManager").transform;
			// Awake and OnEnable for this scene run after the whole builder returns, in the order
			// the components were added, as do the Start calls. ManagerManager's calls therefore
			// come first and StartBehaviour's come last.
			managers.gameObject.AddComponent<ManagerManager>();
			Obj("ServerManager", managers).AddComponent<ServerManager>();
			Obj("UserDataManager", managers).AddComponent<UserDataManager>();
			Obj("ZipDownloader", managers).AddComponent<ZipDownloader>();
			Obj("SystemManager", managers).AddComponent<SystemManager>();
			GameObject sound = Obj("SoundManager", managers);
			sound.AddComponent<AudioSource>();
			sound.AddComponent<SoundManager>();
			Obj("DialogManager", managers).AddComponent<DialogManager>();
			Obj("ScreenShotCamera", managers).AddComponent<ScreenShotCamera>();
			GameObject indicator = Obj("IndicatorManager", managers);
			// The indicator field holds the child Text object, which starts with the text "Now
			// loading...".
			indicator.AddComponent<IndicatorManager>().indicator = Label("Text_Indicator", indicator.transform, "Now loading...").gameObject;
			Obj("InputManager", managers).AddComponent<InputManager2>();
			Obj("StartBehaviour").AddComponent<StartBehaviour>();
		}

		static void BuildTitle()
		{
			GameObject title = Obj("TitleController");
			title.AddComponent<TitleController>();
			title.AddComponent<TitleModel>();
			title.AddComponent<TitleView>().uiImage_Tap = Picture("Img_Tap", title.transform);
			// The title screen has no buttons. Its only tap target is the full-screen Bt_Bg, which
			// sits at the controller's origin.
			Background(title.transform, "TitleView", "OnTouch");
		}

		static void BuildLoading()
		{
			GameObject loading = Obj("LoadingView");
			Label("Text_Mes", loading.transform);
			Label("Text_Progress", loading.transform);
			ToolOnHierarchy hearts = loading.AddComponent<ToolOnHierarchy>();
			// The template child is named with a literal {0}, so Picture looks up the sprite
			// Image/Img_Heart_{0} under that exact name.
			hearts.targetObj = Picture("Img_Heart_{0}", loading.transform).gameObject;
			hearts.objName = "Img_Heart_{0}";
			hearts.loopCnt = 9;
			hearts.dx = 40f;
			loading.AddComponent<LoadingView>();
			// StartController sits on its own root object, not under LoadingView.
			Obj("StartController").AddComponent<StartController>();
		}

		static void BuildGameMain()
		{
			GameObject canvas = Obj("Canvas");
			canvas.AddComponent<MainController>();
			Transform c = canvas.transform;

			Transform main = Obj("MainView", c).transform;
			main.gameObject.AddComponent<MainView>();
			// Taps that miss every button are modelled by tapping Bt_Bg. It has no Button
			// component, so it takes no slot and stays at MainView's origin.
			Background(main, "Canvas", "OnTapDamage");
			Transform root = Obj("Root_Enemy", main).transform;
			GameObject enemy = Picture("Img_Enemy", root).gameObject;
			// One UtilAnimation is added per clip name, and only Normal loops.
			// GetComponent<UtilAnimation> on Img_Enemy returns Normal, since it was added first.
			foreach (string name in new string[] { "Normal", "Damage", "Destroy" }) {
				UtilAnimation anim = enemy.AddComponent<UtilAnimation>();
				anim.animName = name;
				anim.isLoop = name == "Normal";
			}
			enemy.AddComponent<Animator>();
			enemy.AddComponent<EnemyAnimation>().randomAnimNameList = new List<string> { "Random.jump", "Random.shake" };
			// The shadow gets the enemy object by reference. The crown gets it as a path that
			// GameObject.Find walks from the object named Canvas, so that string must follow any
			// renaming of Canvas, MainView, Root_Enemy or Img_Enemy.
			Picture("Img_Shadow", main).gameObject.AddComponent<Shadow>().enemy = enemy;
			Picture("Img_Crown", main).gameObject.AddComponent<posSetting>().path = "Canvas/MainView/Root_Enemy/Img_Enemy";
			foreach (string name in new string[] { "Text_Stage", "Text_Floor", "Text_Coin", "Text_TapDamage", "Text_Dps" }) {
				Label(name, main);
			}
			Label("Text_ProdName", main).gameObject.AddComponent<textChange>();
			// The marker is a child of the gauge image, so its world position moves with Img_Gage.
			Transform gauge = Picture("Img_Gage", main).transform;
			Picture("Img_Gage_Marker", gauge).gameObject.AddComponent<ObjectLeapPos>();
			Label("Text_HP", main);
			Label("Text_Timer", Obj("Root_5", main).transform);
			Obj("Effect_Tishibuki", main);
			Obj("Effect_Tap", main);
			Obj("DamageDisp", main).AddComponent<DamageDisp>();
			// This load finds the prefab only because Register has already stored Effect_Shine
			// under this path; the pool is given a size of 6.
			UtilPrefabPool goldPool = Obj("Effect_Gold", main).AddComponent<UtilPrefabPool>();
			goldPool.prefab = (GameObject)Resources.Load("Prefab/GameMain/MainView/Effect_Shine");
			goldPool.poolSize = 6;

			GameObject itemImage = Picture("Img_Item", main).gameObject;
			ItemFunction item = itemImage.AddComponent<ItemFunction>();
			item.animator = itemImage.AddComponent<Animator>();
			item.animName = "Base.idle";
			// itemList and itemNumList are private, so they are set through Serialized. The item
			// objects, itemNumList and itemActiveList each have two entries in the same order
			// (Archer, then Mage), and changeStageImageNum has three entries, as many as the
			// sprites in itemList.
			Serialized(item, "itemList", Sprites("Image/item/item_", 3));
			item.changeStageImageNum = new List<int> { 0, 1, 2 };
			Transform items = Obj("Items", main).transform;
			ItemObjectSystem itemSystem = items.gameObject.AddComponent<ItemObjectSystem>();
			Serialized(itemSystem, "itemList", new List<GameObject> { Picture("Item_Archer", items).gameObject, Picture("Item_Mage", items).gameObject });
			Serialized(itemSystem, "itemNumList", new List<int> { 2, 3 });
			itemSystem.itemActiveList = new List<bool> { false, false };

			// Text_TapHere is marked as animating from the start and loops over its command
			// strings.
			UtilTextAnimation tapText = Label("Text_TapHere", main).gameObject.AddComponent<UtilTextAnimation>();
			tapText.command = new string[] { "interval,0.5", "text,TAP!", "text,TAP TAP!" };
			tapText.isLoop = true;
			tapText.isAnimating = true;
			// Throw_Target sits 200 units right of MainView's origin. The projectile is a separate
			// child of MainView, not of the thrower.
			ThrowSimulation thrower = Obj("Effect_Throw", main).AddComponent<ThrowSimulation>();
			thrower.Target = Obj("Throw_Target", main, 200f, 0f).transform;
			thrower.Projectile = Picture("Img_Throw", main).transform;
			thrower.isSim = true;

			// Every MainView button sends to the target string "Canvas", the name of the root
			// object that holds MainController and GameRoot. The parameter carries a view name for
			// OnOpenView and is empty for the stage buttons.
			Button("Bt_Party", main, "Canvas", "OnOpenView", "PartyView", "Party");
			Button("Bt_Item", main, "Canvas", "OnOpenView", "ItemView", "Shop");
			Button("Bt_Status", main, "Canvas", "OnOpenView", "StatusView", "Status");
			Button("Bt_Share", main, "Canvas", "OnOpenView", "ShareView", "Share");
			Button("Bt_NextStage", main, "Canvas", "OnNextStage", string.Empty, ">>");
			Button("Bt_BackStage", main, "Canvas", "OnBackStage", string.Empty, "<<");

			// The views are inactive children of Canvas, and all but the two tutorial views begin
			// with a Bt_Back. Names such as Bt_Back and Text_Title therefore repeat, and Game.tap
			// picks only among objects in active views.
			Transform shop = View("ItemView", c);
			Button("Bt_IAB", shop, "Canvas", "OnOpenView", "IABView", "Chips");
			Button("Bt_ShopShare", shop, "Canvas", "OnOpenView", "ShopShareView", "Share");
			Button("Bt_Review", shop, "Canvas", "OnOpenView", "ShopReviewView", "Review");
			Button("Bt_Boost", shop, "Canvas", "OnOpenView", "BoostView", "Boost");
			Button("Bt_Free", shop, "Canvas", "OnOpenView", "FreeView", "Free");

			Transform iab = View("IABView", c);
			Label("Text_Title", iab);
			IABView iabView = iab.gameObject.AddComponent<IABView>();
			// The buy buttons get empty labels and reach IABView through its public fields; all
			// three send Wall.
			iabView.Buy1 = Button("Bt_Buy_1", iab, "IABView", "Wall", string.Empty, string.Empty);
			iabView.Buy2 = Button("Bt_Buy_2", iab, "IABView", "Wall", string.Empty, string.Empty);
			iabView.Buy3 = Button("Bt_Buy_3", iab, "IABView", "Wall", string.Empty, string.Empty);

			View("ShopShareView", c);

			Transform review = View("ReviewView", c);
			review.gameObject.AddComponent<ReviewView>().uiText = Label("Text_Detail", review);
			Button("Bt_WriteReview", review, "ReviewView", "OnReview", string.Empty, "Review");

			Transform boost = View("BoostView", c);
			Label("Text_Title", boost);
			Label("Text_Detail", boost);
			for (int i = 1; i <= 4; i++) {
				// A null label means these buttons get no "Text" child, so Text_In and Text_Out
				// are their only labels. BoostView is added after its buttons, but like every
				// component here it is woken only once the whole scene is built.
				Transform bt = Button("Bt_Free_" + i, boost, "BoostView", "OnBoostBuy", string.Empty, null).transform;
				Label("Text_In", bt);
				Label("Text_Out", bt);
			}
			boost.gameObject.AddComponent<BoostView>();

			Transform free = View("FreeView", c);
			Label("Text_Title", free);
			FreeView freeView = free.gameObject.AddComponent<FreeView>();
			// The names Bt_Free_1 to Bt_Free_4 also exist under BoostView, so tapping them by name
			// reaches the intended one only while just one of the two views is active.
			freeView.Free1 = Button("Bt_Free_1", free, "FreeView", "Wall", string.Empty, "Free 1");
			freeView.Free2 = Button("Bt_Free_2", free, "FreeView", "Wall", string.Empty, "Free 2");
			freeView.Free3 = Button("Bt_Free_3", free, "FreeView", "Wall", string.Empty, "Free 3");
			freeView.Free4 = Button("Bt_Free_4", free, "FreeView", "Wall", string.Empty, "Free 4");
			freeView.Free5 = Button("Bt_Free_5", free, "FreeView", "Wall", string.Empty, "Free 5");
			Transform popup = Obj("FreePopup", free).transform;
			Label("Text", popup);
			// Row sits 1000 units above FreePopup and pools five Bt_Wall clones, with an interval
			// of 100 on x.
			UtilPrefabPool walls = Obj("Row", popup, 0f, 1000f).AddComponent<UtilPrefabPool>();
			walls.prefab = (GameObject)Resources.Load("Prefab/GameMain/FreePopup/Bt_Wall");
			walls.poolSize = 5;
			walls.interval = new Vector3(100f, 0f, 0f);
			popup.gameObject.AddComponent<FreePopup>();

			Transform party = View("PartyView", c);
			for (int i = 0; i < 4; i++) {
				// Each Chara_i holder gets one button. Names count from 0 while labels count from
				// 1 (Chara 1 to Chara 4), and all four send OnOpenView with CharaView.
				Button("Bt_Chara_" + i, Obj("Chara_" + i, party).transform, "Canvas", "OnOpenView", "CharaView", "Chara " + (i + 1));
			}

			View("StatusView", c);

			Transform chara = View("CharaView", c);
			Picture("Img_Chara", chara).gameObject.AddComponent<ImageSetterAfterLoading>();
			Label("Text_Title", chara);
			Label("Text_Detail", chara);
			Label("Text_Param", chara);
			Button("Bt_Twitter", chara, "CharaView", "OnTwitter", string.Empty, "Twitter");
			Button("Bt_Facebook", chara, "CharaView", "OnFacebook", string.Empty, "Facebook");
			chara.gameObject.AddComponent<CharaPopupView>();

			Picture("Img_Screenshot", View("ShareView", c));

			// Tutorial views get no Bt_Back; this one closes through its own Bt_Close, which sends
			// OnBackView.
			Transform tutorial = View("TutorialView", c, false);
			Label("Text_Title", tutorial);
			Button("Bt_Close", tutorial, "Canvas", "OnBackView", string.Empty, "OK");

			Transform arrows = View("TutorialArrowView", c, false);
			for (int i = 1; i <= 3; i++) {
				// Each arrow button passes its own name as the parameter.
				Button("Img_Arrow_" + i, arrows, "Canvas", "OnTutorialArrowViewClose", "Img_Arrow_" + i, "v");
			}

			//MainViewが始まってからOnUpdateEnemyを送るので最後に足す
			canvas.AddComponent<GameRoot>().Effect_Gold = goldPool;
		}

		/// <summary>
		/// The parent is set before the position, so x and y are local to the parent. With no
		/// parent the object is a root, and a root that is not kept is destroyed at the next level
		/// load.
		/// </summary>
		static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent);
			go.transform.localPosition = new Vector3(x, y, 0f);
			return go;
		}

		//シーンの外に置くプレハブ (非アクティブで作る)
		static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		//ビューは非アクティブで置く (MainControllerが開く)
		static Transform View(string name, Transform canvas, bool hasBack = true)
		{
			GameObject view = Obj(name, canvas);
			view.SetActive(false);
			// The back button is added after the view is deactivated. Its components, like the
			// view's other children, wait for Awake until the view is first activated.
			if (hasBack) Button("Bt_Back", view.transform, "Canvas", "OnBackView", string.Empty, "Back");
			return view.transform;
		}

		static Text Label(string name, Transform parent, string text = "")
		{
			Text label = Obj(name, parent).AddComponent<Text>();
			label.text = text;
			return label;
		}

		static Image Picture(string name, Transform parent)
		{
			Image image = Obj(name, parent).AddComponent<Image>();
			// The object name doubles as the sprite path; for example, Picture("Img_Enemy", ...)
			// loads Image/Img_Enemy.
			image.sprite = Resources.Load<Sprite>("Image/" + name);
			return image;
		}

		static List<Sprite> Sprites(string path, int count)
		{
			List<Sprite> sprites = new List<Sprite>();
			// Numbering starts at 1: Sprites("Image/item/item_", 3) loads item_1, item_2 and
			// item_3.
			for (int i = 1; i <= count; i++) sprites.Add(Resources.Load<Sprite>(path + i));
			return sprites;
		}

		//タップで一つ上のオブジェクトにメッセージを送るボタン。ボタンごとに別の場所に置く
		static GameObject Button(string name, Transform parent, string target, string func, string param, string label)
		{
			GameObject go = Obj(name, parent);
			Button(go, target, func, param);
			// A null label adds no child Text, while an empty string still adds one with no text.
			if (label != null) Label("Text", go.transform, label);
			return go;
		}

		static void Button(GameObject go, string target, string func, string param)
		{
			// The slot is raised first, so the first button gets slot 1. Buttons fill rows of 20,
			// 100 units apart, starting at y = -1000. For example, slot 1 gives (100, -1000, -1),
			// slot 19 gives (1900, -1000, -1), slot 20 wraps to (0, -1100, -1) and slot 45 gives
			// (500, -1200, -1).
			slot++;
			go.transform.localPosition = new Vector3(slot % 20 * 100f, -1000f - slot / 20 * 100f, -1f);
			go.AddComponent<Image>();
			// Game.tap finds a button by its enabled BoxCollider2D's name and presses at its
			// transform position, while Game.Show reads the Button component's interactable flag
			// to mark it "(off)".
			go.AddComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
			go.AddComponent<UnityEngine.UI.Button>();
			UtilTouchMessage touch = go.AddComponent<UtilTouchMessage>();
			touch.target = target;
			touch.callFuncName = func;
			touch.param = param;
		}

		//全面の背景 (Bt_Bg)
		static void Background(Transform parent, string target, string func)
		{
			GameObject bg = Obj("Bt_Bg", parent);
			bg.AddComponent<Image>();
			// The collider is 600 by 600 rather than 80, and the object has no Button component
			// and no param. Game.Show therefore lists it as [Bt_Bg] without "(off)".
			bg.AddComponent<BoxCollider2D>().size = new Vector2(600f, 600f);
			UtilTouchMessage touch = bg.AddComponent<UtilTouchMessage>();
			touch.target = target;
			touch.callFuncName = func;
		}

		//インスペクターが入れるprivateな[SerializeField]
		static void Serialized(object component, string field, object value)
		{
			// Only instance fields declared on the component's own type are found, not private
			// fields of its base classes. A name that does not match makes GetField return null
			// and SetValue throw NullReferenceException, and a value of the wrong type throws
			// ArgumentException.
			component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
		}
	}
}
