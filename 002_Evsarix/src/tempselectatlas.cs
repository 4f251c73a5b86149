/*
 * Context-menu helper that trims the sprite list to sprites whose atlas is in the atlas list.
 */
using System.Collections.Generic;
using UnityEngine;

public class tempselectatlas : MonoBehaviour {

	public List<UIAtlas> altas;
	public List<UISprite> sprites;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[ContextMenu("select atlas")]
	private void select()
	{
		// Walking backwards keeps each removal from shifting unvisited entries: with three
		// sprites, removing index 2 leaves indices 0 and 1 in place.
		for (int i = sprites.Count - 1; i >= 0 ; i--)
		{
			if (!altas.Contains(sprites[i].atlas))
			{
				sprites.RemoveAt(i);
			}
		}
	}
}
