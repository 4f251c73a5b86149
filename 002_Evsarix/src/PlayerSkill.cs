/*
 * The skill a character brings: a magnet, or helmet, shield and boots levels set on purchase.
 */
public enum PlayerSkill
{
	None,
	Magnet,
	Helm2,
	HelmMax,
	Shield2,
	ShieldMax,
	Boots2,
	BootsMax,
	AllMax
}
