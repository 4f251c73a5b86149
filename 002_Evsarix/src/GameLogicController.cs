/*
 * Defines a MonoBehaviour whose Unity Start and Update callbacks have empty bodies.
 */
using UnityEngine;

/// <summary>
/// Game manager.
/// </summary>
public class GameLogicController : MonoBehaviour {
    #region Unity lifecycle

    private void Start() {
    }

    private void Update() {
    }

    #endregion
}
