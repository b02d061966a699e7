/*
 * Each frame the step moves onto the button. When the button field has changed, the click listener
 * moves from the old button to the new one, and a click completes the step.
 */
using UnityEngine;
using UnityEngine.UI;

// A tutorial step that points at a button and is learned when that button is clicked.
public class ButtonTut : BaseTut
{
    public Button button;

    Button listenedButton;

    protected override void OnDisable()
    {
        base.OnDisable();
        // The listener is only removed here. The next Update adds it again when the step is shown,
        // because listenedButton is then null.
        Listen(null);
    }

    void Update()
    {
        if (button != listenedButton)
        {
            Listen(button);
        }
        if (button != null)
        {
            PointAt(button);
        }
    }

    protected virtual void PointAt(Button target)
    {
        transform.position = target.transform.position;
    }

    void Listen(Button target)
    {
        if (listenedButton != null)
        {
            listenedButton.onClick.RemoveListener(OnButtonClicked);
        }
        listenedButton = target;
        if (listenedButton != null)
        {
            listenedButton.onClick.AddListener(OnButtonClicked);
        }
    }

    void OnButtonClicked()
    {
        CompleteTut();
    }
}
