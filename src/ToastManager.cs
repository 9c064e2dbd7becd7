/*
 * Shows short messages one at a time from a first-in, first-out queue: addToast enqueues a
 * localized text and, when nothing is on screen, shows it at once; Update counts the time down,
 * and showNext swaps in the next text or hides the toast once the queue is empty.
 */
using System.Collections.Generic;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Short messages at the foot of the screen: queued, each shown for showTime seconds.</summary>
public class ToastManager : MonoBehaviour
{
    private static ToastManager instance;

    public GameObject toastObject;
    public Text toastText;
    public float showTime = 2f;

    private readonly Queue<string> pending = new Queue<string>();
    private float timeLeft;
    private bool showing;

    public static ToastManager Instance
    {
        get
        {
            // With no instance in the scene, the first access creates one on a new GameObject, and
            // its Awake then builds a plain toast object.
            if (instance == null)
            {
                instance = FindObjectOfType<ToastManager>();
                if (instance == null)
                {
                    instance = new GameObject("ToastManager").AddComponent<ToastManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        if (toastObject == null)
        {
            toastObject = new GameObject("Toast");
            toastObject.transform.SetParent(transform, false);
            toastText = toastObject.AddComponent<Text>();
        }
        toastObject.SetActive(false);
    }


    public static string getToastText(TOST_TYPE type)
    {
        switch (type)
        {
            case TOST_TYPE.INTERNET_CHECK:
                return LocalizationManager.Localize("Connection_Error_msg_2");
            case TOST_TYPE.GIFT_ALREADY_SENT:
                return LocalizationManager.Localize("Gift_Already_Sent");
        }
        // Any other type gives an empty string.
        return string.Empty;
    }

    public void addToast(TOST_TYPE type)
    {
        pending.Enqueue(getToastText(type));
        if (!showing)
        {
            showNext();
        }
    }

    void Update()
    {
        if (!showing)
        {
            return;
        }
        // Unscaled time keeps toasts counting down while Time.timeScale is zero.
        timeLeft -= Time.unscaledDeltaTime;
        if (timeLeft <= 0f)
        {
            showNext();
        }
    }

    private void showNext()
    {
        // With the queue empty, showing turns false, so Update stops counting and the next
        // addToast shows its text at once.
        showing = pending.Count > 0;
        if (showing)
        {
            toastText.text = pending.Dequeue();
            timeLeft = showTime;
        }
        toastObject.SetActive(showing);
    }
}
