/*
 * Orders characters by how often the player has used them, so sorting CharacterUsage items puts
 * the least used first.
 */
using System;
using UnityEngine;


public class CharacterUsage : IComparable<CharacterUsage> {
	
	public string playerCharacter;


	// Default CompareTo method
	public int CompareTo(CharacterUsage characterUsage)
	{
		// Both counts are read from PlayerData on every comparison, not cached.
		int playerCharacterOccurance = PlayerData.GetNumCharacterUsed( playerCharacter );
		int characterUsageOccurance = PlayerData.GetNumCharacterUsed(characterUsage.playerCharacter);
		if (playerCharacterOccurance > characterUsageOccurance)
		{
			return 1;
		}
		if (playerCharacterOccurance < characterUsageOccurance)
		{
			return -1;
		}
		else {
			return 0;
		}
	}
}
