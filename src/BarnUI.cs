using UnityEngine;

/// <summary>The barn page; holds whether the server allows throwing stored goods away.</summary>
public class BarnUI : MonoBehaviour
{
    public static bool isTrashEnabled = true;
}
