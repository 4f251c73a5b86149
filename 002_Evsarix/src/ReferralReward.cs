/*
 * The rewards for referred friends: gems, coins or a character.
 */
public enum ReferralReward
{
	Gem_1,
	Gem_5,
	Coin_500,
	Coin_1000,
	cha_6,
	cha_7,
	cha_cos_3,
	cha_10,
	cha_14
}
