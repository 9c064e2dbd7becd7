/*
 * Component carrying a single public available flag, true by default.
 */
using UnityEngine;

public class CustomerWaitingQueue : MonoBehaviour {

    public  bool available=true;
}
