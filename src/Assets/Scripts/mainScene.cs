using UnityEngine;
using System;

//---------------------------------------------------------------------------------
//シーン (Unityのシーンとプレハブの代わり)
//スクリプトが名前で探すオブジェクトと、インスタンス化されるプレハブの雛形を作る。
//絵と音は空。タッチできるものはそれぞれ別の場所に置く。
//---------------------------------------------------------------------------------
public static partial class mainScene {
	static int slot;

	//シーンを読み込む
	public static gmScript Load(){
		Host.Reset();
		slot = 0;

		GameObject camera = new GameObject("Main Camera");
		camera.SetActive(false);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		telretia2DScript telretia = camera.AddComponent<telretia2DScript>();
		telretia.gameWidth = Screen.width;
		telretia.gameHeight = Screen.height;
		camera.SetActive(true);

		new GameObject("BackFeed");

		GameObject manager = new GameObject("GameManager");
		manager.SetActive(false);
		gmScript gm = manager.AddComponent<gmScript>();
		manager.AddComponent<useScript>();
		Sound sound = manager.AddComponent<Sound>();
		sound.bgmprefab = prefab("BGM");
		sound.bgmprefab.AddComponent<AudioSource>();
		sound.seprefab = prefab("SE");
		sound.seprefab.AddComponent<AudioSource>();
		child(manager, "SE").AddComponent<AudioSource>();
		gm.gameVersion = "1.0";
		setAssets(gm);
		setTitle(gm);
		setTown(gm);
		setDungeon(gm);
		setBattle(gm);
		manager.SetActive(true);
		return gm;
	}

	//gmScriptの画像と音 (空)
	static void setAssets(gmScript gm){
		gm.iconjob_m = textures(13);
		gm.iconjob_f = textures(13);
		gm.iconjobs = textures(13);
		gm.iconskill = textures(100);
		gm.iconijou = textures(30);
		gm.iconpos = textures(2);
		gm.iconequip = textures(10);
		gm.iconatri = textures(10);
		foreach (System.Reflection.FieldInfo f in typeof(gmScript).GetFields()) {
			if (f.FieldType == typeof(AudioClip)) f.SetValue(gm, new AudioClip { name = f.Name });
		}
	}

	//タイトル、ロゴ、言語選択、ロード中、テキストボックス、矢印
	static void setTitle(gmScript gm){
		gm.titlePrefab = prefab("Title");
		gui(gm.titlePrefab, typeof(MenuTitle));
		gm.loading = prefab("loading");
		gm.logo_title = new GameObject[]{ prefab("logo"), prefab("logo") };
		gm.logo_start = prefab("button_start");
		gm.menuLanguage = prefab("MenuLanguage");
		gm.menuLanguage.AddComponent<MenuLanguage>();
		collider(child(gm.menuLanguage, "Button_ja"));
		collider(child(gm.menuLanguage, "Button_en"));

		gm.winText = prefab("win_text");
		for (int i = 0; i < 3; i++) child(gm.winText, "text" + i).AddComponent<TextMesh>();

		gm.tutorial_arrow = new GameObject[4];
		for (int i = 0; i < 4; i++) gm.tutorial_arrow[i] = prefab("arrow" + i);
	}

	//街と街のメニュー
	static void setTown(gmScript gm){
		gm.townPrefab = prefab("Town", typeof(MenuTown));
		GameObject money = child(gm.townPrefab, "money", typeof(Money));
		money.AddComponent<TextMesh>();
		gm.menuTown = prefab("MenuTown", typeof(MenuTown));
		foreach (string id in new string[]{ "guild", "inn", "clinic", "shop", "entrance", "setting" }) {
			command(gm.menuTown, id);
		}
		setMenus(gm);
	}

	//---------------------------------------------------------------------------------
	//道具
	//---------------------------------------------------------------------------------

	//プレハブ (シーンの外の雛形)
	static GameObject prefab(string name, params Type[] scripts){
		GameObject o = Host.Prefab(name);
		foreach (Type t in scripts) o.AddComponent(t);
		return o;
	}

	//子オブジェクト
	static GameObject child(GameObject parent, string name, params Type[] scripts){
		GameObject o = new GameObject(name);
		o.transform.parent = parent.transform;
		foreach (Type t in scripts) o.AddComponent(t);
		return o;
	}

	//次の空いている場所
	static Rect nextRect(){
		Rect r = new Rect(1000 + (slot % 40) * 30, (slot / 40) * 30, 20, 20);
		slot++;
		return r;
	}

	//タッチできるGUITexture (getTouchDownで判定する)
	static GameObject gui(GameObject o, params Type[] scripts){
		o.AddComponent<GUITexture>().pixelInset = nextRect();
		foreach (Type t in scripts) o.AddComponent(t);
		return o;
	}

	//タッチできるBoxCollider2D (Physics2D.OverlapPointで判定する)
	static GameObject collider(GameObject o){
		Rect r = nextRect();
		o.transform.position = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		o.AddComponent<BoxCollider2D>().size = new Vector2(r.width, r.height);
		return o;
	}

	//MenuCommandのボタン (当たり判定でTouchEventを呼ぶ)
	static GameObject command(GameObject parent, string buttonid){
		GameObject o = collider(child(parent, buttonid));
		o.AddComponent<MenuCommand>().buttonid = buttonid;
		return o;
	}

	//MenuCommandのGUIボタン ("button" はwindowModeに足す、"button_cancel" は戻る)
	static GameObject guiCommand(GameObject parent, string name, string buttonid){
		GameObject o = gui(child(parent, name));
		o.AddComponent<MenuCommand>().buttonid = buttonid;
		return o;
	}

	static Texture[] textures(int n){
		Texture[] a = new Texture[n];
		for (int i = 0; i < n; i++) a[i] = new Texture2D();
		return a;
	}

	static Sprite[] sprites(int n){
		Sprite[] a = new Sprite[n];
		for (int i = 0; i < n; i++) a[i] = new Sprite();
		return a;
	}
}
