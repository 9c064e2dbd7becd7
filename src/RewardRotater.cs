/*
 * Spins a UI element clockwise about its z axis, one full turn every time seconds.
 */
using UnityEngine;

public class RewardRotater : MonoBehaviour
{
	public RectTransform rotate;

	private float angle = 360f;

	private float time = 1f;

	private Vector3 axis = new Vector3(0f, 0f, 1f);

	private void Update()
	{
		axis.z = -angle * Time.deltaTime / time;
		axis.x = 0f;
		axis.y = 0f;
		rotate.Rotate(axis);
	}
}
