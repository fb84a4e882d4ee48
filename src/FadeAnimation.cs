/*
 * Fades the renderer's material alpha in (appear) or out by fadeSpeed each frame; when appearing,
 * Start first zeroes the alpha so the fade begins fully transparent.
 */
using UnityEngine;
public class FadeAnimation : MonoBehaviour {

    public float fadeSpeed;
    public bool appear;

	// Use this for initialization
	void Start () {
        if (appear) {
            Color startColor = GetComponent<Renderer>().material.color;
            startColor.a = 0;
            GetComponent<Renderer>().material.color = startColor;
        }
    }
	
	// Update is called once per frame
	void Update () {
        Color newColor = GetComponent<Renderer>().material.color;
        if (appear) {
            if (transform.GetComponent<Renderer>().material.color.a < 1) {
                // The step is per frame rather than per second, and the check comes before the
                // add, so alpha 0.95 with fadeSpeed 0.1 ends at 1.05.
                newColor.a += fadeSpeed;
            }
        }
        else {
            if (transform.GetComponent<Renderer>().material.color.a > 0) {
                newColor.a -= fadeSpeed;
            }
        }

        GetComponent<Renderer>().material.color = newColor;
    }
}
