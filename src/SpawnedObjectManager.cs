using UnityEngine;
using System.Collections.Generic;
    
    /// <summary>
    /// Registry of spawned coins and prizes, keyed by instance id.
    /// </summary>
    public static class SpawnedObjectManager {
		private static Dictionary<int, GameObject> coinList = new Dictionary<int, GameObject>();
		private static Dictionary<int, GameObject> prizeList = new Dictionary<int, GameObject>();
		/// <summary>
		/// The list of objects that cannot be deleted object when you count the number of objects. (The coin of removal is hollow but touching a false object is deleted) meaning).
		/// </summary>
		private static List<int> lockList = new List<int>();
		
		/// <summary>
		/// Add to the list.（GameObject）
		/// </summary>
		public static bool addCoinList(GameObject obj){
			// Dictionary.Add throws on a duplicate id, so each object may be registered only once.
			coinList.Add (obj.GetInstanceID(), obj);
			return true;
		}
		/// <summary>
		/// Add to the list object to lock.（int:instanceId）
		/// </summary>
		public static void addLockCoinList(int instanceId){
			// Each id is held at most once.
			if (!lockList.Contains (instanceId)) {
				lockList.Add(instanceId);
			}
		}
		/// <summary>
		/// Remove of the list object is locked（int:instanceId）
		/// </summary>
		public static void removeLockCoinList(int instanceId){
			if (lockList.Contains (instanceId)) {
				lockList.Remove(instanceId);
			}
		}
		/// <summary>
		/// executes the locked.（int:instanceId）
		/// </summary>
		public static bool isLockedCoin(int instanceId){
			return lockList.Contains (instanceId);
		}
		/// <summary>
		/// Remove and index from the key.（int:instanceId）
		/// </summary>
		public static bool removeAndDestroyCoin(int instanceId){
			if (!coinList.ContainsKey (instanceId)) {
				return false;
			}
			GameObject go = null;
			coinList.TryGetValue (instanceId, out go);
			// go == null uses Unity's equality, so an entry whose object was already destroyed
			// returns false and stays in the list.
			if (go == null) {
				return false;
			}
			coinList.Remove (instanceId);
			if (go) {
				Object.Destroy(go);
			}
			return true;
		}
		/// <summary>
		/// Get of the list.
		/// </summary>
		public static Dictionary<int, GameObject> getCoinList(){
			// Returns the live dictionary, so changes made by callers alter the registry.
			return coinList;
		}
		
		/// <summary>
		/// Add to the list.（GameObject）
		/// </summary>
		public static bool addPrizeList(GameObject obj){
			prizeList.Add (obj.GetInstanceID(), obj);
			return true;
		}
		/// <summary>
		/// Remove and index from the key.（int:instanceId）
		/// </summary>
		public static bool removeAndDestroyPrize(int instanceId){
			// An unknown id leaves go null and returns false, so no ContainsKey check is needed.
			GameObject go = null;
			prizeList.TryGetValue (instanceId, out go);
			if (go == null) {
				return false;
			}
			prizeList.Remove (instanceId);
			if (go) {
				Object.Destroy(go);
			}
			return true;
		}
		/// <summary>
		/// Get of the list.（Prize）
		/// </summary>
		public static Dictionary<int, GameObject> getPrizeList(){
			return prizeList;
		}
	}
