/*
 * Tracks how many of each of 60 sweets the player has collected, stored in PlayerPrefs under one
 * save-version-prefixed key per index. It derives the collection count, the completion rate and
 * bonus tiers from these counts. init must run first: it finds the spawn point and
 * ParameterEditor, loads saved counts and the prize table, and creates the queue that the prize
 * queue methods use. CreateSweets draws one prize, weighted by appearance rate among those
 * unlocked at the player's level, and spawns it at the spawn point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SweetsState {
	
	//お菓子の取れる個数
	public const int MAX_SWEETS_NUM = 60;

	
	//取ったお菓子のデータ
	static int[] sweetsNum = new int[MAX_SWEETS_NUM];
	//景品設定
	static Prize[] prizeList = null;
	
	//景品取得済み数
	static int takenCount = 0;
	
	//出現景品キュー
	private static Queue prizeQueue = null;
	
	//景品出現位置
	private static GameObject sweetSpawnPoint = null;
	//パラメーターセッティング
	private static ParameterEditor parameter = null;
	
	//プライズリスト
	private static List<Prize> list = new List<Prize>();
	
	//プライズ取得数が変わったかどうかのフラグ
	private static bool isValueChanged = false;
	
	//ボーナスの種類
	public enum BONUS{
		RED_COIN,
		LONG_COIN,
		WALL_COIN,
		BIG_COIN,
		FEVER_TIME,
		NUM,
	}

	static public void init() {
		
		sweetSpawnPoint = GameObject.Find("SweetsSpawnPoint");
		parameter = GameObject.Find("ParameterEditor").GetComponent<ParameterEditor>();
		
		//セーブデータを読み込み
		SweetsState.load();	
		
		//キューを初期化
		prizeQueue = new Queue();
	}
	
	public static void reset() {
		for (int j = 0; j < MAX_SWEETS_NUM; j++) {
			sweetsNum[j] = 0;
			
			//save data.
			save();
		}
	}
	
	public static void save() {
		for (int j = 0; j < MAX_SWEETS_NUM; j++) {
			PlayerPrefs.SetInt(Property.SaveVersion() + "sweets" + j, sweetsNum[j]);
		}
	}
	
	public static void load() {
		for (int j = 0; j < MAX_SWEETS_NUM; j++) {
			sweetsNum[j] = PlayerPrefs.GetInt(Property.SaveVersion() + "sweets" + j, 0);
		}
		// This reads ParameterEditor's static instance, so that object's Awake must already have
		// run.
		prizeList = ParameterEditor.getPrizeList();
		updateTakenCount();
	}
	
	public static int getSweetsNum(int i) {
		
		//エラーチェック
		if (i < 0 || i >= MAX_SWEETS_NUM) {
			return 0;
		}
		
		return SweetsState.sweetsNum[i];
	}
	
	public static void addSweetsNum(int i, int n) {
		
		//エラーチェック
		if (i < 0 || i >= MAX_SWEETS_NUM) {
			return;
		}
		
		SweetsState.sweetsNum[i] += n;
		// The new count is written at once under the same key format that save uses, so no
		// separate save call is needed.
		PlayerPrefs.SetInt(Property.SaveVersion() + "sweets" + i, SweetsState.sweetsNum[i]);
		
		//プライズ取得数を更新
		updateTakenCount();
	}
	
	public static int getPrizePointByIndex(int i) {
		
		//エラーチェック
		if (i < 0 || i >= MAX_SWEETS_NUM) {
			return -1;
		}
		
		return SweetsState.prizeList[i].SweetsPoint;
	}
	
	public static bool getRatioValueChanged() {
		return isValueChanged;		
	}
	
	public static void setRatioValueChanged(bool flag) {
		isValueChanged = flag;
	}
	
	public static bool hasPrize() {
		return (getPrizeCount() > 0);
	}
	
	public static int getPrizeCount() {
		return (prizeQueue.Count);
	}
	
	public static void enqueuePrize(int prizeNo) {
		prizeQueue.Enqueue(prizeNo);
	}
	
	public static int dequeuePrize() {
		// Queue.Dequeue throws InvalidOperationException on an empty queue; hasPrize reports
		// whether a prize is waiting.
		return (int)prizeQueue.Dequeue();
	}
	
	/// <summary>
	/// プライズ取得数を更新
	/// </summary>
	private static void updateTakenCount() {
		// The changed flag below is raised on every recount, even when the total stays the same.
		int count = 0;
		for (int j = 0; j < MAX_SWEETS_NUM; j++) {
			
			//お菓子を持っているかどうかに分ける
			if (sweetsNum[j] > 0) {
				// This counts distinct sweets owned, not quantities: holding 5 of one sweet adds
				// only 1.
				count++;
			}
		}
		
		//プライズ取得総数を更新
		takenCount = count;
		
		//プライズ取得数が変わったフラグを立てる
		setRatioValueChanged(true);
	}

	public static float getAchievementRate() {
		return ((float)takenCount / (float)MAX_SWEETS_NUM);
	}	
	
	public static int getAchievement() {
		return (takenCount);
	}
	
	/// <summary>
	/// お菓子取得ボーナス
	/// </summary>
	public static float getBonusRatio(BONUS bonus) {
		//返り値を0(0%)で初期化
		float rt = 0;
		// checkBonus returns −1 when no tier is complete, which leaves 0; tiers 0 to 3 map to 5%,
		// 10%, 15% and 20%.
		int num = checkBonus(bonus);
		if(num == 0){
			rt = 0.05f;
		}
		if(num == 1){
			rt = 0.10f;
		}
		if(num == 2){
			rt = 0.15f;
		}
		if(num == 3){
			rt = 0.20f;
		}
		return rt;
	}

	public static int checkBonus(BONUS bonus){
		// -1で初期化
		int rt = -1;
		
		//基準値．モードで分岐
		int index = 0; //デフォルト値
		if (bonus == BONUS.RED_COIN) {
			index = 0;
		}
		if (bonus == BONUS.LONG_COIN) {
			index = (3 * 1);
		}
		if (bonus == BONUS.WALL_COIN) {
			index = (3 * 2);
		}
		if (bonus == BONUS.BIG_COIN) {
			index = (3 * 3);
		}
		if (bonus == BONUS.FEVER_TIME) {
			index = (3 * 4);
		}
		// Sweets form four rows of 15, each holding five bonus kinds of three sweets. Tier i for
		// WALL_COIN checks indices 15i+6 to 15i+8. Later rows overwrite rt, so the highest
		// complete row wins even if a lower one is incomplete. Example: owning sweets 21, 22 and
		// 23 gives tier 1, which is 10%.
		for (int i = 0; i < 4; i++) {
			//初めに設定した基準値を足して，取得判定の配列に足す
			int setCoinNum = i * 15 + index;
			//3個とも取得していたらその段階を記録
			if (sweetsNum[setCoinNum + 0] > 0 && sweetsNum[setCoinNum + 1] > 0 && sweetsNum[setCoinNum + 2] > 0) {
				rt = i;
			}
		}
		return rt;
	}
	
	public static void CreateSweets() {
		
		//確率
		int[] rat = null;
		int idx = -1;
		
		Prize p = null;
		//プレイヤーレベル
		int lv = LvState.getLv();
		//リストクリア
		list.Clear();
		
		//リストアップ
		for (int i = 0; i < parameter.PrizeList.Length; i++) {
			p = parameter.PrizeList[i];
			
			//お菓子リストに並ぶかどうか
			if (p.AppearanceLevel <= lv) {
				// Only prizes whose AppearanceLevel is at or below the player's level can be
				// drawn.
				list.Add(p);
			}
		}
		
		//リストアップされていない場合
		if (list.Count <= 0) {
			return;
		}
		
		//確率リストの数をリストの長さと合わせる
		rat = new int[list.Count];
		
		//確率リスト
		for (int j = 0; j < list.Count; j++) {
			
			//お菓子を出現させる確率を入れている
			rat[j] = list[j].AppearancePer;
		}
		
		//抽選
		idx = Util.dice(rat);
		
		//boundary
		if (idx < 0 || idx >= list.Count) {
			// dice returns −1 when no cumulative weight exceeds the roll, for example when all
			// weights are zero; nothing spawns then.
			return;
		}
		
		p = list[idx];
		if (p == null) {
			return;
		}
		
		//景品作成
		GameObject go = (GameObject)GameObject.Instantiate(p.PrizeObject, 
								sweetSpawnPoint.transform.position, 
								p.PrizeObject.transform.rotation);
		// Single-digit indices are zero-padded: index 5 gives "sweets05" and index 12 gives
		// "sweets12".
		go.gameObject.name = "sweets" + (p.Index < 10 ? "0" + p.Index.ToString() : p.Index.ToString());
		SpawnedObjectManager.addPrizeList(go.gameObject);
	}
	
	/// <summary>
	/// 全てのお菓子を取得したかどうか
	/// </summary>
	public static bool isUraModeActivatable()
	{
		// True only when every one of the 60 sweets has at least one collected.
		return (MAX_SWEETS_NUM == takenCount);
	}
	
}
