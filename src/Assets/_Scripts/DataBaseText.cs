/*
 * Maps string keys to display text in one of two languages: a fixed table pairs each key with a
 * string array whose index 0 holds the Japanese wording and index 1 the English wording, and
 * getText picks the entry by key and then the element by language index. Every lookup scans the
 * table from start to end, with no dictionary or cache in front of it. When no entry matches, the
 * miss is reported both to the gmScript component of the scene object named "GameManager" and to
 * the Unity console. An empty string is then returned, so callers always receive a non-null
 * string.
 */
using UnityEngine;

/// <summary>
/// Being static, the class has no instances and needs no setup call: the static field initializer
/// below fills the table before first use, and the table is reachable only through getText. To add
/// text, append a TextData with a fresh id and one string per language, in the same order as the
/// existing entries (Japanese first, English second). Groups such as rmctext0, rmctext1 and
/// rmctext2 hold successive lines of one message. A single space " " fills a line that a language
/// does not need, and an embedded "\n" breaks a label such as "TEAM\nEDIT" over two lines.
/// </summary>
public static class DataBaseText {
    //変換したいテキストのデータベースです。ここにテキストを追加すれば、テキストを変換することができます。
    private static TextData[] textdata = new TextData[]{
	// ---システム関連---
	new TextData("ijigen", new string[]{"異次元","Another World"}),
	new TextData("gold", new string[]{"ゴールド","GOLD"}),
	new TextData("job", new string[]{"職業","JOB"}),
	new TextData("exp", new string[]{"経験値","EXP"}),
	new TextData("pro", new string[]{"熟練度","PRO"}),
	new TextData("petno", new string[]{"の"," "}),
	new TextData("attack", new string[]{"攻撃","Attack"}),
	
	// ---操作ボタン---
	new TextData("button_guild", new string[]{"ギルド","GUILD"}),
	new TextData("button_inn",new string[]{"宿屋","INN"}),
	new TextData("button_clinic",new string[]{"病院","CLINIC"}),
	new TextData("button_shop",new string[]{"お店","SHOP"}),
	new TextData("button_entrance",new string[]{"出入口","ENT"}),
	new TextData("button_setting",new string[]{"設定","SETTING"}),
	new TextData("button_entry",new string[]{"登録","ENTRY"}),
	new TextData("button_exit",new string[]{"出る","EXIT"}),
	new TextData("button_skilluse",new string[]{"スキル","SKILL"}),
	new TextData("button_teamedit",new string[]{"チーム","TEAM\nEDIT"}),
	new TextData("button_charcheck",new string[]{"確認","CHECK"}),
	new TextData("button_bag",new string[]{"持ち物","BAG"}),
	new TextData("button_eventitem",new string[]{"アイテム","EVENT\nITEM"}),
	new TextData("button_changejob",new string[]{"転職","CHANGE\nJOB"}),
	new TextData("button_stay",new string[]{"宿泊","STAY"}),
	new TextData("button_stock",new string[]{"預ける","STOCK"}),
	new TextData("button_take",new string[]{"引き出す","TAKE"}),
	new TextData("button_cure",new string[]{"治療","CURE"}),
	new TextData("button_arms",new string[]{"武器","ARMS"}),
	new TextData("button_shield",new string[]{"盾","SHIELD"}),
	new TextData("button_armor",new string[]{"鎧","ARMOR"}),
	new TextData("button_accessory",new string[]{"服飾","ACCESS"}),
	new TextData("button_item",new string[]{"道具","ITEM"}),
	new TextData("button_craft",new string[]{"工房","CRAFT"}),
	new TextData("button_judg",new string[]{"鑑定","JUDG"}),
	new TextData("button_check",new string[]{"決定","OK"}),
	new TextData("button_back",new string[]{"戻る","BACK"}),
	new TextData("button_base",new string[]{"基本","BASE"}),
	new TextData("button_equip",new string[]{"装備","EQUIP"}),
	new TextData("button_skillchange",new string[]{"スキル","SKILL"}),
	new TextData("button_position",new string[]{"配置","POS"}),
	new TextData("button_teamout",new string[]{"脱退","LEAVE"}),
	new TextData("button_chardelete",new string[]{"抹消","DELETE"}),
	new TextData("button_frontpos",new string[]{"前へ","FWD"}),
	new TextData("button_backpos",new string[]{"後へ","BWD"}),
	new TextData("button_male",new string[]{"おとこ","MALE"}),
	new TextData("button_female",new string[]{"おんな","FEMALE"}),
	new TextData("button_use",new string[]{"使う","USE"}),
	new TextData("button_buy",new string[]{"買う","BUY"}),
	new TextData("button_sell",new string[]{"売る","SELL"}),
	new TextData("button_modify",new string[]{"改造","REMODEL"}),
	new TextData("button_remove",new string[]{"削除","REMOVE"}),
	new TextData("button_extract",new string[]{"付替","EXPORT"}),
	new TextData("button_dump",new string[]{"捨てる","DUMP"}),
	new TextData("button_attack",new string[]{"攻撃","ATTACK"}),
	new TextData("button_defense",new string[]{"防御","DEF"}),
	new TextData("button_useskill",new string[]{"スキル","SKILL"}),
	new TextData("button_useitem",new string[]{"アイテム","ITEM"}),
	new TextData("button_escape",new string[]{"逃げる","ESC"}),
	
	// ---鍵のかかった宝箱---
	new TextData("trapremoving",new string[]{"が解錠中・・・"," is unlocking..."}),
	new TextData("trapsuccess",new string[]{"成功！！","OK!!"}),
	new TextData("ikadaseisaku",new string[]{"いかだを作った","A raft was made"}),
	new TextData("trapfailed",new string[]{"おおっと！","Oops!"}),
	new TextData("trap1",new string[]{"石つぶて","Sling stone"}),
	new TextData("trap2",new string[]{"毒針","Poison needle"}),
	new TextData("trap3",new string[]{"ドロドロ","Muddled"}),
	new TextData("trap4",new string[]{"毒ガス","Poison gas"}),
	new TextData("trap5",new string[]{"ミミック","Mimic"}),
	new TextData("trap6",new string[]{"テレポーター","Teleporter"}),
	new TextData("trap7",new string[]{"爆弾","Bom"}),
	new TextData("trap8",new string[]{"気持ち悪い音","Unpleasant sound"}),
	new TextData("trap9",new string[]{"おぞましい音","Hateful sound"}),
	new TextData("trap10",new string[]{"猛毒ガス","Deadly poison gas"}),
	new TextData("trap11",new string[]{"睡眠ガス","Sleeping gas"}),
	new TextData("trap12",new string[]{"麻痺ガス","Paralytic gas"}),
	new TextData("trap13",new string[]{"混乱ガス","Confusion gas"}),
	new TextData("trap14",new string[]{"閃光ガス","Flash gas"}),
	new TextData("trap15",new string[]{"炸裂弾","Explosion bullet"}),
	new TextData("trap16",new string[]{"落とし穴","Pitfall"}),

	// ---設定画面---
	new TextData("button_backtitle",new string[]{"タイトルへ","To Title"}),
	new TextData("button_sound",new string[]{"サウンド","Sound"}),
	new TextData("button_datasave",new string[]{"データ\n保存","DATA\nSAVE"}),
	new TextData("button_datadelete",new string[]{"データ\n削除","DATA\nDELETE"}),
	new TextData("button_language",new string[]{"言語","Langage"}),
	new TextData("button_type",new string[]{"ボタン\nタイプ","Button\nType"}),
	new TextData("button_helpsite",new string[]{"ヘルプ","Help"}),
	
	// ---装備---
	new TextData("soubihuka",new string[]{"そうびできません","It can't be equipped."}),
	new TextData("soubichu",new string[]{"が装備しています"," is equipped."}),

	// ---移動---
	new TextData("button_sougen",new string[]{"草原へ","FIELD"}),
	new TextData("button_ijigen",new string[]{"異次元へ","ANOTHER\nDIMENSION"}),

	// ---発言リストの非戦闘---
	new TextData("checkdeldata0",new string[]{"本当にゲームデータを削除しますか","Is game data deleted really?"}),
	new TextData("checkdeldata1",new string[]{"削除するにはあと2回、削除ボタンを","Touch button to delete"}),
	new TextData("checkdeldata2",new string[]{"タッチしてください",", more twice."}),

	new TextData("mikaizou",new string[]{"未改造","No-remodeled"}), //これだけの時は変形するものに「のマーク」を表示の処理
	new TextData("mikantei",new string[]{"未鑑定","No-judged"}),
	new TextData("kanteichokugo",new string[]{"鑑定済","judged"}),
	new TextData("getnewskill",new string[]{"新しいスキルを覚えた！","Get new skill !"}),
	new TextData("okanegatarinai",new string[]{"お金が足りません","Money isn't enough."}),
	new TextData("sptarinai",new string[]{"SPが足りません","SP isn't enough."}),
	new TextData("nimotsumotenai",new string[]{"これ以上荷物を持てません","You can't carry any more."}),
	new TextData("soubiurenai",new string[]{"装備中は売却できません","It is Equipped."}),
	new TextData("soubiirenai",new string[]{"装備中は入庫できません","It is Equipped."}),
	new TextData("soubitoridasanai",new string[]{"装備中は付替できません","It is Equipped."}),
	new TextData("soubisutenai",new string[]{"装備中は捨てれません","It is Equipped."}),
	new TextData("hougyokunai",new string[]{"宝玉を持っていません","You don't have orb."}),
	new TextData("hougyokunashi",new string[]{"宝玉がついていません","It don't have orb."}),
	new TextData("tsukaikomihusoku",new string[]{"使い込みが不足しています","It's lacking in defalcation."}),
	new TextData("kaizouakinashi",new string[]{"これ以上改造できません","It can't be remodeled any more."}),
	new TextData("zokuseihenkouhuka",new string[]{"この装備は属性を変更できません","It can't change attribute."}),
	new TextData("mikanteisoubi",new string[]{"未鑑定品は使用・装備できません","It isn't judged."}),
	new TextData("kanteizumi",new string[]{"鑑定済みです","It is already judged."}),
	new TextData("kinkoover",new string[]{"これ以上入庫できません","It can't be stocked any more."}),
	new TextData("bagover",new string[]{"これ以上は荷物を持てません","You can't carry any more."}),
	new TextData("teambagover1",new string[]{"荷物が多すぎます","There is too much baggage."}),
	new TextData("teambagover2",new string[]{"宿屋でアイテムを預けるか","Leave item by inn or"}),
	new TextData("teambagover3",new string[]{"お店でアイテムを売却してください","sell item for store."}),
	new TextData("daremoinai",new string[]{"チームにキャラクターがいません","There isn't a character in team."}),
	new TextData("mozikuhaku",new string[]{"名前に空白は使えません","Blank can't be used for name."}),
	new TextData("moziover",new string[]{"名前は8文字までです","Name is to 8 character."}),
	new TextData("skillhenkoudekinai",new string[]{"いまはスキルの変更ができません","Skill can't be changed now."}),
	new TextData("mikanteikaizoumuri",new string[]{"未鑑定品は改造できません","It isn't judged."}),
	new TextData("tenshokudekinai1",new string[]{"転職できる状態ではありません","Cure abnormal state."}),
	new TextData("tenshokudekinai2",new string[]{"転職するにはレベルが足りません","Lv isn't enough."}),
	new TextData("chiryouiranai",new string[]{"治療は必要ありません","Treatment isn't necessary."}),
	new TextData("akerarenai",new string[]{"宝箱を開けられる状態ではありません","Cure abnormal state."}),
	new TextData("karigoyadekinai",new string[]{"仮小屋の材料がありません","There is no material of shed."}),
	new TextData("getitem1",new string[]{"を","was got"}),
	new TextData("getitem2",new string[]{"手に入れた",""}),
	new TextData("material0",new string[]{"ミスリルの鉱石","Ore of Mithril"}),
	new TextData("material1",new string[]{"ダマスカスの鉱石","Ore of Damascus"}),
	new TextData("material2",new string[]{"アダマンタイトの鉱石","Ore of Adamantin"}),
	new TextData("material3",new string[]{"オリハルコンの鉱石","Ore of Orichalcum"}),
	new TextData("miseurihueta",new string[]{"お店の販売品が増えた！","Items in shop increased!"}),

	// ---ダンジョンのイベント---
	new TextData("board1",new string[]{"ここから南、ジェンダムの街","Gemdom town is in \nthe south from here."}),
	new TextData("board2_1",new string[]{"ここから東、静寂の森","Silent forest is in the east from here."}),
	new TextData("board2_2",new string[]{"非常に危険！","Very dangerous!"}),
	new TextData("board3",new string[]{"森の奥、迷子に注意！","Be careful not to lose your ways."}),
	new TextData("board_lakealert",new string[]{"地底湖の奥、転覆に注意！","Be careful not to overturn."}),
	new TextData("tenjouhikari1",new string[]{"天井から光が差し込んでいる",""}),
	new TextData("tenjouhikari2",new string[]{"何か天井にとどくものがあれば…","Stick which reaches ceiling is needed."}),
	new TextData("tenjouana",new string[]{"天井に穴が開いた！","The ceiling was pierced!"}),
	new TextData("idomizunashi",new string[]{"井戸の中には水がない","It's waterless in the well."}),
	new TextData("kemonoana",new string[]{"獣の通り穴を発見！","Brute's through hole is found!"}),
	new TextData("nukeana",new string[]{"抜け穴を発見！","Loophole is found!"}),
	new TextData("dogevent0",new string[]{"何か木の実を食べているようだ","It seems to be eating nuts."}),
	new TextData("dogevent1",new string[]{" ",""}),
	new TextData("dogevent2",new string[]{" ",""}),
	new TextData("bosstoujou1",new string[]{"何かが近づいてくる・","Something is approaching."}),
	new TextData("bosstoujou2",new string[]{"・",""}),

	// ---コマンド説明テキスト---
	// キャラクターの名前を入力してください
	new TextData("input",new string[]{"キャラクターの名前\nを入力してください","Input the name\nof character."}),
	new TextData("inputcomment0",new string[]{"名前(8文字まで)が決まったら","If the name (to 8 character) is decided,"}),
	new TextData("inputcomment1",new string[]{"性別ボタンをタッチしてください","ouch gender button"}),
	new TextData("inputcomment2",new string[]{" "," "}),
	// 宿屋
	new TextData("inncomment0",new string[]{"宿泊するとチームのHPとSPを回復し","HP and SP is recovered at when stay."}),
	new TextData("inncomment1",new string[]{"経験値に応じてレベルが上がります","Level rises according to experiential."}),
	new TextData("inncomment2",new string[]{"荷物を預けることもできます","It's possible to leave the baggage."}),
	// 病院
	new TextData("cliniccomment0",new string[]{"病院では毒や気絶状態などの","It's possible to cure abnormal state"}),
	new TextData("cliniccomment1",new string[]{"状態異常を治すことができます","of poison and faint state."}),
	new TextData("cliniccomment2",new string[]{" "," "}),
	new TextData("skilltsukaenai",new string[]{"スキルを使える状態ではありません","Skill can't be used."}),
	// スキルを使うキャラを選択してください
	new TextData("daregaskill",new string[]{"だれがスキルを使いますか","Who uses skill?"}),
	// スキルを使う対象を選択してください
	new TextData("dareniskill",new string[]{"だれにスキルを使いますか","Whom is skill used for?"}),
	// 使用スキルを選択してください
	new TextData("donoskill",new string[]{"どのスキルを使いますか","Which skill is used?"}),
	// 使用アイテムを選択してください
	new TextData("donoitem",new string[]{"どのアイテムを使いますか","Which item is used?"}),

	new TextData("rmctext0",new string[]{"誰が箱を開けますか","Who opens box?"}),
	new TextData("rmctext1",new string[]{"(技巧力が成功率に影響します)","( Technique involves success rate)"}),
	new TextData("rmctext2",new string[]{" "," "}),
	// キャラクターを確認してください
	new TextData("sictext0",new string[]{"どのキャラクターを確認しますか","Which character is confirmed?"}),
	new TextData("sictext1",new string[]{" "," "}),
	new TextData("sictext2",new string[]{" "," "}),
	// スキルを使うキャラを選択してください
	new TextData("suctext0",new string[]{"どのキャラクターに使いますか","Which character is it used for?"}),
	new TextData("suctext1",new string[]{" "," "}),
	new TextData("suctext2",new string[]{" "," "}),
	// チームに入るキャラクターを選択してください
	new TextData("statext0",new string[]{"誰をチームに入れますか","Who is put in team?"}),
	new TextData("statext1",new string[]{" "," "}),
	new TextData("statext2",new string[]{" "," "}),
	// 転職するキャラクターを選択してください
	new TextData("sjctext0",new string[]{"誰が転職しますか","Who changes job?"}),
	new TextData("sjctext1",new string[]{" "," "}),
	new TextData("sjctext2",new string[]{" "," "}),
	// チームの状態を確認してください
	new TextData("teamtext0",new string[]{"チーム番号を選択するか、確認したい","Choose team number."}),
	new TextData("teamtext1",new string[]{"チームメンバーを選択してください"," "}),
	new TextData("teamtext2",new string[]{" "," "}),
	new TextData("usktext0",new string[]{"どのスキルを使いますか","Which skill is used?"}),
	new TextData("usktext1",new string[]{" "," "}),
	new TextData("usktext2",new string[]{" "," "}),
	// 購入するアイテムを選択してください
	new TextData("bimtext0",new string[]{"どのアイテムを購入しますか","Which item is bought?"}),
	new TextData("bimtext1",new string[]{" "," "}),
	new TextData("bimtext2",new string[]{" "," "}),
	// 売却するアイテムを選択してください
	new TextData("simtext0",new string[]{"どのアイテムを売却しますか","Which item is sold?"}),
	new TextData("simtext1",new string[]{" "," "}),
	new TextData("simtext2",new string[]{" "," "}),
	// 使用するアイテムを選択してください
	new TextData("uimtext0",new string[]{"どのアイテムを使用しますか","Which item is used?"}),
	new TextData("uimtext1",new string[]{" "," "}),
	new TextData("uimtext2",new string[]{" "," "}),
	// 預けるアイテムを選択してください
	new TextData("kiitext0",new string[]{"どのアイテムを預けますか","Which item is left?"}),
	new TextData("kiitext1",new string[]{" "," "}),
	new TextData("kiitext2",new string[]{" "," "}),
	// 引き出すアイテムを選択してください
	new TextData("koitext0",new string[]{"どのアイテムを引き出しますか","Which item do you get?"}),
	new TextData("koitext1",new string[]{" "," "}),
	new TextData("koitext2",new string[]{" "," "}),
	// 鑑定するアイテムを選択してください
	new TextData("jimtext0",new string[]{"どのアイテムを鑑定しますか","Which item is appraised?"}),
	new TextData("jimtext1",new string[]{" "," "}),
	new TextData("jimtext2",new string[]{" "," "}),
	// 改造するアイテムを選択してください
	new TextData("smitext0",new string[]{"どのアイテムを改造しますか","Which item is remodeled?"}),
	new TextData("smitext1",new string[]{" "," "}),
	new TextData("smitext2",new string[]{" "," "}),
	// 宝玉での改造する宝玉を選択してください
	new TextData("smotext0",new string[]{"どの宝玉で改造しますか","By which orb is it remodeled?"}),
	new TextData("smotext1",new string[]{" "," "}),
	new TextData("smotext2",new string[]{" "," "}),
	// 削除する宝玉を選択してください
	new TextData("srotext0",new string[]{"どの宝玉を取り外しますか","Which orb is removed?"}),
	new TextData("srotext1",new string[]{"(取り外した宝玉は無くなります)","(Removed orb disappears)"}),
	new TextData("srotext2",new string[]{" "," "}),
	// 付け替えるアイテムを選択してください
	new TextData("seotext0",new string[]{"どのアイテムに付替しますか","Which item is exported?"}),
	new TextData("seotext1",new string[]{"(元の装備品と付替先の","(Base item and exported"}),
	new TextData("seotext2",new string[]{"宝玉は無くなります)","item's orb disappears)"}),

	new TextData("ueitext0",new string[]{"イベントアイテムは場所によって","There is something event item"}),
	new TextData("ueitext1",new string[]{"使用できるものがあります","can use by a place."}),
	new TextData("ueitext2",new string[]{" "," "}),

	// ---ゲーム解説---
	new TextData("letsgoguild",new string[]{"まずはギルドへ行きましょう","Let's go to GUILD first."}),
	new TextData("letscreatechar1",new string[]{"キャラクターを登録しましょう","Let's enter characters."}),
	new TextData("letscreatechar2",new string[]{"はじめは前衛職と医者を含む","4 person team including vanguard"}),
	new TextData("letscreatechar3",new string[]{"4人チームがおすすめです","and doctor are recommended."}),
	new TextData("letseditteam",new string[]{"チームを編成しましょう","Let's organize  team."}),
	new TextData("letseditguild",new string[]{"ギルドでチームを作りましょう","Let's make team in guild."}),
	new TextData("letsshopping",new string[]{"お店で装備を整えましょう","Let's buy equipment at store."}),
	new TextData("letsequipablechar1",new string[]{"装備アイテムは装備できる","Let's confirm"}),
	new TextData("letsequipablechar2",new string[]{"キャラクターを確認してから","whether it's possible to be equipped."}),
	new TextData("letsequipablechar3",new string[]{"購入しましょう"," "}),
	new TextData("letsequip1",new string[]{"購入した装備アイテムは忘れずに","Bought equipped item will"}),
	new TextData("letsequip2",new string[]{"ギルドで装備しましょう","be equipped at guild."}),
	new TextData("letsequip3",new string[]{"チーム画面からキャラクターを","Character will be chosen from"}),
	new TextData("letsequip4",new string[]{"選択して装備しましょう","team screen, and it's equipped."}),
	new TextData("letsdisarm1",new string[]{"チームから脱退すると","When character withdraw from team,"}),
	new TextData("letsdisarm2",new string[]{"装備は解除されます","equipment is released."}),
	new TextData("letssave1",new string[]{"設定画面でデータを保存しましょう","Let's save data on setting screen."}),
	new TextData("letssave2",new string[]{"データは一定のタイミングで自動保存","Data is served automatically, "}),
	new TextData("letssave3",new string[]{"されますが、手動でも保存できます","but manual can be served."}),
	new TextData("letsentrance1",new string[]{"準備が整ったら","If preparations are complete,"}),
	new TextData("letsentrance2",new string[]{"街の出入口へ行きましょう","let's go to entrance."}),
	new TextData("letssougen",new string[]{"まずは草原へ！","First, to Field!"}),
	new TextData("letsmapobject1",new string[]{"マップにある気になるものは","Let's touch an object"}),
	new TextData("letsmapobject2",new string[]{"タッチしてみましょう","on the map."}),
	new TextData("letsgo",new string[]{"矢印ボタンを押すと進みます","Team move by arrow buttons."}),
	new TextData("letschestmark1",new string[]{"このアイコンにビックリマークが","When surprised mark sticks,"}),
	new TextData("letschestmark2",new string[]{"つくと近くに宝箱があります","there is treasure chest around"}),
	new TextData("letschest1",new string[]{"宝箱を発見！罠が仕掛けられている","Treasure chest is found!"}),
	new TextData("letschest2",new string[]{"こともあるので注意しましょう","Be careful, trap is prepared."}),
	new TextData("letsjudg1",new string[]{"宝箱で入手した未鑑定アイテムは","Let's judge non-judgment"}),
	new TextData("letsjudg2",new string[]{"街のお店で鑑定しましょう","items at shop."}),
	new TextData("letsinn",new string[]{"HPとSPの回復は宿屋へ","Recovery of HP and SP will go to inn."}),
	new TextData("letsclinic",new string[]{"気絶や毒の回復は病院へ","Recovery of faint and poison "}),
	new TextData("letsgogo",new string[]{"いきましょう","will go to hospital."}),
	new TextData("letssetskill1",new string[]{"新しいスキルを覚えたら","Let's set skill in GUILD,"}),
	new TextData("letssetskill2",new string[]{"ギルドでスキルをセットしましょう","if new skill is remembered."}),
	new TextData("letssetskill3",new string[]{"チーム画面からキャラクターを","Let's choose character"}),
	new TextData("letssetskill4",new string[]{"選択してスキルセットしましょう","from team and set skill."}),
	// 街のメモ
	new TextData("letsrandom",new string[]{"-- 冒険メモ --", "-- memo --"}),
	// ヒントを表示するのを追加したとき
	new TextData("letsrandom1_1",new string[]{"装備アイテムに表示されるバーは","Item icon's bar shows"}),
	new TextData("letsrandom1_2",new string[]{"使い込み度をあらわしています","degree of use"}),
	new TextData("letsrandom2_1",new string[]{"使い込み度が高いほど","Performance of item rises"}),
	new TextData("letsrandom2_2",new string[]{"装備アイテムの性能が上がります","so that degree of use is high."}),
	new TextData("letsrandom3_1",new string[]{"キャラクターが異常状態のときは","When character is abnormal state,"}),
	new TextData("letsrandom3_2",new string[]{"名前の色が変わります","color of name changes."}),
	new TextData("letsrandom4_1",new string[]{"キャラクターのHPが少なくなると","When HP  becomes little,"}),
	new TextData("letsrandom4_2",new string[]{"HPの色が変わります","color of HP changes."}),
	new TextData("letsrandom5_1",new string[]{"宿屋で預けられるアイテムは","Items left at INN is"}),
	new TextData("letsrandom5_2",new string[]{"100個までです","up to 100."}),
	new TextData("letsrandom6_1",new string[]{"持っていくことのできる","Number of item which can be taken"}),
	new TextData("letsrandom6_2",new string[]{"アイテムの数は1人15個です","is up to 1 person and 15."}),
	new TextData("letsrandom7_1",new string[]{"帰還の鈴があればダンジョンから","When using return bell,"}),
	new TextData("letsrandom7_2",new string[]{"すぐに街に戻れます","team can return to town immediately."}),
	new TextData("letsrandom8_1",new string[]{"転職しても専門スキル以外は","After changing job, it's"}),
	new TextData("letsrandom8_2",new string[]{"引き継ぐことができます","possible to take skills over."}),
	new TextData("letsrandom9_1",new string[]{"歌スキルは歌っているあいだだけ","Only while singing,"}),
	new TextData("letsrandom9_2",new string[]{"有効で眠ったりすると解除されます","Song skill is effective."}),
	new TextData("letsrandom10_1",new string[]{"凶獣の中には弱点があるものや","There is Evil Beasts with"}),
	new TextData("letsrandom10_2",new string[]{"耐性をもっているものがいます","weak point and tolerant."}),
	new TextData("letsrandom11_1",new string[]{"装備アイテムの中には駆除中に","There is also equipped item"}),
	new TextData("letsrandom11_2",new string[]{"使用できるものもあります","which can be used during battle."}),
	
	new TextData("datasave",new string[]{"データを保存しました","Data was saved."}),
	new TextData("review",new string[]{"こんにちわ！\nモモヤ工房のモモです。\nダンジョンRPGは楽しんで\nいただけてますか？\nもしよかったらレビューを\nいただけるとうれしいです！\n\n(攻撃の宝玉Lv1をプレゼント!)",
		"Hello!\nI'm ZENREREL.\nCan you enjoy this game?\nI'm happy!, when I can receive a review.\n\n(Attack orb Lv1 is presented!)"}),

	new TextData("bossalert1",new string[]{"フロアボスが出現！","Floor boss appears!"}),
	new TextData("bossalert2",new string[]{"マップを確認せよ！","Check the map!"}),

	// ---武器説明---
    new TextData("rodtext0",new string[]{"杖は誰でも使える簡単な片手武器です","Rod is one hand weapon"}),
	new TextData("rodtext1",new string[]{" ","everyone can be used."}),
	new TextData("rodtext2",new string[]{" "," "}),

    new TextData("hummertext0",new string[]{"ハンマーは攻撃力の高い片手武器です","Hammer is one hand weapon"}),
	new TextData("hummertext1",new string[]{" ","with high attack power."}),
	new TextData("hummertext2",new string[]{" "," "}),

    new TextData("axetext0",new string[]{"斧は非常に攻撃力の高い両手武器です","Axe is two hand weapon"}),
	new TextData("axetext1",new string[]{" ","with very high attack power ."}),
	new TextData("axetext2",new string[]{" "," "}),

    new TextData("bowtext0",new string[]{"弓は後ろからでも攻撃力が下がらない","Bow two hand weapon which"}),
	new TextData("bowtext1",new string[]{"両手武器です","attack power doesn't"}),
	new TextData("bowtext2",new string[]{" ","decrease from rear."}),

    new TextData("booktext0",new string[]{"本は知力が上昇する両手武器です","Book two hand weapon which"}),
	new TextData("booktext1",new string[]{" ","intelligence rises."}),
	new TextData("booktext2",new string[]{" "," "}),

	// ---防具説明---
    new TextData("armertext0",new string[]{"アーマーは高い防御力があります","Heavy armor has high defensive powers."}),
    new TextData("armertext1",new string[]{"メイルは敏捷力があがります","Light armor makes agile power rise."}),
    new TextData("armertext2",new string[]{"ローブは最大SPがあがります","Robe makes Max-SP rise."}),
	
	// ---盾の説明---
    new TextData("shieldtext0",new string[]{"盾はダメージそのものを","Shield reduces damage."}),
    new TextData("shieldtext1",new string[]{"軽減する効果があります"," "}),
    new TextData("shieldtext2",new string[]{" "," "})
    };

	//名前からテキストの変換を行う関数、変換したテキストを返す
	public static string getText(string id, int language)
	{
		// NewText starts as null, so null means "no entry matched" for the check after the loop. A
		// matched entry whose text is the empty string still counts as found. The English sides of
		// getitem2, tenjouhikari1, dogevent1 and bosstoujou2 are such entries, and they are
		// returned as "" without any log. Filler entries holding a single space are returned as a
		// space, also without a log. The return value alone therefore cannot tell an empty entry
		// from a missing key; only the log written on a miss separates the two cases.
		string NewText=null;
		// The loop walks the whole table and does not stop at a match, so every call costs a full
		// pass no matter where the entry sits. An id near the top costs as much as one at the
		// bottom. If two entries ever share an id, the later one overwrites NewText and wins. For
		// example, entries "x" with English texts "A" then "B" would make getText("x", 1) return
		// "B". Keys that differ but hold the same words, such as button_skilluse and
		// button_skillchange, are separate entries and do not interfere.
		for(int i=0; i<textdata.Length; i++){
			// String == compares contents rather than references, so an id built at run time, such
			// as "trap" + 3, matches the entry "trap3". The comparison is ordinal and
			// case-sensitive: "Gold" or "gold " will not match "gold". Such a key goes down the
			// missing-text path instead. A null id equals none of the literal ids in the table, so
			// it also ends there. The resulting log message shows it as an empty pair of
			// parentheses.
			if(textdata[i].id==id){
				// language is used directly as an array index and is only checked by the runtime
				// here, on a matching entry. 0 selects the Japanese string and 1 the English one.
				// For example, getText("gold", 1) yields "GOLD" and getText("gold", 0) yields
				// "ゴールド". An index outside the entry's array, such as 2 or -1, throws
				// IndexOutOfRangeException, but only when the id matches. With an unknown id, the
				// language value is never used as an index, and the call just logs and returns "".
				// Adding a third language means giving every entry a third string.
				NewText=textdata[i].text[language];
			}
		}
		// This branch is reached only when no entry matched. Matched text cannot be null here,
		// because every string in the table is a literal. A found entry therefore never triggers
		// the logging below, even when its text is "" or " ".
		if(NewText == null)
		{
			// Hands the message, with the requested id and language index, to the DebugLog method
			// of the gmScript component on the scene object named "GameManager". That object must
			// be present in the loaded scene for this path to complete. GameObject.Find searches
			// the scene by name on every miss. The miss path therefore costs far more than a
			// successful lookup and is best kept for genuine errors such as a misspelled or
			// unadded key.
			GameObject.Find("GameManager").GetComponent<gmScript>().DebugLog("テキストデータなし (" + id + ") 言語:" + language);
			// Writes the same text to the Unity console as an error, after the DebugLog call
			// above. This ordering means the console entry only appears once that call has
			// returned.
			Debug.LogError("テキストデータなし (" + id + ") 言語:" + language);
		}

		// The null-coalescing operator turns the "not found" null into string.Empty, so a missing
		// key shows as blank text in the interface rather than reaching callers as null. For
		// example, getText("nosuch", 0) writes both log messages and returns "". A found string,
		// including "" or " ", is returned unchanged. Callers can concatenate or assign the result
		// without a null check.
		return NewText ?? string.Empty;
	}
}
