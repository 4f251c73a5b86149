/// <summary>
/// Plain holder for music and sound-effect volumes and their on/off switches.
/// </summary>
public class GameSettingData {
	public float bgmVolume;
	public bool isBGMOn;
	public float sfxVolume;
	public bool isSFXOn;
}
