/*
 * Each render of this camera runs between BlurBehind.SetViewport beforehand and
 * BlurBehind.ResetViewport afterwards.
 */
using UnityEngine;

[AddComponentMenu( "Image Effects/Blur Behind Viewport" )]
[RequireComponent( typeof( Camera ) )]
[ExecuteInEditMode]
public class BlurBehindViewport : MonoBehaviour
{

	void OnPreRender()
	{
		BlurBehind.SetViewport();
	}

	void OnPostRender()
	{
		BlurBehind.ResetViewport();
	}

}
