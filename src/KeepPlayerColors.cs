using UnityEngine;

/// <summary>
/// The player's look and winning pants colour, carried from one scene to the next.
/// </summary>
public class KeepPlayerColors : MonoBehaviour
{
    public static Color skinColor, hairColor, winningPantsColor;
    public static int hairStyle;
}
