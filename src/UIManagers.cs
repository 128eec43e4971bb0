/*
 * Holds references to the scene's UI panels and message box and shows messages through them.
 * AddMessage logs the text and spawns a popup from a prefab under this object. ShowMessageBox
 * shows either the berry line or the rate line, puts the value in it, stores the callback and
 * makes the box visible.
 */
using System;
using UnityEngine;

public class UIManagers : Singleton<UIManagers>
{
    public GameObject SplashUI;
    public GameObject NickNameUI;
    public GameObject StartUI;
    public GameObject GameUI;
    public MessageBox MessageBox;
    public Vector2 ReferenceResolution = new Vector2(1280, 720);

    // Canvas units per screen pixel.
    public float FixResoutionRation
    {
        // With the default reference width of 1280 on a screen 1920 pixels wide, this gives about
        // 0.667.
        get { return ReferenceResolution.x / Screen.width; }
    }

    public void AddMessage(string msg, MessageType type)
    {
        Debug.Log(msg);
        // The popup destroys itself once its animation has played.
        var popup = Instantiate(Resources.Load<GameObject>("prefab/MessagePopup"), transform);
        popup.GetComponent<MessagePopup>().SetMessage(msg);
    }

    public void ShowMessageBox(string msg, Action<MessageBoxEventType> callback, bool berry, int value)
    {
        MessageBox.Rate.SetActive(!berry);
        MessageBox.Berry.SetActive(berry);
        if (berry)
        {
            MessageBox.BerryText.text = value.ToString();
        }
        else
        {
            MessageBox.RateText.text = value.ToString();
        }
        MessageBox.onCallback = callback;
        MessageBox.gameObject.SetActive(true);
    }
}
