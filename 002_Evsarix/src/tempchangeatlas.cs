/*
 * Context-menu helper that moves every listed sprite using the from atlas onto the to atlas;
 * sprites on other atlases are left alone.
 */
using UnityEngine;

public class tempchangeatlas : MonoBehaviour {

	public UISprite[] allSprites;
	public UIAtlas from;
	public UIAtlas to;

	[ContextMenu("change atlas")]
	private void changeAtlas()
	{
		if (allSprites.Length > 0)
		{
			foreach(UISprite eachSprite in allSprites)
			{
				if (eachSprite.atlas == from)
					eachSprite.atlas = to;
			}
		}
	}
}
