/*
 * Component with an empty virtual behindLift hook for subclasses to override.
 */
using UnityEngine;

public class CustomerSpriteSorting : MonoBehaviour {

    

	public virtual void behindLift(bool behind){

	}
}
