/*
 * One look of the road, set in RoadController.roadThemes: the music (a name for
 * AudioContainer.getMusic), the camera background and fog colour, whether the floor shows, the
 * particles the camera carries and the skybox texture. RoadController moves to the next theme
 * through a tunnel and raises OnThemeChangeCompleted with it.
 */
using UnityEngine;

[System.Serializable]
public class RoadTheme
{
	public string themeName;
	public int themeIndex;
	public string BGM;
	public Color backGroundColor;
	public bool needShowFloor;
	public GameObject particlesOnCam;
	public Texture t_skybox;
}
