using UnityEngine;
using System;

/// <summary>
/// The saved fields of one animal, read back by StageInfoManager for AnimalManager.InitAnimal.
/// </summary>
[Serializable]
public class AnimalInfoData
{
    public AnimalManager.ANIMALSTEP m_eNowStep;
    public AnimalManager.ANIMALTYPE m_eNowType;
    public AnimalManager.ANIMALSTATE m_eNowState;
    public AnimalManager.ANIMALSTATE m_eCureState;
    public AnimalManager.ANIMALSTATE m_eOldState;
    public AnimalInfo.ANIMATORTYPE m_eOldAniType;
    public AnimalInfo.ANIMATORTYPE m_eNowAniType;
    public Vector3 m_vPosition;
    public Vector3 m_vRotation;
    public DateTime m_dCreateDate;
}
