using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the last pressed of a group of buttons: its image takes the selected colour, the others
/// the normal one.
/// </summary>
public class ButtonSelectionController : MonoBehaviour
{
    public Button[] buttons = new Button[0];
    public Color selectedColor = Color.white;
    public Color normalColor = new Color(1, 1, 1, 0.6f);

    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Button pressed = buttons[i];
            pressed.onClick.AddListener(() =>
            {
                foreach (Button b in buttons)
                {
                    Image image = b.GetComponent<Image>();
                    if (image != null)
                    {
                        image.color = b == pressed ? selectedColor : normalColor;
                    }
                }
            });
        }
    }
}
