using UnityEngine;

public class FlashLight : MonoBehaviour {

	public float LightMult = 2.0f;
	// Update is called once per frame
	void Update () {
		if(!GetComponent<Light>())
			return;

		// Drops by LightMult per second; e.g. 2 takes intensity 4 to 0 in two seconds.
		GetComponent<Light>().intensity -= LightMult * Time.deltaTime;
	}
}
