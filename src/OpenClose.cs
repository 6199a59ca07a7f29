/*
 * Slides the object 0.01 units per frame along (dirX, dirY) and reverses each time quantity falls
 * to 0 or climbs back to 2.2.
 */
using UnityEngine;

public class OpenClose : MonoBehaviour {

	float quantity = 2.2f;
	public int dirX, dirY;
	float factor = -0.01f;
	// Update is called once per frame
	void Update () {
		transform.position = this.transform.position - new Vector3 (dirX * factor, dirY * factor, 0);

		quantity += factor;

		if (quantity <= 0  ||  quantity >= 2.2f) {
			factor = -factor;
		}
	}
}
