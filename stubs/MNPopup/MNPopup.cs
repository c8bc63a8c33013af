// Stand-in for Mobile Native Popups' MNPopup (a native alert): Show prints the title and text and keeps the popup in
// MNPopup.Last; no button is ever pressed.
using System;
using UnityEngine;

public class MNPopup
{
    public static MNPopup Last;

    public string Title { get; private set; }
    public string Message { get; private set; }

    public MNPopup(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public void AddAction(string title, Action callback) { }
    public void AddDismissListener(Action callback) { }

    public void Show()
    {
        Last = this;
        Debug.Log("Popup: " + Title + " | " + Message);
    }
}
