using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out the sound effects and music by name: a clip of that name, one second long, made on
/// first use and then kept.
/// </summary>
public class AudioContainer
{
	private static Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
	private static Dictionary<string, AudioClip> musics = new Dictionary<string, AudioClip>();

	public static AudioClip getAudioClip(string clipName)
	{
		return getClip(audioClips, clipName);
	}

	public static AudioClip getMusic(string musicName)
	{
		return getClip(musics, musicName);
	}

	private static AudioClip getClip(Dictionary<string, AudioClip> clips, string clipName)
	{
		if (string.IsNullOrEmpty(clipName))
		{
			return null;
		}
		AudioClip clip;
		if (!clips.TryGetValue(clipName, out clip) || clip == null)
		{
			clip = new AudioClip(clipName, 1f);
			clips[clipName] = clip;
		}
		return clip;
	}
}
