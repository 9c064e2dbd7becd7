/*
 * Keeps its GameObject alive across scene loads, publishes the most recently awakened instance
 * through Instance, and destroys itself when more than two objects carry the "DontDestroy" tag.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
    static DontDestroy instance;
    void Awake()
    {
        // Each Awake overwrites the static, so Instance is whichever copy woke last.
        instance = this;
    }
    public static DontDestroy Instance
    {
        get
        {
            return instance;
        }
    }
	// Use this for initialization
	void Start () {
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("DontDestroy");
        // With n tagged objects the loop runs n-2 times, so with 3 it calls Destroy once. Destroy
        // is deferred to the end of the frame, so DontDestroyOnLoad below still runs.
        for(int i=0;i< taggedObjects.Length-2;i++)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
	}
}
