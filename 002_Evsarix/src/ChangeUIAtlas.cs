/*
 * Editor context-menu tools that act on every UISprite and UILabel found in the scene. Two of them
 * replace a chosen source atlas or font with a chosen target and log how many objects matched and
 * how many did not. The other two count sprites per atlas name and labels per font name and log
 * each total. Each counting run rebuilds its dictionary from scratch, so the swap tools and the
 * count tools never depend on each other's results.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Inspector pair naming the atlas to look for and the atlas to put in its place.
/// </summary>
[System.Serializable]
public class AtlasClass {
    public UIAtlas from;
    public UIAtlas to;
}

[System.Serializable]
public class FontClass {
    public UIFont from;
    public UIFont to;
}
public class ChangeUIAtlas : MonoBehaviour {

    public AtlasClass atlasClass;
    public FontClass fontClass;
    /// <summary>
    /// Per-name usage counts filled by checkAtlas; they are keyed by asset name, so two atlases
    /// that share a name are counted together.
    /// </summary>
    private Dictionary<string, int> atlasMaps =new Dictionary<string, int>();
    private Dictionary<string, int> fontMaps = new Dictionary<string, int>();

    [ContextMenu("Change Atlas")]
    void changeAtlas()
    {
        UISprite[] allSprite = (UISprite[])UnityEngine.Object.FindObjectsOfType(typeof(UISprite));
        int notUsing =0;
        int using2 = 0;
        Debug.Log("Total Sprite:" + allSprite.Length);
        for(int i =0; i<allSprite.Length;i++)
        {
            
            // Atlases are compared by reference; a sprite with any other atlas, or with none, only
            // raises the not-using count.
            if (allSprite[i].atlas == atlasClass.from)
            {
                allSprite[i].atlas = atlasClass.to;
                using2++;
            }
            else
            {
                notUsing++;
            }
        }

        Debug.Log("Using Target Atlas:" + using2);
        Debug.Log("Not using Target Atlas:" + notUsing);
    }

    [ContextMenu("Change Font")]
    void changeFonts()
    {
        UILabel[] allLabel = (UILabel[])UnityEngine.Object.FindObjectsOfType(typeof(UILabel));
        int notUsing = 0;
        int using2 = 0;
        Debug.Log("Total Font:" + allLabel.Length);
        for (int i = 0; i < allLabel.Length; i++)
        {

            // Uses the same matching rule as the atlas swap, applied to label fonts.
            if (allLabel[i].font == fontClass.from)
            {
                allLabel[i].font = fontClass.to;
                using2++;
            }
            else
            {
                notUsing++;
            }
        }

        Debug.Log("Using Target Font:" + using2);
        Debug.Log("Not using Target Font:" + notUsing);
    }

    [ContextMenu("Checking using Atlas in Scene")]
    void checkAtlas()
    {
        atlasMaps = new Dictionary<string, int>();
        UISprite[] allSprite = (UISprite[])UnityEngine.Object.FindObjectsOfType(typeof(UISprite));
        for (int i = 0; i < allSprite.Length; i++)
        {
            if (allSprite[i].atlas == null)
            {
                continue;
            }
            // The first time a name is seen its count starts at zero, so the increment below makes
            // it 1.
            if (!atlasMaps.ContainsKey(allSprite[i].atlas.name))
            {
                atlasMaps.Add(allSprite[i].atlas.name, 0);
            }
           
            atlasMaps[allSprite[i].atlas.name]++;
            
        }

        foreach(var pair in atlasMaps)
        {
            Debug.Log(pair.Key + " Total:"+pair.Value);
        }
    }
    [ContextMenu("Checking using Font in Scene")]
    void checkFont()
    {
        // The dictionary is replaced rather than reused, so each run reports only the current
        // scene.
        fontMaps = new Dictionary<string, int>();
        UILabel[] allLabel = (UILabel[])UnityEngine.Object.FindObjectsOfType(typeof(UILabel));
        for (int i = 0; i < allLabel.Length; i++)
        {
            if (allLabel[i].font == null)
            {
                continue;
            }
            if (!fontMaps.ContainsKey(allLabel[i].font.name))
            {
                fontMaps.Add(allLabel[i].font.name, 0);
            }

            fontMaps[allLabel[i].font.name]++;

        }

        foreach (var pair in fontMaps)
        {
            Debug.Log(pair.Key + " Total:" + pair.Value);
        }
    }
}
