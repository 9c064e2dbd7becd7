using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class InvertMaskImage : Image
{
	public InvertMaskImage () { }

	/// <summary>
	/// Sets the stencil comparison to NotEqual on the rendering material each time it is requested.
	/// </summary>
	public override Material materialForRendering {
		get {
			Material mat = base.materialForRendering;
			mat.SetInt ("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
			return mat;
		}
	}
}
