using UnityEngine;
using System;

/// <summary>
/// One pasture size: its two corners.
/// </summary>
[Serializable]
public class FarmSizeInfo
{
    public Vector3[] m_vLimitValue = new Vector3[2];
}
