/*
 * MonoBehaviour whose GameObject is destroyed at once on Destroy or on application quit.
 */
using UnityEngine;

namespace RenviRio {
	public class CoroutineManager : MonoBehaviour {

		public CoroutineManager(){}

		public void Destroy(){
			DestroyImmediate(this.gameObject);
		}

		void OnApplicationQuit(){
			DestroyImmediate(this.gameObject);
		}
	}
}
