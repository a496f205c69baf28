using UnityEngine;
using System.Collections;

public class Remover : MonoBehaviour {
	public GameObject particl;
	void OnTriggerEnter(Collider other){
		string tag = other.gameObject.tag;
		string oName = other.gameObject.name;
		//The image of the case of the replacement
		if(tag=="childCollider"){
			// The "fc_" prefix makes waitDestroy look the parent up as a coin, because the
			// parent's tag is replaced with "fall" on the next line.
			other.transform.parent.gameObject.name = "fc_" + other.transform.parent.gameObject.name;
			other.transform.parent.gameObject.tag="fall";
			StartCoroutine(waitDestroy(other.transform.parent.gameObject));
			return;
		}
		//Check the RemoverOK - to prevent the repeated occurrence of  Image removal - anything sweets except and name change destruction
		bool otherParentHasFS = other.transform.parent != null && (other.transform.parent.gameObject.name.StartsWith("sweets") || other.transform.parent.gameObject.name.StartsWith("fs_"));
		// A collider under a sweets parent passes the parent to waitDestroy, so the whole prize is
		// removed and not just the child.
		if(oName.StartsWith("sweets") || oName.StartsWith("fs_") || otherParentHasFS){
			if(otherParentHasFS){	// sweetsの場合with the child colliding object 
				other.transform.parent.gameObject.name = "fs_" + other.transform.parent.gameObject.name;
				other.transform.parent.gameObject.tag="fall";
				StartCoroutine(waitDestroy(other.transform.parent.gameObject));
			}else{
				other.gameObject.name = "fs_" + other.gameObject.name;
				other.gameObject.tag="fall";
				StartCoroutine(waitDestroy(other.gameObject));
			}
		}
		if(tag=="kuma"){
			KumaActionManager kAct = GameObject.Find("KumaAction").GetComponent<KumaActionManager>();
			kAct.StartBaloonMode();
		}
	}

	private IEnumerator waitDestroy(GameObject go) {
		// Removal waits half a second, and the object may already be gone by then.
		yield return new WaitForSeconds(0.5f);
		// [Reference null exceiption] handlin because it is removed due to something
		if (go != null) {
			bool success = true;
			if (go.gameObject.name.StartsWith("sweets") || go.gameObject.name.StartsWith("fs_")) {
				success = SpawnedObjectManager.removeAndDestroyPrize(go.GetInstanceID ());
			}
			else if (go.gameObject.tag.StartsWith ("coin") || go.name.StartsWith ("fc_")) {
				success = SpawnedObjectManager.removeAndDestroyCoin(go.GetInstanceID ());
			}
			else if (go.tag == "childCollider") {
				success = SpawnedObjectManager.removeAndDestroyCoin(go.transform.parent.GetInstanceID ());
			}
			else {
				success = false;
			}
			//Thedestruction of the traditional
			if (!success) {
				Destroy(go);
			}
		}

	}
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
