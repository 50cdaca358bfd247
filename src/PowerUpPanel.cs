using UnityEngine;

/// <summary>
/// The in-game power-up panel (GameController.powerUpPanel).
/// </summary>
public class PowerUpPanel : MonoBehaviour
{
}
