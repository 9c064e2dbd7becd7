/*
 * Holds a ShelfView reference and a collected flag; SetLayer enables the SpriteSorting component
 * half a second later.
 */
using UnityEngine;

public class DirtInfo : MonoBehaviour {

    public ShelfView shelfview;
    public bool collected;
    public SpriteSorting sortlayer;
   

    public void SetLayer() {
        Invoke("sortLater", 0.5f);
    }

    public void sortLater() {
        sortlayer.enabled=true;
    }
	

   
}
