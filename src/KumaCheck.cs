/*
 * Each frame, calls the KumaAction manager's Respawn once this object is more than 25 units from
 * the world origin.
 */
using UnityEngine;

public class KumaCheck : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		Vector3 origin = Vector3.zero;//原点の座標
		Vector3 hantei = origin - this.gameObject.transform.position;//原点-Kumaの座標
		
		if(hantei.sqrMagnitude > 25f * 25f){//原点から25より離れたら
			KumaActionManager kuma = GameObject.Find("KumaAction").GetComponent<KumaActionManager>();
			kuma.Respawn();
		}
	}
}
