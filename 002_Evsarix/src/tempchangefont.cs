/*
 * Context-menu helper that gives labels without a font the chosen font and clears the font of
 * labels using the one named font; all other labels are untouched.
 */
using UnityEngine;

public class tempchangefont : MonoBehaviour {

	public UILabel[] allLabels;
	
	public UIFont font;
	[ContextMenu("asd")]
	private void changeFont()
	{
		if (allLabels.Length > 0)
		{
			foreach(UILabel eachLB in allLabels)
			{
				if (eachLB.font == null)
					eachLB.font = font;
				else if (eachLB.font.name == "DreamOfMe")
					eachLB.font = null;
			}
		}
	}
}
