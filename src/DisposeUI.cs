using UnityEngine;

/// <summary>
/// An animal's info button. It bears the animal's name, which the click hands on.
/// </summary>
public class DisposeUI : MonoBehaviour
{
    void OnClick()
    {
        AnimalManager.instance.AnimalInfoButtonClick(name);
    }
}
