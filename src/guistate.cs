/// <summary>
/// Values are implicit 0–6 in this order. Reordering or inserting changes any stored or cast
/// numbers.
/// </summary>
public enum GUISTATE {
	FACE,			//表情と能力一覧
	COLLECTION,		//ダンスコレクション
	DETAIL,			//詳細情報
	HELP,			//ヘルプ
	OPTION,			//オプション
	PRIZE,			//景品説明
	SHOP,			//ショップ

};
