using UnityEngine;

public class RemoverOK : MonoBehaviour {

	public Transform ExplosionSound;
	public Transform plusOneImage;
	public Transform plusTwoImage;
	public Transform plusFiveImage;
	public Transform lvUpImage;
	public Transform kumaLvUpImage;

	// It is combosounds
	public Transform actionCoinCh;
	//A wall of sound
	public Transform actionWall;
	//Like sound
	public Transform actionCoin4;
	//Like sound
	public Transform actionCoinCenter4;
	//The addition of the timing of the coins
	private float oldCoinTime;
	//Continuous
	private int continuation;
	//Number of coins unclaimed
	private int addCoinNum;
	//Payment of keisu
	private int boughtCoinNum;
	// The additional difference each
	private float coinAddDate;
	//How much the payment
	private float coinBoughtDate;
	//The second continuous
	private double continuationSpanms = 700;

	void OnTriggerEnter(Collider other){
		string oName = other.gameObject.name;
		bool otherParentHasSweets = other.transform.parent!=null &&other.transform.parent.gameObject.name.StartsWith("sweets");
		if(oName.StartsWith("sweets") || otherParentHasSweets) {
			if (!otherParentHasSweets) {
				// For example "sweets12(Clone)" leaves "12" and gives index 12. Any other leftover
				// text makes int.Parse throw.
				string tagNum = oName.Replace ("sweets", string.Empty).Replace ("(Clone)", string.Empty);
				int index = int.Parse (tagNum);
				updatePrizeState (index);
				GUIController.SetPrizeMessage (index);
				// After the "fs_" prefix the name no longer starts with "sweets", so the same
				// prize is never counted twice.
				other.gameObject.name = "fs_" + other.gameObject.name;
			}
			else {
				//The collider's parent gameObject is sweets case
				GameObject sweetsObj = other.transform.parent.gameObject;
				oName = sweetsObj.name;
				string tagNum = oName.Replace ("sweets", string.Empty).Replace ("(Clone)", string.Empty);
				int index = int.Parse (tagNum);
				updatePrizeState (index);
				GUIController.SetPrizeMessage (index);
				Collider[] colliders = sweetsObj.GetComponentsInChildren<Collider>();
				foreach (Collider c in colliders) {
					// Every collider under the prize is tagged "fall", not only the one that hit.
					c.gameObject.tag="fall";
				}
				// Renaming the parent stops its other child colliders from counting the prize
				// again.
				sweetsObj.name = "fs_" + sweetsObj.name;
			}
		}
		else{
			string tag = other.gameObject.tag;
			// Only child colliders of coins score here. Any other object is ignored.
			if(tag != "childCollider"){
				return;
			}
			tag = other.transform.parent.tag;
			float scaleY = other.transform.parent.localScale.y;
			switch (tag){
			case "coin":
			case "coinLong":
				// Coin height sets the payout. For example, scaleY 210 gives 3, then
				// (int)(3*0.6)+1 = 2 coins queued. Below 70 it still gives 1.
				int score = (int) (scaleY / (70f));
				//Gain
				score=(int)(score*0.6f)+1;
				addCoinNum += score;
				break;
			case "coinSilver":
				Instantiate (ExplosionSound, transform.position, Quaternion.identity);		//Sound
				CoinState.add(2);
				GUIController.SetMessageCoin(2);
				Instantiate(actionCoinCh);
				break;
			case "coinBig":
				Instantiate (ExplosionSound, transform.position, Quaternion.identity);		//Sound
				CoinState.add(5);
				GUIController.SetMessageCoin(5);
				Instantiate(actionCoinCenter4);
				break;
			case "coinBox":
				GUIController.SetMessage(MESSAGETYPE.WALL);
				break;
			case "coinFever":
				addCoinNum ++;
				if(Property.combo){
					GameStateManager.getInstance().SetFeverCoin(other.transform.parent.position,true);
				}else{
					GameStateManager.getInstance().SetFeverCoin(other.transform.parent.position,false);
				}
				break;
			case "coinBlue":
				addCoinNum ++;
				GUIController.SetMessage(MESSAGETYPE.LONG);
				break;
			case "coinRed":
				addCoinNum ++;
				GUIController.SetMessage(MESSAGETYPE.BIG);
				break;
			default:
				// Unknown tags return before the streak and the rename, so a parent already tagged
				// "fall" is never scored again.
				return;
			}
			// It's a continuous acquisition
			float coinSpan = Time.time - oldCoinTime;
			// A pickup within 700 ms of the previous one extends the streak. Otherwise the streak
			// restarts at 1.
			if (coinSpan * 1000 < continuationSpanms) {
				continuation ++;
			}
			else
			{
				continuation = 1;
			}
			oldCoinTime = Time.time;

			// It is taking over 3 points
			if (continuation == 3) {
				continuation = 0;
				GUIController.SetMessage(MESSAGETYPE.COIN3);
				// A zero time makes the next pickup start a new streak.
				oldCoinTime = 0.0f;
			}
			other.transform.parent.gameObject.name = "fc_" + other.transform.parent.gameObject.name;
			other.transform.parent.gameObject.tag="fall";
		}
	}

	private void updatePrizeState(int tagNum){
		SweetsState.enqueuePrize (tagNum);
		SweetsState.addSweetsNum (tagNum, SweetsState.getPrizePointByIndex (tagNum));
	}
	// When you buy coins additional
	public void BuyCoins(int n){
		boughtCoinNum += n;
		// Saved at once, so a purchase survives a restart before it is paid out.
		PlayerPrefs.SetInt(Property.SaveVersion() + "boughtCoinNum", boughtCoinNum);
		PlayerPrefs.Save();
	}

	//Setup
	void Start () {
		oldCoinTime = -0.1f;
		continuation = 0;
		coinAddDate = 0;
		coinBoughtDate = 0;
		boughtCoinNum = PlayerPrefs.GetInt(Property.SaveVersion() + "boughtCoinNum", 0);
	}

	//Every frame return
	void Update () {
		//Addition of memory (because display and not on the camera get the coin while moving)
		if (addCoinNum > 0 ) {
			coinAddDate += Time.deltaTime;
			// Queued coins are paid one per 150 ms. For example, 5 queued take about 0.75 s.
			if (coinAddDate * 1000 > 150)
			{
				addCoinNum -- ;
				CoinState.add(1);
				GUIController.SetMessageCoin(1);
				Instantiate (ExplosionSound);						//Sound
				coinAddDate = 0;
			}
		}
		//Processing when you buy a coin
		if (boughtCoinNum > 0 && !Camera.main.animation.IsPlaying("Camera")) {
			coinBoughtDate += Time.deltaTime;
			if (coinBoughtDate * 1000 > 150)
			{
				boughtCoinNum -- ;
				CoinState.buy(1);
				GUIController.SetMessageCoin(1);
				Instantiate (ExplosionSound);						//Sound
				coinBoughtDate = 0;
				//Change the amount of payment to the local
				PlayerPrefs.SetInt(Property.SaveVersion() + "boughtCoinNum", boughtCoinNum);
			}
		}

		if(LvState.getLvupFlag()){
			Instantiate(lvUpImage);
		}
	}
}
