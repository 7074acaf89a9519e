using UnityEngine;
using System;

/// <summary>
/// One farm animal under AnimalManager: its model and shadow, breed, step and states, and the
/// placement UI, info button and info popup that belong to it.
/// </summary>
public class AnimalInfo : MonoBehaviour
{
    public enum ANIMATORTYPE
    {
        IDLE,
    }

    public enum DISPOSESTATE
    {
        DISPOSE,//배치 완료
        MADE,//구매 후 배치 중
    }

    //GameObject
    public GameObject m_goChild;
    public GameObject m_goShadow;

    public DateTime m_dCreateDate;

    public AnimalManager.ANIMALSTEP m_eNowStep;
    public AnimalManager.ANIMALTYPE m_eNowType;
    public AnimalManager.ANIMALSTATE m_eNowState;
    public AnimalManager.ANIMALSTATE m_eCureState;
    public AnimalManager.ANIMALSTATE m_eOldState;

    public ANIMATORTYPE m_eOldAniType;
    public ANIMATORTYPE m_eNowAniType;

    public DISPOSESTATE m_eDisposeState;

    //UI, null while closed
    public DisposeUI m_pInfoIcon;
    public GameObject m_pDisposeUI;
    public GameObject m_pAnimalPopupUI;

    public void SetAnimalType(AnimalManager.ANIMALTYPE eType)
    {
        m_eNowType = eType;
    }

    public AnimalManager.ANIMALTYPE GetNowType()
    {
        return m_eNowType;
    }

    public void SetState(AnimalManager.ANIMALSTATE eState)
    {
        m_eOldState = m_eNowState;
        m_eNowState = eState;
    }

    //배치 UI 생성
    public void InitObjectDisposeUI()
    {
        m_pDisposeUI = (GameObject)Instantiate(Resources.Load("Prefabs/DisposeUI"));
        m_pDisposeUI.transform.parent = transform;

        SetDispose(true);
    }

    /// <summary>
    /// Closes the placement UI. True for CANCEL, after which AnimalManager removes the animal.
    /// </summary>
    public bool DeleteDisposeUI(ButtonClick.BUTTONTYPE eType)
    {
        Destroy(m_pDisposeUI);
        m_pDisposeUI = null;
        m_eDisposeState = DISPOSESTATE.DISPOSE;

        SetDispose(false);

        return ButtonClick.BUTTONTYPE.CANCEL == eType;
    }

    //모델의 배치 표시
    private void SetDispose(bool bFlag)
    {
        Dispose pDispose = m_goChild.GetComponent<Dispose>();

        if (null == pDispose)
            pDispose = m_goChild.AddComponent<Dispose>();

        pDispose.m_bDispose = bFlag;
    }

    public void DeleteAnimalUI()
    {
        if (null != m_pDisposeUI)
            DeleteDisposeUI(ButtonClick.BUTTONTYPE.OK);

        if (null != m_pAnimalPopupUI)
            DeleteAnimalPopupUI(ButtonClick.BUTTONTYPE.OK);
    }

    //정보 팝업
    public void SetAnimalInfoPopup()
    {
        m_pAnimalPopupUI = (GameObject)Instantiate(Resources.Load("Prefabs/AnimalInfoPopup"));
        m_pAnimalPopupUI.transform.parent = transform;
    }

    public void DeleteAnimalPopupUI(ButtonClick.BUTTONTYPE eType)
    {
        Destroy(m_pAnimalPopupUI);
        m_pAnimalPopupUI = null;
    }

    //정보 버튼 보이기
    public void SetAnimalUI(bool bFlag)
    {
        if (null != m_pInfoIcon)
            m_pInfoIcon.gameObject.SetActive(bFlag);
    }

    public void SetStateActive(bool bFlag)
    {
        enabled = bFlag;
    }
}
