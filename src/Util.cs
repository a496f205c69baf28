/*
 * Static helpers with no shared state: building a GUITexture object from a Resources image,
 * scaling against the 480-pixel base width, choosing a language prefix, weighted random selection,
 * converting a frame time to a 60 fps multiplier, and appending lines to a log file.
 */
using UnityEngine;
public static class Util{
	//画像の追加メソッド
	//生成した画像を返す
	static public GameObject getImage(float z,string name){
		GameObject g = new GameObject();
		g.transform.position = new Vector3(0,0,z);
		g.transform.localScale = new Vector3(0,0,0);
		g.gameObject.AddComponent(typeof(GUITexture));
		g.guiTexture.texture = (Texture2D) Resources.Load(name);
		// The inset at 10000,10000 keeps the 128×128 image off screen until its inset is changed.
		g.gameObject.guiTexture.pixelInset = new Rect(10000,10000,128,128);
		return g;
	}
	static public float fixRate() {
		if (Screen.width > ResolutionAdjustment.WIDTH) {
			return 1.0f;
		}
		return (Screen.width / ResolutionAdjustment.WIDTH);
	}
	//対象言語なら""、それ以外は"en_"を返す
	static public string language() {
		if (Application.systemLanguage == Property.targetLanguage) {
			return "";
		}
		return "en_";
	}
	
	//抽選を行う関数
	//抽選データは各要素の重みをintで渡す
	// 例 int[] deta = { 1, 99 };　//1%と99%
	//      dice(deta);
	static public int dice(int[] data){
		int add = 0;

		//全ての確率を足す
		for (int i = 0; i < data.Length; i++) {
			add += data[i];
		}

		//低いほうから数えてR番目の数を引く
		int r = (int)((Random.Range(0f, 1f) * add));
		
		//初期化
		add = 0;
		int index = -1;
		
		//抽選を開始する
		for (int i = 0; i < data.Length; i++) {
			
			//確率のパーセントだけ足す
			add += data[i];
			// The first index whose running total of weights exceeds r wins: for {1, 99}, r=0
			// picks 0 and r=50 picks 1.
			if (add > r) {
				//引いた額が乱数がされた数を超えた場合，確定
				index = i;
				break;
			}
		}
		
		//索引を返す
		return index;
		
	}
	
	//渡されたdeltaTimeを60fps基準の倍率に変える
	//設定しているフレームレートは1秒に60回＝16.66ｍｓ＝0.016666668
	static public float GetFrameRate(float delta) {
		// 16.66666ms.
		float frameRatePerSec = (1.0f / 60.0f);
		// Example: a delta of 0.033 s gives about 2.0, so movement scaled by it per frame stays
		// the same across frame rates.
		return (delta / frameRatePerSec);
	}
	
	//ログを残したいメソッドに挿入する変数
	//Propertyを変更して残すか残さないか選べます
	static public void logger(string line){
		//logging==falseならログを残さない
		if(!Property.logging){
			return;
		}
		
		System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-16");
		// Appends UTF-16 text to Property.logfile, opening and closing the file on each call.
		System.IO.StreamWriter tw = new System.IO.StreamWriter(Property.logfile, true, enc);
		//ログファイルに書き込む
		tw.WriteLine(line);
		tw.Close();
	}
}
