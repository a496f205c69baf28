using UnityEngine;

/// <summary>
/// Applies purchased items.
/// </summary>
public class ItemShop : MonoBehaviour {
	/// <summary>
	/// Buys the item identified by the product id.
	/// </summary>
	/// <param name='productId'>
	/// product id.
	/// </param>
	public void buyItem(string productId) {
		// This strips the "<BundleIdentifier>." prefix, so "<BundleIdentifier>.fcan10" becomes
		// "fcan10" and buyFeverCandy gets "10".
		string key = productId.Replace(Property.BundleIdentifier + ".", string.Empty);
		// "fcan" is tested before "sp" and may occur anywhere in the key. A key matching neither
		// changes nothing.
		if (key.IndexOf("fcan") >= 0) {
			string num = key.Replace("fcan", string.Empty);
			buyFeverCandy(num);
		} else if (key.IndexOf("sp") >= 0) {
			string type = key.Replace("sp", string.Empty);
			// The type is upper-cased, so "spfr" maps to FR. Unknown types unlock nothing, but
			// showSpeaker still runs.
			buySpeaker(type.ToUpper());
			showSpeaker();
		}
	}
	
	/// <summary>
	/// Adds fever candies by num.
	/// </summary>
	public void buyFeverCandy(string num) {
		// int.Parse throws FormatException if the remainder is not all digits.
		int n = int.Parse(num);
		PurchasedItemState.addFeverCandyNum(n);
	}

	/// <summary>
	/// Unlocks the speaker by type.
	/// </summary>
	public void buySpeaker(string spType) {
		PurchasedItemState.Speaker sp;
		switch (spType) {
		case "FR":
			sp = PurchasedItemState.Speaker.FR;
			break;
			
		case "FL":
			sp = PurchasedItemState.Speaker.FL;
			break;
			
		case "BR":
			sp = PurchasedItemState.Speaker.BR;
			break;
			
		case "BL":
			sp = PurchasedItemState.Speaker.BL;
			break;
			
		default:
			return;
		}
		
		PurchasedItemState.setSpeakerState(sp, 1);
	}
	
	/// <summary>
	/// Shows the speaker.
	/// </summary>
	void showSpeaker() {
		GameObject go = GameObject.Find("Speakers");
		if (go != null) {
			SpeakerCtrl ctrl = go.GetComponent<SpeakerCtrl>();
			if (ctrl != null) {
				ctrl.ShowSpeaker();
			}
		}
	}
}
