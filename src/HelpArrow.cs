/*
 * Holds scene references for a help hint: its hand, arrows, tap-to-continue text and highlight
 * animator, canvas, and original hint transform.
 */
using UnityEngine;
using UnityEngine.UI;
public class HelpArrow : MonoBehaviour {

    public GameObject hint;
    public GameObject uiHand;
    public GameObject uiArrow;
    public GameObject actualArrow;
    public Text tapToContine;
    public Transform hintOriginalTransform;
    public Canvas canvas;
    public Animator tapToContineHIghlight;

}
