/*
 * A dialog that only opens and closes: Show opens it, and its close button calls Hide.
 */
using UnityEngine.UI;

public class PopupInfinityModeIntroduce : Dialog<PopupInfinityModeIntroduce>
{
    public Button buttonClose;

    void Start()
    {
        buttonClose.onClick.AddListener(Hide);
    }

    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }
}
