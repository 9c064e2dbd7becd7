/*
 * Draws a four-direction outline around UI text. When the Text uses best fit, the offset shrinks
 * with the font so the outline stays proportional.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/BestFit Outline", 15)]
	public class BestFitOutline : Shadow
	{
		protected BestFitOutline()
		{
		}
		public override void ModifyMesh(VertexHelper vertexHelper)
		{
			List<UIVertex> verts = new List<UIVertex>();
			vertexHelper.GetUIVertexStream(verts);
			ModifyVertices(verts);
			vertexHelper.Clear();
			vertexHelper.AddUIVertexTriangleStream(verts);
		}
		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
			{
				return;
			}
			Text component = GetComponent<Text>();
			float scale = 1f;
			if ((bool)component && component.resizeTextForBestFit)
			{
				// The font size best fit chose is divided by one less than the maximum size. With
				// a maximum of 41 and a chosen size of 20, scale is 0.5, halving effectDistance.
				scale = (float)component.cachedTextGenerator.fontSizeUsedForBestFit / (float)(component.resizeTextMaxSize - 1);
			}
			int start = 0;
			int count = verts.Count;
			// As in Unity's Outline, each pass turns the range just processed into an offset
			// shadow and appends unshifted copies after it. The next pass works on that appended
			// range, so the four diagonal shadows end up beneath the final, unshifted text.
			ApplyShadow(verts, (Color32)effectColor, start, verts.Count, effectDistance.x * scale, effectDistance.y * scale);
			start = count;
			count = verts.Count;
			ApplyShadow(verts, (Color32)effectColor, start, verts.Count, effectDistance.x * scale, -effectDistance.y * scale);
			start = count;
			count = verts.Count;
			ApplyShadow(verts, (Color32)effectColor, start, verts.Count, -effectDistance.x * scale, effectDistance.y * scale);
			start = count;
			count = verts.Count;
			ApplyShadow(verts, (Color32)effectColor, start, verts.Count, -effectDistance.x * scale, -effectDistance.y * scale);
		}
	}
}
