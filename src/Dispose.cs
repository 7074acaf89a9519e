using UnityEngine;

/// <summary>
/// On an animal's model: marks it while the animal is being placed.
/// </summary>
public class Dispose : MonoBehaviour
{
    [HideInInspector]
    public bool m_bDispose;

    public bool GetIsDispose()
    {
        return m_bDispose;
    }
}
