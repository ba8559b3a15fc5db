// Stand-in for the in-game log viewer asset (Reporter): it keeps the messages logged through
// Debug.Log while it lives, and OnGUIDraw draws them as labels.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    private readonly List<string> messages = new List<string>();

    private void Awake()
    {
        Engine.Logged += messages.Add;
    }

    private void OnDestroy()
    {
        Engine.Logged -= messages.Add;
    }

    public void OnGUIDraw()
    {
        for (int i = 0; i < messages.Count; i++)
        {
            GUI.Label(new Rect(0, i * 20, Screen.width, 20), messages[i]);
        }
    }
}
