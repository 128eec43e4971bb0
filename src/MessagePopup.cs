/*
 * Shows a message and destroys itself once its Animator's layer 0 state has played through to
 * normalizedTime 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour
{
    public Text MessageText;

    Animator animator;

    void Awake ()
    {
        animator = GetComponent<Animator>();
    }

    void Start ()
    {
        StartCoroutine(coShowView());
    }

    public void SetMessage(string msg)
    {
        MessageText.text = msg;
    }

    IEnumerator coShowView()
    {
        // The first wait gives the Animator a frame to enter its state, so the check does not read
        // a stale state from before playback.
        yield return new WaitForEndOfFrame();
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return new WaitForEndOfFrame();
        }
        Destroy(gameObject);
    }
}
