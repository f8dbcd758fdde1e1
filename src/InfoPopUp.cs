/*
 * Shows a message with optional OK and Cancel buttons. Each button hides the popup first and then
 * runs the callback stored by the last ShowPopup.
 */
using System;
using TMPro;
using UnityEngine;

public class InfoPopUp : MonoBehaviour
{
    
    public TextMeshProUGUI infoPopupText;
    public GameObject okButton;
    public GameObject cancelButton;

    private Action okCallback;
    private Action cancelCallback;

    public void OkButton() 
    {
        gameObject.SetActive(false);
        if(okCallback != null)
            okCallback();
    }

    public void CancelButton()
    {
        gameObject.SetActive(false);
        if (cancelCallback != null)
            cancelCallback();
    }

    public void ShowPopup(string text, Action okCallback, Action cancelCallback)
    {
        this.okCallback = okCallback;
        this.cancelCallback = cancelCallback;
        // A null callback hides its button, so that choice cannot be made.
        okButton.SetActive(okCallback != null);
        cancelButton.SetActive(cancelCallback != null);
        infoPopupText.text = text;
        gameObject.SetActive(true);
    }
}
