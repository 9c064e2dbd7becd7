using UnityEngine;


public class TestOutSideScreen : MonoBehaviour {

    RectTransform rectTransform;
	// Use this for initialization
	void Start () {
        rectTransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
        // Tests each frame whether the mouse lies inside this rect, using any Camera on this same
        // object.
        if (RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition, GetComponent<Camera>()))
        {

        }
	}
}
