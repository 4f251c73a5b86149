/*
 * Two compile-time integer constants for energy packs; the class holds no instance state.
 */
using UnityEngine;

public class RunningGameWrapperConfig {
	public const int ENERGY_PACK = 5;
	public const int ENERGY_PRICE = 500;
}
