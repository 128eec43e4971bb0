/*
 * Reports OK or Cancel through onCallback, and then hides the box; a null callback is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour
{
    public GameObject Rate;
    public GameObject Berry;
    public Text RateText;
    public Text BerryText;
    public Action<MessageBoxEventType> onCallback;

    private void OnEnable()
    {
    }

    void Start ()
    {
    }

    public void OnClickOk()
    {
		onCallback?.Invoke(MessageBoxEventType.eOk);
        gameObject.SetActive(false);
    }

    public void OnClickCancel()
    {
		onCallback?.Invoke(MessageBoxEventType.eCancel);
        gameObject.SetActive(false);
    }
}
