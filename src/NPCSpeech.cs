using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A person's speech text; the person's own scripts show it and write into it.
/// </summary>
public class NPCSpeech : MonoBehaviour
{
    public Text mySpeech;
    public bool notSpeaking;
}
