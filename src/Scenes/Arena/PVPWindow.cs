using UnityEngine;

/// <summary>
/// Holds the two player panels of an arena match.
/// </summary>
public class PVPWindow : MonoBehaviour {
    public PVPPlayerPanel player1;
    public PVPPlayerPanel player2;
}
