/*
 * Destroys its game object once delay seconds of frame time have accumulated.
 */
using UnityEngine;
public class AutoRemove : MonoBehaviour {
	public float delay;
	private float timeCount = 0;
	void Update () {
		timeCount += Time.deltaTime;
		if (timeCount >= delay) {
			Destroy(gameObject);
		}
	}
}
