/*
 * Fills the board with starting coins and then turns taps or clicks on spawner points into dropped
 * coins. Start places a 5 by 4 grid of plain coins and a 2 by 2 grid of big or silver coins, and
 * registers each one with SpawnedObjectManager. In the main state, and while the camera animation
 * is not playing, Update raycasts the input onto layer 8. A throw that lands far enough from the
 * previous one spends a coin, spawns it, and counts toward sweets creation.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	public bool RayEnabled = true;
	public int prizeSpawnFeq = 30;
	public Transform coinPrefabSound;
	public Transform coinPrefab;
	public Transform coinSilverPrefab;
	public Transform coinBigPrefab;
	public Transform coinFeverPrefab;
	public Transform coinBoxPrefab;
	public GameObject sweetSpawnPoint;
	public GameObject TutTouch;

	public Vector3 BaseRayOffSet;
	public Vector3 TopRayOffSet;
	public Vector3 LeftRayOffSet;
	public Vector3 RightRayOffSet;

	private Vector3 oldThrow;
	private float touchTime;

	private int prizeSqawnCounter;

	void Awake(){
		if (!DisplayState.getAnime ()) {
			DisplayState.setAnime (false);
		}
	}

	void Start () {
		Vector3 top = new Vector3 (-4.1f, 5f, 2.8f);
		Vector3 xAdd = new Vector3 (2.1f, 0f, 0f);
		Vector3 yAdd = new Vector3 (0f, 0f, -2.1f);
		//param.xlsx - coin100 index2~16, area5
		for (int x=0; x<5; x++) {
			// The grid runs from (-4.1, 5, 2.8) in 2.1 steps, so x=4, y=3 gives (4.3, 5, -3.5).
			for (int y=0; y<4; y++) {
				Transform clone = (Transform)Instantiate (
					coinPrefab,
					top + (xAdd*x) + (yAdd*y),
					Quaternion.Euler (new Vector3 (0, -90, 0)));
				SpawnedObjectManager.addCoinList(clone.gameObject);
			}
		}
		// param.xlsx - coinbigsilver index 40,4, area 2
		top = new Vector3 (-1.6f, 6f, 1.1f);
		xAdd = new Vector3 (3f, 0f, 0f);
		yAdd = new Vector3 (0f, 0f, -3f);
		int[] csRate=new int[]{ 4, 40 };
		Transform[] csPrefabs=new Transform[]{ coinBigPrefab, coinSilverPrefab };
		for (int x=0; x<2; x++) {
			for (int y=0; y<2; y++) {
				Transform clone = (Transform)Instantiate (
					csPrefabs [Util.dice (csRate)],
					top + (xAdd*x) + (yAdd*y),
					Quaternion.Euler (new Vector3 (0, -90, 0)));
				SpawnedObjectManager.addCoinList(clone.gameObject);
			}
		}
		prizeSpawnFeq = ParameterEditor.getSweetsSpawningFrequency ();
		touchTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// This runs before the state checks, so it happens every frame even outside MAIN.
		CoinState.setAllowCoinNum ();
		if (GameStateManager.getInstance ().GetState () != GameStateManager.STATE.MAIN) {
			return;
		}
		if (Camera.main.animation.IsPlaying ("Camera")) {
			return;
		}

		Vector2 touchPos = Vector2.zero;

		//Touch events
		if (Input.touchCount > 0) {
			touchTime += Time.deltaTime;
			// Holding a touch fires a throw every 0.14 seconds, and frames in between return
			// early.
			if (touchTime >= 0.14f) {
				touchPos = Input.GetTouch (0).position;
				touchTime = 0.0f;
			} else {
				return;
			}
		} else if (Input.GetButtonDown ("Fire1")) {
			//Click event
			touchPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		} else {
			// With no input, the last throw moves far off the board, so the next tap is never
			// rejected by the 1.6 distance check.
			oldThrow = new Vector3 (-10f,-10f,-10f);
			return;
		}

		if (!RayEnabled) {
			return;
		}

		//Coin drop decision
		bool throwing = false;
		//Coin drop position variations when you drop a bright spot over the black collider
		Vector3 offset = new Vector3 (0f, 0f, 0f);

		//ray
		Ray ray = Camera.main.ScreenPointToRay (touchPos);
		RaycastHit rhit = new RaycastHit();
		// Only colliders on layer 8 are hit, and only those tagged spawnerPoint count.
		int layerMask = 1 << 8;
		if (Physics.Raycast (ray, out rhit, 100.0f, layerMask)
		    && rhit.transform.gameObject.tag == "spawnerPoint") {
			if (TutTouch != null) {
				TutTouch.SetActiveRecursively(false);
			}
			//Put out the spawner
			Vector3 point = rhit.point;
			if (rhit.transform.gameObject.name == "SpawnerPointBase") {
				throwing = true;
				offset += BaseRayOffSet;
			}
			else if (rhit.transform.gameObject.name == "SpawnerPointLeft") {
				throwing = true;
				// The side points pin the drop to x = -4 or 4 and keep the hit's other
				// coordinates.
				point.x = -4.0f;
				rhit.point = point;
				offset += BaseRayOffSet;
			}
			else if (rhit.transform.gameObject.name == "SpawnerPointRight") {
				throwing = true;
				point.x = 4.0f;
				rhit.point = point;
				offset += BaseRayOffSet;
			}
			else if (rhit.transform.gameObject.name == "SpawnerPointTop") {
				throwing = true;
				offset += TopRayOffSet;
			}
			else if (rhit.transform.gameObject.name == "SpawnerPointTopLeft") {
				throwing = true;
				point.x = -4.0f;
				rhit.point = point;
				offset += TopRayOffSet;
			}
			else if (rhit.transform.gameObject.name == "SpawnerPointTopRight") {
				throwing = true;
				point.x = 4.0f;
				rhit.point = point;
				offset += TopRayOffSet;
			}
		}

		//Coins placed by the click position
		if (throwing) {
			//If added to the previous dribbling position than interval keypoint offset the position of the bright spot
			if(Vector3.Distance(rhit.point, oldThrow)<1.6f) {
				return;
			}
			oldThrow = rhit.point;

			if (CoinState.subAllowCoin()) {
				Vector3 setPos = rhit.point + offset;
				Transform clone = (Transform)Instantiate (
					coinPrefabSound,
					setPos,
					Quaternion.Euler (new Vector3 (0, -90, 0)));
				SpawnedObjectManager.addCoinList(clone.gameObject);
				CoinState.sub ();

				//Sweets Generation
				if(!GameStateManager.getInstance().m_MainGameState.IsFever(false)){
					// The counter starts at 0, so with a frequency of 30, sweets are created on
					// throws 1, 31, 61 and so on. Throws during fever do not advance the counter.
					if(prizeSqawnCounter%prizeSpawnFeq==0){
						SweetsState.CreateSweets ();
					}
					prizeSqawnCounter ++;
				}

				//The initial touch flag valid
				if (!DisplayState.getTouch ()) {
					DisplayState.setTouch (true);
				}
			}
		}
	}
}
