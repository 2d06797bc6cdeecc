/*
 * Handles taps and clicks on a menu button and turns them into screen changes in a menu system
 * driven by one shared string on gmScript. Each screen is a three-letter code: opening a screen
 * appends its code to gmscript.windowMode, and cancelling goes through backWinstr, so the last
 * three characters of windowMode always select the menu that is built next. Update acts only while
 * gmscript.isCommand is true. It routes mouse clicks on this collider to TouchEvent by buttonid,
 * and routes touches reported by telretia2DScript to three buttons identified by object name. Most
 * paths end in showWindow, which instantiates the prefab for the current code and destroys the
 * menu that held the button. A few commands instead check the party, change player data and hand
 * the transition to gmscript.ShiftScreen or goIjigen.
 */
using UnityEngine;

public class MenuCommand : MonoBehaviour
{

    /// <summary>
    /// Cached in Start from the camera and used by Update for touch detection; Awake does its own
    /// lookup because this field is still empty when Awake runs.
    /// </summary>
    private telretia2DScript telretia;

    //gmScriptの参照を保持
    private gmScript gmscript;

    //ボタンのID
    public string buttonid;

    /// <summary>
    /// Scaling is applied in Awake, which Unity runs during instantiation, so the button is resized
    /// before its first frame is drawn.
    /// </summary>
    void Awake()
    {
        //画面スケール
        GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);

    }

    //初期化処理
    void Start()
    {
        // Both lookups go by exact object name, so the scene needs a "Main Camera" with
        // telretia2DScript and a "GameManager" with gmScript, otherwise GetComponent is called on
        // null and this Start throws.
        telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
        //gmScriptの取得
        gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
    }

    //Update is called once per frame
    void Update()
    {

        // Mouse path: left button only, and only while gmscript.isCommand allows menu input. Every
        // MenuCommand in the scene runs this test on the same click, so the collider comparison
        // below keeps all but the hit button from acting.
        if (Input.GetMouseButtonDown(0) && gmscript.isCommand)
        {
            //ボタン押下
            Vector2 clickpoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // OverlapPoint yields a single collider at the point, so where colliders overlap only
            // the one returned is compared and the other buttons ignore the click.
            Collider2D col = Physics2D.OverlapPoint(clickpoint);
            //タッチしたのがボタンだった場合
            if (col && col.gameObject == this.gameObject)
            {
                // The component read here is this same instance, since the hit object was just
                // checked to be this.gameObject, so in effect this.buttonid is passed.
                TouchEvent(col.gameObject.GetComponent<MenuCommand>().buttonid);

            }
        }

        //2D
        if (telretia.getTouchDown(this.gameObject) && gmscript.isCommand)
        {
            //「システムコマンド」ボタン押下
            if (this.gameObject.name == "button")
            {
                //画面の種類 
                gmscript.windowMode = gmscript.windowMode + this.buttonid;
                // Appending and then calling showWindow opens the new screen: for example
                // windowMode "TwnBar" with buttonid "Inn" becomes "TwnBarInn", showWindow reads
                // "Inn", builds the inn menu and destroys this button's parent.
                this.showWindow(this.gameObject.transform.parent.gameObject);
            }
            //「スキル使用」ボタン押下
            if (this.gameObject.name == "button_useskill")
            {
                //画面の種類 
                gmscript.windowMode = gmscript.windowMode + this.buttonid;
                this.showWindow(this.gameObject.transform.parent.gameObject);
            }

            //「キャンセル」ボタン押下
            if (this.gameObject.name == "button_cancel")
            {
                // getWinstr is read before backWinstr runs, so this tests the screen being left.
                // Leaving either of these two restarts the dungeon BGM for placeData[0], which
                // needs an object named "Dungeon(Clone)" with dgnScript in the scene.
                if (gmscript.getWinstr() == "Rmc" || gmscript.getWinstr() == "Cim")
                {
                    // After this, backWinstr changes windowMode and showWindow builds whatever
                    // code is then last, playing the cancel sound because this object is named
                    // "button_cancel".
                    GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().playDungeonBgm(gmscript.playerData.placeData[0]);
                }

                //キャンセル押下	
                gmscript.backWinstr();

                //戻るボタン押下
                this.showWindow(this.gameObject.transform.parent.gameObject);
            }
            

        }
    }


    //ボタンごとの挙動
    void TouchEvent(string id)
    {

        // Most cases follow one pattern: append a code to windowMode and pass this button's parent
        // to showWindow so the current menu is replaced. An id with no case does nothing and
        // leaves windowMode and the menu unchanged.
        switch (id)
        {

            //隠し
            case "cheat":
                // The tap count lives on gmscript and carries over between calls. The hidden menu
                // opens only on the tap that brings the count to exactly 5, so later taps do
                // nothing unless something resets the counter.
                gmscript.cheattouch++;
                if (gmscript.cheattouch == 5)
                {
                    gmscript.windowMode = gmscript.windowMode + "Cht";
                    //隠しコマンドメニュー
                    GameObject wincheat = (GameObject)Instantiate(gmscript.menuCheat);
                    // This case skips showWindow, so no sound plays and the menu removed is the
                    // settings menu found by its clone name, not this button's parent.
                    Destroy(GameObject.Find("MenuSetting(Clone)"));
                }
                break;

            //ギルド
            case "guild":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Bar";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //宿屋
            case "inn":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Inn";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //診療所
            case "clinic":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Cln";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //店
            case "shop":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Shp";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //設定
            case "setting":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Stg";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //入口
            case "entrance":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Ent";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //キャラクター作成
            case "charcreate":
                        // Name and job are reset before the name-entry screen so a new character
                        // starts from blank input and job 1.
                        gmscript.charname = string.Empty;
                        gmscript.charjob = 1;

                        bool space = false;
                        // Scans every slot without stopping early; space ends true if any charData
                        // slot is null, meaning the roster has room. showWindow repeats the same
                        // check when it builds "Ipn".
                        for (int c = 0; c < gmscript.playerData.charData.Length; c++)
                        {
                            if (gmscript.playerData.charData[c] == null)
                            {
                                //空いてる
                                space = true;

                            }
                        }

                        if (space)
                        {
                            ////画面の種類 
                            gmscript.windowMode = gmscript.windowMode + "Ipn";
                            this.showWindow(this.gameObject.transform.parent.gameObject);
                        }
                        else
                        {
                            // When no slot is free only the error sound plays; windowMode is left
                            // unchanged and no menu is opened or destroyed.
                            gmscript.playSe("ng");
                            //最大値に達しました
                        }
                
                break;


            //転職
            case "jobchange":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Sjc";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //キャラクター確認
            case "charcheck":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Sic";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //パーティ編成
            case "teamedit":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Ctm";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //スキル使用
            case "useskill":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Ssc";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //アイテム使用
            case "useitem":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Uim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            case "eventitem":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Uei";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //ギルド宿泊
            case "tomaru":

                // Staying needs at least one non-null team member whose getStatus(1) is 0; empty
                // slots are skipped.
                bool sleepchar = false;
                for (int c = 0; c < gmscript.playerData.teamData.Length; c++)
                {
                    if (gmscript.playerData.teamData[c] != null)
                    {
                        if (gmscript.playerData.teamData[c].getStatus(1) == 0)
                        {
                            sleepchar = true;
                        }
                    }
                }


                if (!sleepchar)
                {
                    gmscript.playSe("ng");
                    // The message is looked up by key in the current language, and the other two
                    // text box lines stay empty.
                    gmscript.setTextbox(null, DataBaseText.getText("daremoinai",gmscript.systemData.language), string.Empty, string.Empty);

                }
                else
                {

                    gmscript.playSe("touch");
                        
                    // The inn BGM starts first. ShiftScreen then gets the inn menu prefab and the
                    // current "MenuInn(Clone)" object, so the inn screen is rebuilt through
                    // gmScript rather than through showWindow, and windowMode is not changed here.
                    gmscript.playBGM("inn", false);

                    //宿屋ロード

                        gmscript.ShiftScreen(
                                    new GameObject[1],
                                    30,
                                    new GameObject[] { gmscript.menuInn },
                                    340,
                                    "town",
                                    new GameObject[1],
                                    0,
                                    null,
                                    new GameObject[] { GameObject.Find("MenuInn(Clone)") },
                                    true,
                                    true
                                    );

                        // Both flags are cleared first so that they describe only this stay. After
                        // the loop, lvupchar1 is true if any member's upLevel result was above 0,
                        // and lvupchar2 is true if any member's upJobLevel result was.
                        gmscript.lvupchar1 = false;
                        gmscript.lvupchar2 = false;
                        for (int c = 0; c < gmscript.playerData.teamData.Length; c++)
                        {
                            if (gmscript.playerData.teamData[c] != null)
                            {
                                // Only members passing the same status test as above are
                                // processed, so the loop acts on exactly the members that made the
                                // stay possible.
                                if (gmscript.playerData.teamData[c].getStatus(1) == 0)
                                {

                                    //レベルアップ判定
                                    gmscript.playerData.teamData[c].lvupinfo1 = gmscript.playerData.teamData[c].upLevel();
                                    // Each result is kept on the character for later display. For
                                    // example, a member whose upLevel returns 2 and whose
                                    // upJobLevel returns 0 sets lvupchar1 but not lvupchar2.
                                    gmscript.playerData.teamData[c].lvupinfo2 = gmscript.playerData.teamData[c].upJobLevel();

                                    //HP,SP回復
                                    gmscript.playerData.teamData[c].setHp(gmscript.playerData.teamData[c].getMaxHp());
                                    // The refill runs after the level checks, so any change
                                    // upLevel makes to the maximums is already in place when HP
                                    // and SP are set to getMaxHp and getMaxSp.
                                    gmscript.playerData.teamData[c].setSp(gmscript.playerData.teamData[c].getMaxSp());

                                    if (gmscript.playerData.teamData[c].lvupinfo1 > 0)
                                    {
                                        gmscript.lvupchar1 = true;
                                    }
                                    if (gmscript.playerData.teamData[c].lvupinfo2 > 0)
                                    {
                                        gmscript.lvupchar2 = true;
                                    }


                                }
                            }

                        }
                    
                    
                }
                break;

            //アイテム預ける
            case "azukeru":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Kii";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //アイテム引き出す
            case "hikidasu":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Koi";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //診療所回復
            case "cure":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Scc";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //武器を買う
            case "buyweapon":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Bim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                // category, pagemax and page are written after showWindow has instantiated the
                // list. Unity runs the new menu's Awake inside Instantiate but its Start later, so
                // the menu sees these values only if it reads them in Start or afterwards.
                gmscript.category = "0";
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //盾を買う
            case "buyshield":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Bim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                gmscript.category = "2";
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //防具を買う
            case "buyarmor":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Bim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                gmscript.category = "1";
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //アクセサリを買う
            case "buyaccessory":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Bim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                // All five buy cases open the same "Bim" list and differ only in the category
                // string, so a new kind of goods needs its own case with its own category value.
                gmscript.category = "3";
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //アイテムを買う
            case "buyitem":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Bim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                gmscript.category = "4";
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //買い取り
            case "sell":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Sim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                // Unlike the buy cases, selling writes only the paging values and leaves category
                // as it was; opening the shop menu sets it to empty.
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //判別
            case "judg":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Jim";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                // The appraisal list uses category "4", the same value as "buyitem".
                gmscript.category = "4";
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //加工
            case "modify":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Smi";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                // Like "sell", this case resets paging but keeps the current category.
                gmscript.pagemax = 0;
                gmscript.page = 0;
                break;

            //草原に出る
            case "sougen":

                // The touch sound plays before the checks, so a refused departure plays "touch"
                // and then "ng".
                gmscript.playSe("touch");

                //キャラクターがフィールドにいるかどうか確認
                bool inchar = false;
                for (int c = 0; c < gmscript.playerData.teamData.Length; c++)
                {
                    if (gmscript.playerData.teamData[c] != null)
                    {
                        if (gmscript.playerData.teamData[c].getStatus(1) == 0)
                        {
                            inchar = true;
                        }
                    }
                }
                // return here and below leaves TouchEvent without changing windowMode or any menu;
                // nothing follows the switch, so it acts like break.
                if (!inchar)
                {
                    gmscript.playSe("ng");
                    gmscript.setTextbox(null, DataBaseText.getText("daremoinai",gmscript.systemData.language), string.Empty, string.Empty);
                    return;
                }

                //アイテムがいっぱいだったら
                if (gmscript.playerData.getItemNum() > gmscript.playerData.getTeamItemRemitNum())
                {
                    // Leaving is refused only when getItemNum is greater than getTeamItemRemitNum,
                    // so holding exactly the limit is allowed: 20 items against a limit of 20
                    // passes.
                    gmscript.playSe("ng");
                    gmscript.setTextbox(null, DataBaseText.getText("teambagover1",gmscript.systemData.language), 
                        DataBaseText.getText("teambagover2",gmscript.systemData.language), 
                        DataBaseText.getText("teambagover3",gmscript.systemData.language));
                    return;
                }

                for (int c = 0; c < gmscript.playerData.teamData.Length; c++)
                {
                    if (gmscript.playerData.teamData[c] != null)
                    {
                        // Each occupied slot gets the walker name for its own index, so slot 2
                        // becomes "WalkChar2"; empty slots are not touched.
                        gmscript.playerData.teamData[c].obj = "WalkChar" + c;
                    }
                }
                // The encounter counter is refilled from getEncountrate. windowMode is then
                // replaced outright with "Dgn" rather than appended to, which discards the whole
                // town history.
                gmscript.playerData.encountcount = gmscript.getEncountrate();
                gmscript.windowMode = "Dgn";
                // placeData is overwritten with a fixed starting location; its first element is
                // the one the cancel handler passes to playDungeonBgm.
                gmscript.playerData.placeData = new int[] { 0, 0, 19, 3 };
                if (GameObject.Find("Window") != null)
                {
                    // Only the first object named "Window" that Find returns is destroyed.
                    Destroy(GameObject.Find("Window"));
                }
                // The two tutorial checks are separate ifs, but 6 becomes 7, which the second test
                // does not match, so one departure moves the tutorial forward by at most one step.
                if (gmscript.playerData.tutorial == 6)
                {
                    gmscript.playerData.tutorial = 7;
                }
                if (gmscript.playerData.tutorial == 17)
                {
                    gmscript.playerData.tutorial = 18;
                }


                gmscript.playSe("move");

                // ShiftScreen receives the current "Town(Clone)", the dungeon and team prefabs,
                // the dungeon menu for the current buttontype, and both this button's parent and
                // "WindowEntrance(Clone)". showWindow is not called, so "move" is the only sound
                // after "touch".
                gmscript.ShiftScreen(
                                    new GameObject[] { GameObject.Find("Town(Clone)") },
                            30,
                            new GameObject[] { gmscript.dungeonPrefab, gmscript.teamPrefab },
                                    20,
                                    null,
                            new GameObject[] { gmscript.menuDungeon[gmscript.systemData.buttontype] },
                                    0,
                                    null,
                                    new GameObject[] { this.gameObject.transform.parent.gameObject, GameObject.Find("WindowEntrance(Clone)") },
                                    false,
                                    true
                                    );

                break;

		//潜る
		case "ijigen":

                // Same checks and party setup as "sougen", but placeData and the tutorial are left
                // alone, no move sound plays, and entry goes through goIjigen(1, 0) instead of
                // ShiftScreen.
                gmscript.playSe("touch");

                //キャラクターがフィールドにいるかどうか確認
                bool inchar2 = false;
                for (int c = 0; c < gmscript.playerData.teamData.Length; c++)
                {
                    if (gmscript.playerData.teamData[c] != null)
                    {
                        if (gmscript.playerData.teamData[c].getStatus(1) == 0)
                        {
                            inchar2 = true;
                        }
                    }
                }
                if (!inchar2)
                {
                    gmscript.playSe("ng");
                    gmscript.setTextbox(null, DataBaseText.getText("daremoinai",gmscript.systemData.language), string.Empty, string.Empty);
                    return;
                }

                //アイテムがいっぱいだったら
                if (gmscript.playerData.getItemNum() > gmscript.playerData.getTeamItemRemitNum())
                {
                    gmscript.playSe("ng");
                    gmscript.setTextbox(null, DataBaseText.getText("teambagover1",gmscript.systemData.language), 
                        DataBaseText.getText("teambagover2",gmscript.systemData.language), 
                        DataBaseText.getText("teambagover3",gmscript.systemData.language));
                    return;
                }


                for (int c = 0; c < gmscript.playerData.teamData.Length; c++)
                {
                    if (gmscript.playerData.teamData[c] != null)
                    {
                        gmscript.playerData.teamData[c].obj = "WalkChar" + c;
                    }
                }
                gmscript.playerData.encountcount = gmscript.getEncountrate();
                gmscript.windowMode = "Dgn";
                if (GameObject.Find("Window") != null)
                {
                    Destroy(GameObject.Find("Window"));
                }
                // Unlike "sougen", this case passes this button's parent menu nowhere and does not
                // destroy it itself.
                gmscript.goIjigen(1, 0);
			break;

            //戻る
            case "exit":
                ////画面の種類 
                gmscript.backWinstr();
                // showWindow builds whatever code backWinstr left at the end of windowMode and
                // plays "touch", since this object is not a "button_cancel".
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

            //ステータス
            case "Stc":
                ////画面の種類 
                gmscript.windowMode = gmscript.windowMode + "Stc";
                this.showWindow(this.gameObject.transform.parent.gameObject);
                break;

        }

    }
    //メニューウィンドウ表示
    public void showWindow(GameObject delmenu)
    {
        //画面の種類から表示すべきメニュー取得
        string screen = gmscript.windowMode.Substring(gmscript.windowMode.Length - 3, 3);

        // screen is the last three characters of windowMode, for example "TwnShp" gives "Shp", so
        // windowMode must hold at least three characters or Substring throws
        // ArgumentOutOfRangeException.
        if (this.gameObject.name != "button_cancel")
        {
            // The sound depends on the calling object, not on the screen: an object named
            // "button_cancel" plays "cancel" and every other caller plays "touch".
            gmscript.playSe("touch");
        }
        else
        {
            gmscript.playSe("cancel");
        }

        //タウンメニュー表示
        if (screen == "Twn")
        {
            // The tests below are separate ifs, but screen can equal only one code, so at most one
            // menu is created. A code with no match creates nothing, yet delmenu is still
            // destroyed at the end.
            GameObject wintown = (GameObject)Instantiate(gmscript.menuTown);
        }

        //ダンジョンメニュー表示
        if (screen == "Dgn")
        {
            // The dungeon, battle and map menus come from arrays indexed by systemData.buttontype,
            // so that value must be a valid index into each of them.
            GameObject wintown = (GameObject)Instantiate(gmscript.menuDungeon[gmscript.systemData.buttontype]);
        }

        //戦闘時メニュー表示
        if (screen == "Btl")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuBattle[gmscript.systemData.buttontype]);
        }

        //ギルドメニュー表示
        if (screen == "Bar")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuGuild);
        }

        //宿屋メニュー表示
        if (screen == "Inn")
        {
            // Paging is reset before the inn menu is instantiated, so unlike the buy cases in
            // TouchEvent the new menu sees zeroes even in its Awake.
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuInn);
        }

        //診療所メニュー表示
        if (screen == "Cln")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuClinic);
        }

        //店メニュー表示
        if (screen == "Shp")
        {
            // Opening the shop clears category; the buy cases set it again after their list opens.
            gmscript.category = string.Empty;
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuShop);
        }

        //入口メニュー表示
        if (screen == "Ent")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuEntrance);
        }

        //設定メニュー表示
        if (screen == "Stg")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuSetting);
        }

        //キャラクター名入力メニュー表示
        if (screen == "Ipn")
        {

            bool space = false;
            // Same free-slot check as the "charcreate" case. If every slot is filled, only the
            // error sound plays and no menu is built here.
            for (int c = 0; c < gmscript.playerData.charData.Length; c++)
            {
                if (gmscript.playerData.charData[c] == null)
                {
                    //空いてる
                    space = true;

                }
            }

            if (space)
            {
                GameObject wintown = (GameObject)Instantiate(gmscript.menuName);
            }
            else
            {
                gmscript.playSe("ng");
                //最大値に達しました
            }
            
        }

        //キャラクター確認メニュー表示
        if (screen == "Sic")
        {
            // Several codes open the same menuList prefab and differ only in the code left on
            // windowMode and in whether paging is reset here.
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //ステータス表示
        if (screen == "Stc")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //転職メニュー表示
        if (screen == "Sjc")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //キャラクター編集メニュー表示
        if (screen == "Ich")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuChar);
        }

        //治療メニュー表示
        if (screen == "Scc")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //スキル使用表示
        if (screen == "Ssc")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }
		
        //武器使用
        if (screen == "Iiu")
        {
            // The five item codes from here on all open menuItem without touching paging.
            GameObject wintown = (GameObject)Instantiate(gmscript.menuItem);
        }
        //防具装備
        if (screen == "Iie")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuItem);
        }
        //盾使用
        if (screen == "Iib")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuItem);
        }
        //使用
        if (screen == "Iis")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuItem);
        }
        //装備解除
        if (screen == "Iic")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuItem);
        }
        //購入メニュー表示
        if (screen == "Bim")
        {
            // "Bim", "Sim", "Eim", "Smi" and "Smo" open menuList without resetting paging here;
            // for "Bim", "Sim" and "Smi" the TouchEvent cases reset it right after this call.
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }
        //売却メニュー表示
        if (screen == "Sim")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }
        //入手メニュー表示
        if (screen == "Eim")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }
        //加工メニュー表示
        if (screen == "Smi")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }
        //加工メニュー表示
        if (screen == "Smo")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //アイテム使用メニュー表示
        if (screen == "Uim")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //ダンジョンイベントアイテム使用メニュー表示
        if (screen == "Dim")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //預ける準備メニュー表示
        if (screen == "Kii")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //引き出す準備メニュー表示
        if (screen == "Koi")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //判別表示
        if (screen == "Cim")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //判別メニュー表示
        if (screen == "Jim")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //イベントアイテム使用メニュー表示
        if (screen == "Uei")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //スキル使用メニュー表示
        if (screen == "Usk")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            GameObject wintown = (GameObject)Instantiate(gmscript.menuList);
        }

        //パーティ編成メニュー表示
        if (screen == "Ctm")
        {
            gmscript.pagemax = 0;
            gmscript.page = 0;
            // Team editing uses its own menuTeam prefab, with paging reset first.
            GameObject wintown = (GameObject)Instantiate(gmscript.menuTeam);
        }

        //敵情報メニュー表示
        if (screen == "Sde")
        {
            GameObject wintown = (GameObject)Instantiate(gmscript.menuEnemy);
        }

        //休息メニュー表示
        if (screen == "Cmp")
        {

            //地図削除
            if (GameObject.Find("MenuMap(Clone)") != null)
            {
                // Entering the rest screen removes any open map and destroys gmscript.arrow. It
                // then turns the four walkers to directions 2, 3, 0 and 1, so "WalkChar0" to
                // "WalkChar3" must all exist, or Find returns null and GetComponent throws.
                Destroy(GameObject.Find("MenuMap(Clone)"));
            }
            Destroy(gmscript.arrow);
            GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
            GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(3);
            GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(0);
            GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(1);

            GameObject wintown = (GameObject)Instantiate(gmscript.menuCamp);
        }
        //地図表示
        if (screen == "Map")
        {

            GameObject wintown = (GameObject)Instantiate(gmscript.menuMap[gmscript.systemData.buttontype]);
            // Instantiate names the copy after whichever prefab buttontype selected, plus
            // "(Clone)". Renaming it to the fixed "MenuMap(Clone)" lets the rest-screen branch
            // above find and delete it whatever variant was used.
            wintown.name = "MenuMap(Clone)";
        }
        //宝箱開封
        if (screen == "Cdg")
        {

            GameObject wintown = (GameObject)Instantiate(gmscript.menuChest);

        }

        // Unity defers Destroy to the end of the current frame, so delmenu, which in most callers
        // is this button's parent, still exists for the rest of this call.
        Destroy(delmenu);

    }
}
