using UnityEngine;

/// <summary>
/// Counts whole seconds since this component started, shared through the static field.
/// </summary>
public class CustomTimer : MonoBehaviour {
	public static float Time_Since_Start = 0;
	float time;

	// Use this for initialization
	void Start () {

		Time_Since_Start = 0;

	}
	
	// Update is called once per frame
	void Update () {

		time += Time.unscaledDeltaTime;

		if( time > 1 )
		{
			// Keeps the leftover fraction, so 1.3 s leaves 0.3 s toward the next tick.
			time = time - 1;
			Time_Since_Start += 1;
		}

	}

}
