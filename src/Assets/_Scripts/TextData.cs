//テキストデータ 一件分 (DataBaseText で使用)
public class TextData {
	//テキストの名前
	public string id;
	//言語ごとのテキスト 0=日本語 1=英語
	public string[] text;

	public TextData(string id, string[] text){
		this.id = id;
		// Keeps the given array itself, so later changes to it show here.
		this.text = text;
	}
}
