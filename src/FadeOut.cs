using UnityEngine;

public class FadeOut : MonoBehaviour {
	public bool fadeOut,fadeIn;
	public float speed;
	CanvasGroup cg;
	// Use this for initialization
	void Start () {
		cg = GetComponent<CanvasGroup>();
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeOut){
			cg.alpha -= Time.deltaTime*speed;
		}
		if(fadeIn){
			cg.alpha += Time.deltaTime*speed;
		}
	}
}
