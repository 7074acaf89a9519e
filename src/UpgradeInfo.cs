using System;

/// <summary>
/// One tier of an upgrade track: its price, and its value (a multiplier such as 1.5 for
/// COINMULTIPLY, seconds for COINTIME).
/// </summary>
[Serializable]
public class UpgradeInfo
{
    public int m_nCoinPrice;
    public float m_nValue;
}
