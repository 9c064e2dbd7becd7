/*
 * Each frame, in the editor too, repaints a RawImage's texture white and, unless holeAt is NONE,
 * cuts a transparent square into it. getPostion supplies the square's pixel column and its bottom
 * row. The column comes from one of the postions transforms, projected through the main camera
 * into the rect, and the row comes from XY_POSTIONS. SQUARE_PERCENTAGE sets the square's size, and
 * the tables and the list are all indexed by the HOLE_AT value cast to int.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class HoleInImage : Singleton<HoleInImage>
{
	public RawImage image;
	public RectTransform rect;
	public HOLE_AT holeAt;
	public List<Transform> postions = new List<Transform>();
	/// <summary>
	/// Reused buffer: every getPostion call overwrites both entries and returns this same array.
	/// </summary>
	int[] postion = new int[2];

	public static int[][] XY_POSTIONS = new int[13][] {
		new int[] { 68,52},
		new int[] { 85,2 },
		new int[] { 70,18 },
		new int[] { 140,18 },
		new int[] { 85,34 },
		new int[] { 166,30 },
		new int[] { 130,46 },
		new int[] { 34,76 },
		new int[] { 152,87 },
		new int[] { 56,87 },
		new int[] { 180,72 },
		new int[] { 28,2 },
		new int[] { 24,2 }
	};

	/// <summary>
	/// Square side as a percent of texture width: width 256 at 15.6 gives (int)39.936 = 39 pixels.
	/// </summary>
	public static float[] SQUARE_PERCENTAGE = new float[13] { 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 12f, 11f };
	public int[] getPostion(HOLE_AT holeAt, Texture2D texture)
	{
		Vector2 screenPostion = Camera.main.WorldToScreenPoint(postions[(int)holeAt].position);
		Vector2 localpostion = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPostion, Camera.main, out localpostion);

		postion[0] = Mathf.Clamp(0, (int)((localpostion.x - rect.rect.x) * texture.width / rect.rect.width), texture.width);
		postion[1] = XY_POSTIONS[(int)holeAt][1];
		return postion;
	}
	public void setHoleAt(HOLE_AT hole)
	{
		holeAt = hole;
		Texture2D texture = this.image.texture as Texture2D;
		float width = this.rect.rect.width;
		Color[] initialColor = texture.GetPixels();
		for (int i = 0; i < initialColor.Length; i++)
		{
			initialColor[i] = Color.white;
		}
		texture.SetPixels(initialColor);
		if (holeAt != HOLE_AT.NONE)
		{
			try
			{
				int[] xy = getPostion(holeAt, texture);
				float sqaurePercentage = SQUARE_PERCENTAGE[(int)this.holeAt];
				int length = (int)(texture.width * sqaurePercentage / 100);
				// A newly allocated Color array is all zeros, which is transparent, and that is
				// what gets written as the hole.
				Color[] colorPixel = new Color[length * length];

				for (int i = 0; i < length * length; i++)
				{
					if (colorPixel[i] == Color.white)
					{
						colorPixel[i] = Color.clear;
					}
				}

				// Centres the square on the column, then keeps it in bounds: width 256, length 39
				// and column 250 give x = 230, then 230 + (256 - 269) = 217.
				int x = xy[0] - length / 2;
				int y = xy[1];
				if (y < 0)
				{
					y = 0;
				}
				if (x < 0)
				{
					x = 0;
				}

				if (x + length > texture.width)
				{
					x = x + (texture.width - (x + length));
				}

				// Any UnityException raised in this block is swallowed, leaving the texture plain
				// white for that frame.
				texture.SetPixels(x, y, length, length, colorPixel);
			}
			catch (UnityException) { }
		}
		texture.Apply(false);
	}

	void Update()
	{
		setHoleAt(holeAt);
	}
}
