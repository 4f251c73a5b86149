// Stands in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture) and the UIAtlas, UIFont and UIPanel holders.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public int depth = 0;

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Material mMat;
	[SerializeField] Texture mTex;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	/// <summary>
	/// Shown on screen: enabled, active, and not faded out by its own alpha or by the alpha of a panel above it.
	/// </summary>

	public bool isVisible
	{
		get
		{
			if (!isActiveAndEnabled) return false;
			float a = mColor.a;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel != null) a *= panel.alpha;
			}
			return a > 0.001f;
		}
	}

	public virtual Material material { get { return mMat; } set { mMat = value; } }

	public virtual Texture mainTexture
	{
		get
		{
			if (mTex != null) return mTex;
			Material mat = material;
			return (mat != null) ? mat.mainTexture : null;
		}
		set { mTex = value; }
	}

	/// <summary>
	/// The body is empty in this stub, so calling it changes nothing, unlike NGUI, whose widgets
	/// round their local position and scale to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect () { }
}

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";

	public UIFont font { get { return mFont; } set { mFont = value; } }

	public string text { get { return mText; } set { mText = (value != null) ? value : ""; } }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	[SerializeField] UIFont mReplacement;

	public UIFont replacement { get { return mReplacement; } set { mReplacement = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = (value < 0f) ? 0f : (value > 1f ? 1f : value); }
	}
}
