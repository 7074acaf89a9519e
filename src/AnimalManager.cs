/*
 * Keeps the single farm-wide list of AnimalInfo holders and builds each animal from Resources
 * prefabs: a holder parented under m_goThis, a model child picked by stage, growth step and breed,
 * and a shadow scaled by step. Animals enter through InitAnimal() for a fresh start,
 * InitAnimal(list) for saved data, or AddAnimal for a purchase, and leave through SellDeleteAnimal
 * or DisposePopupMessage. AddAnimal, GetAnimalLimitCheck and SetAnimalUI read m_lpAnimal without a
 * null check, so one of the InitAnimal overloads has to run first. Other scripts find animals by
 * their GameObject names, which the creation paths assign. PlayTimeCoin pays coins per living
 * animal, scaled by the coin upgrade level held in UpgradeManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour that acts as a scene singleton through the static instance property.
/// </summary>
public class AnimalManager : MonoBehaviour
{
    //싱글톤 선언
    private static AnimalManager _instance;
    /// <summary>
    /// Null until the first AnimalManager's Start has run, so scripts that read it from their own
    /// Awake see null.
    /// </summary>
    public static AnimalManager instance { get { return _instance; } }

    /// <summary>
    /// The int value of a step is used directly as an index: STEP1 is 0 and STEP5 is 4 in
    /// m_anGetPlayCoinValue, and the step also picks the shadow scale and the model path.
    /// </summary>
    public enum ANIMALSTEP
    {
        STEP1,//새끼 단계
        STEP2,
        STEP3,
        STEP4,
        STEP5, //어른 단계
    }

    /// <summary>
    /// PlayTimeCoin pays nothing to animals in CURE or DIE, and InitAnimal(list) forces DIE on
    /// animals older than m_nLimitDay.
    /// </summary>
    public enum ANIMALSTATE
    {
        START = 0,//처음 시작하기 전
        GROWING,//성장중일 때        
        GROWINGPREY,//성장 하는 동안 먹이 모자름
        GROWINGLOVE,//성장 하는 동안 잘 쓰다듬지 않았을 때
        GROWINGGROWTH,//성장 하는 동안 성장 촉진제 2배 사용 했을 때
        PROCESSING,//성장 완료 후 진행 중일 때
        PROCESSINGWATER,//성장 완료 후 물이 없어서 병 걸렸을 때
        PROCESSINGPREY,//성장 완료 후 먹이 없어서 병 걸렸을 때
        PROCESSINGSPAWN,//성장 완료 후 새끼 낳을 수 있는 상태일 때
        CURE,//병 걸렸을 때
        DIE,//죽었을 때
    }

    /// <summary>
    /// The type chooses the model variant in AddAnimal and GetResourcesFileName, and at STEP5 it
    /// shifts the coin table index in PlayTimeCoin, where its int value (TYPE1 = 0 to TYPE7 = 6) is
    /// added in stage 2.
    /// </summary>
    public enum ANIMALTYPE
    {
        TYPE1,//랜덤 동물
        TYPE2,//순종1
        TYPE3,//순종2
        TYPE4,//순종3
        TYPE5,//교배1
        TYPE6,//교배2
        TYPE7,//교배3
    }

    //GameObject
    public GameObject m_goThis;

    //List
    private List<AnimalInfo> m_lpAnimal;

    //HideInspector
    [HideInInspector]
    public int m_nBuyAnimalPrice;
    /// <summary>
    /// AddAnimal refuses once Count reaches this cap, so with the default of 30 the 31st purchase
    /// opens the farm-full popup instead.
    /// </summary>
    [HideInInspector]
    public int m_nLimitCount = 30;

    //int
    public int m_nCreateCount = 1;
    public AnimalLevelInfo[] m_pAnimalData;
    /// <summary>
    /// Whole days an animal may live. With 7, an animal loaded 8 or more full days after its
    /// creation time is set to DIE.
    /// </summary>
    public int m_nLimitDay;
    /// <summary>
    /// Indexed by step for STEP1 to STEP4. At STEP5 the index reaches 6 in stage 1 (TYPE5 to TYPE7)
    /// and up to 4 plus the type's int value in stage 2, so 10 for TYPE7.
    /// </summary>
    public int[] m_anGetPlayCoinValue;

    //float
    public float m_fInitAnimalPosXMin;
    /// <summary>
    /// Together with the X minimum, these bound the random local x and z of each starting model in
    /// InitAnimal(); AddAnimal uses fixed ranges and AnimalRelocation uses the farm limits instead.
    /// </summary>
    public float m_fInitAnimalPosXMax;
    public float m_fInitAnimalPosZMin;
    public float m_fInitAnimalPosZMax;

    //private
    private float m_fShadowScale = 1.5f;

    /// <summary>
    /// Private and only ever incremented, in AddAnimal. Because a sale frees a list index that a
    /// later purchase reuses, this counter is what keeps AddAnimal names distinct.
    /// </summary>
    private int m_nAddCount;

    //Start
    void Start()
    {
        // The first manager to start becomes the singleton; any later copy destroys its whole
        // GameObject at once.
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }

    //기본 동물 생성
    public void InitAnimal()
    {
        // Every starting animal is a TYPE1 animal.
        AnimalManager.ANIMALTYPE eCreateType = AnimalManager.ANIMALTYPE.TYPE1;
        
        //동물 리스트 생성
        if (m_lpAnimal == null)
        {
            // The list is made only when it is still null, so a second call to either InitAnimal
            // overload does nothing.
            m_lpAnimal = new List<AnimalInfo>();

            //동물 생성
            for (int i = 0; i < m_nCreateCount; i++)
            {
                // Instantiates the holder prefab and keeps its AnimalInfo component; if the prefab
                // has no such component the entry is null and is caught below.
                m_lpAnimal.Add(((GameObject)Instantiate(Resources.Load("Animal/AnimalInfo"))).GetComponent<AnimalInfo>());

                // Returns at once, so no animals after this index are made.
                if (null == m_lpAnimal[i])
                {
                    Debug.Log("m_pAnimalTest : Null");
                    return;
                }

                // Names are "AnimalInfo" plus the index. SellDeleteAnimal and
                // AnimalInfoButtonClick find animals by this name.
                m_lpAnimal[i].name = "AnimalInfo" + i;
                // The holder sits at the origin of m_goThis; the random placement is applied to
                // the model child, relative to the holder.
                m_lpAnimal[i].transform.parent = m_goThis.transform;
                m_lpAnimal[i].transform.localPosition = Vector3.zero;

                //생성
                if (null != StageInfoManager.instance)
                {
                    // Only STAGELEVEL1 and STAGELEVEL2 create a model. Any other stage, or a
                    // missing StageInfoManager, leaves m_goChild null and the check below ends
                    // creation.
                    switch (StageInfoManager.instance.m_eStageLevelType)
                    {
                        case StageInfoManager.STAGELEVEL.STAGELEVEL1:
                            m_lpAnimal[i].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage1/Step2_1"));
                            m_lpAnimal[i].SetAnimalType(eCreateType);
                            break;
                        case StageInfoManager.STAGELEVEL.STAGELEVEL2:
                            m_lpAnimal[i].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage2/Step2_1"));
                            m_lpAnimal[i].SetAnimalType(eCreateType);
                            break;
                    }
                }

                // Without a model there is nothing to name, place or shade, so creation stops
                // here.
                if (null == m_lpAnimal[i].m_goChild)
                {
                    Debug.Log("m_pAnimalTest.m_goChild : Null");
                    return;
                }


                //이름설정

                m_lpAnimal[i].m_goChild.name = m_lpAnimal[i].GetNowType().ToString();
                // Parenting the model to the holder means destroying the holder later also removes
                // the model and its shadow.
                m_lpAnimal[i].m_goChild.transform.parent = m_lpAnimal[i].transform;

                //위치 설정
                m_lpAnimal[i].m_goChild.transform.localPosition = new Vector3(UnityEngine.Random.Range(m_fInitAnimalPosXMin, m_fInitAnimalPosXMax), 0, UnityEngine.Random.Range(m_fInitAnimalPosZMin, m_fInitAnimalPosZMax));

                //rotation설정
                float fRotation = UnityEngine.Random.Range(0f, 360f);

                // Only the y axis is rotated, so the model stays upright and faces a random
                // direction.
                m_lpAnimal[i].m_goChild.transform.localEulerAngles = new Vector3(0,fRotation,0);

                //생성시간
                m_lpAnimal[i].m_dCreateDate = System.DateTime.Now;

                //그림자
                m_lpAnimal[i].m_goShadow = GameObject.Instantiate(EffectManager.instance.m_goObjectShadow);

                // New animals start at STEP2, which gives a shadow scale of 3 in the switch below.
                m_lpAnimal[i].m_eNowStep = ANIMALSTEP.STEP2;

                // Shadow scale by step: STEP1 and STEP2 give 3, STEP3 gives 3.5, STEP4 gives 3.9,
                // STEP5 gives 4.3. Every step is listed, so the shared m_fShadowScale field is
                // always overwritten for this animal.
                switch (m_lpAnimal[i].m_eNowStep)
                {
                    case ANIMALSTEP.STEP1:
                        m_fShadowScale = 3f;
                        break;
                    case ANIMALSTEP.STEP2:
                        m_fShadowScale = 3f;
                        break;
                    case ANIMALSTEP.STEP3:
                        m_fShadowScale = 3.5f;
                        break;
                    case ANIMALSTEP.STEP4:
                        m_fShadowScale = 3.9f;
                        break;
                    case ANIMALSTEP.STEP5:
                        m_fShadowScale = 4.3f;
                        break;
                }


                // The shadow is a child of the model, so it follows the model when it is moved or
                // relocated.
                m_lpAnimal[i].m_goShadow.transform.parent = m_lpAnimal[i].m_goChild.transform;
                m_lpAnimal[i].m_goShadow.transform.localPosition = new Vector3(0.1f,0.1f,0.4f);
                // For a STEP2 animal the shadow is scaled to 3 on every axis.
                m_lpAnimal[i].m_goShadow.transform.localScale = Vector3.one * m_fShadowScale;
            }
        }
    }

    //기본 동물 생성
    public void InitAnimal(List<AnimalInfoData> lpData)
    {
        //동물 리스트 생성
        if (m_lpAnimal == null)
        {
            // Rebuilds the list from saved entries, one holder per entry in lpData order, again
            // only when no list exists yet.
            m_lpAnimal = new List<AnimalInfo>();

            //동물 생성
            for (int i = 0; i < lpData.Count; i++)
            {
                // Same holder prefab as the fresh start; the list index becomes part of the name
                // as before.
                m_lpAnimal.Add(((GameObject)Instantiate(Resources.Load("Animal/AnimalInfo"))).GetComponent<AnimalInfo>());

                if (null == m_lpAnimal[i])
                {
                    // Unlike the other paths, this stops without a log message.
                    return;
                }

                // Loaded animals get the same "AnimalInfo" plus index names as fresh ones, so
                // saved order decides the names.
                m_lpAnimal[i].name = "AnimalInfo" + i;
                m_lpAnimal[i].transform.parent = m_goThis.transform;
                m_lpAnimal[i].transform.localPosition = Vector3.zero;

                //생성
                m_lpAnimal[i].m_goChild = (GameObject)Instantiate(Resources.Load(GetResourcesFileName(lpData[i])));


                // The saved step, type, states and animation types are copied straight into the
                // fields; SetAnimalType is not called on this path.
                m_lpAnimal[i].m_eNowStep = lpData[i].m_eNowStep;

                m_lpAnimal[i].m_eNowType = lpData[i].m_eNowType;

                //현재 상태 넣어줌
                m_lpAnimal[i].m_eNowState = lpData[i].m_eNowState;

                //병 상태 넣어줌
                m_lpAnimal[i].m_eCureState = lpData[i].m_eCureState;

                m_lpAnimal[i].m_eOldState = lpData[i].m_eOldState;

                m_lpAnimal[i].m_eOldAniType = lpData[i].m_eOldAniType;
                m_lpAnimal[i].m_eNowAniType = lpData[i].m_eNowAniType;
               
                // GetResourcesFileName always returns a path, but if no prefab exists there the
                // model is null and loading stops at this entry.
                if (null == m_lpAnimal[i].m_goChild)
                {
                    Debug.Log("m_pAnimalTest.m_goChild : Null");
                    return;
                }


                //이름설정
                m_lpAnimal[i].m_goChild.name = m_lpAnimal[i].GetNowType().ToString();
                // Parented before the saved position and rotation are applied, so both are read as
                // local to the holder.
                m_lpAnimal[i].m_goChild.transform.parent = m_lpAnimal[i].transform;

                //위치 설정
                m_lpAnimal[i].m_goChild.transform.localPosition = lpData[i].m_vPosition;

                //rotation설정
                m_lpAnimal[i].m_goChild.transform.localEulerAngles = lpData[i].m_vRotation;

                //생성시간
                m_lpAnimal[i].m_dCreateDate = lpData[i].m_dCreateDate;

                    // Age is measured from the saved creation time to the current local time.
                    DateTime now = System.DateTime.Now;
                    TimeSpan span = now - m_lpAnimal[i].m_dCreateDate;

                    // TimeSpan.Days counts only whole days: with a limit of 3, an age of 3 days 23
                    // hours gives 3 and lives, while 4 days 1 hour gives 4 and dies.
                    if (span.Days > instance.m_nLimitDay)
                    {
                        m_lpAnimal[i].SetState(ANIMALSTATE.DIE);
                    }
                //그림자
                m_lpAnimal[i].m_goShadow = GameObject.Instantiate(EffectManager.instance.m_goObjectShadow);

                // Same step-to-scale table as in InitAnimal(), now using the saved step, so a
                // loaded STEP5 animal gets a shadow of 4.3.
                switch (m_lpAnimal[i].m_eNowStep)
                {
                    case ANIMALSTEP.STEP1:
                        m_fShadowScale = 3f;
                        break;
                    case ANIMALSTEP.STEP2:
                        m_fShadowScale = 3f;
                        break;
                    case ANIMALSTEP.STEP3:
                        m_fShadowScale = 3.5f;
                        break;
                    case ANIMALSTEP.STEP4:
                        m_fShadowScale = 3.9f;
                        break;
                    case ANIMALSTEP.STEP5:
                        m_fShadowScale = 4.3f;
                        break;
                }

                // The shadow follows the same parent, offset and scale rules as a fresh animal.
                m_lpAnimal[i].m_goShadow.transform.parent = m_lpAnimal[i].m_goChild.transform;
                m_lpAnimal[i].m_goShadow.transform.localPosition = new Vector3(0.1f, 0.1f, 0.4f);
                m_lpAnimal[i].m_goShadow.transform.localScale = Vector3.one * m_fShadowScale;
            }
        }


    }

    void Update()
    {
    }

    //애니멀 데이터 받아오기
    public List<AnimalInfo> GetAnimalData()
    {
        // Returns the manager's own list, not a copy, so a caller that adds or removes entries
        // changes the farm directly; it is null until an InitAnimal overload has run.
        return m_lpAnimal;
    }

    public bool GetAnimalLimitCheck()
    {
        // True when the farm is at or above the cap, the same test AddAnimal uses before buying.
        if (m_lpAnimal.Count >= m_nLimitCount)
            return true;

        return false;
    }
    
    //애니멀 추가하기
    public void AddAnimal(ANIMALTYPE eCreateType)
    {
        // A full farm shows the farm-full popup and creates nothing, so no coins are taken.
        if (m_lpAnimal.Count >= m_nLimitCount)
        {
            PopupManager.instance.SetPopupType(PopupManager.POPUPTYPE.FARMFULLPOPUP);
            return;
        }

        // The new animal's index is the count before Add, so nAnimalIndex always points at the
        // appended entry.
        int nAnimalIndex = m_lpAnimal.Count;

        //생성
        m_lpAnimal.Add(((GameObject)Instantiate(Resources.Load("Animal/AnimalInfo"))).GetComponent<AnimalInfo>());

        // The holder is already in the list here, so this return leaves its null entry behind.
        if (null == m_lpAnimal[nAnimalIndex])
        {
            Debug.Log("m_pAnimalTest : Null");
            return;
        }

        // Incremented before the model check, so a purchase that fails for lack of a model still
        // uses up a number.
        m_nAddCount = m_nAddCount + 1;

        // For example, a 5th animal with m_nAddCount = 2 is named "AnimalInfo4_2Add". The "Add"
        // suffix keeps it from matching names made at start-up.
        m_lpAnimal[nAnimalIndex].name = "AnimalInfo" + nAnimalIndex + "_" + m_nAddCount + "Add";
        m_lpAnimal[nAnimalIndex].transform.parent = m_goThis.transform;
        m_lpAnimal[nAnimalIndex].transform.localPosition = Vector3.zero;

        //생성
        if (null != StageInfoManager.instance)
        {
            // Model by stage and breed. Stage 1: TYPE1 and TYPE5 use Step2_1, TYPE2 uses Step2_2,
            // TYPE3 and TYPE4 use Step2_3. Stage 2: TYPE1 and TYPE3 use Step2_1, TYPE2, TYPE4 and
            // TYPE5 use Step2_2. These match the STEP2 branches of GetResourcesFileName, so a
            // saved animal reloads with the same model.
            switch (StageInfoManager.instance.m_eStageLevelType)
            {
                case StageInfoManager.STAGELEVEL.STAGELEVEL1:
                    if (eCreateType == ANIMALTYPE.TYPE1 || eCreateType == ANIMALTYPE.TYPE5)
                    {
                        m_lpAnimal[nAnimalIndex].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage1/Step2_1"));
                    }
                    else if (eCreateType == ANIMALTYPE.TYPE2)
                    {
                        m_lpAnimal[nAnimalIndex].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage1/Step2_2"));
                    }
                    else if (eCreateType == ANIMALTYPE.TYPE3 || eCreateType == ANIMALTYPE.TYPE4)
                    {
                        m_lpAnimal[nAnimalIndex].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage1/Step2_3"));
                    }

                    // SetAnimalType runs even when no branch matched, such as TYPE6 or TYPE7; the
                    // holder is then removed below.
                    m_lpAnimal[nAnimalIndex].SetAnimalType(eCreateType);
                    break;
                case StageInfoManager.STAGELEVEL.STAGELEVEL2:
                    if (eCreateType == ANIMALTYPE.TYPE1 || eCreateType == ANIMALTYPE.TYPE3)
                    {
                        m_lpAnimal[nAnimalIndex].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage2/Step2_1"));
                    }
                    else if (eCreateType == ANIMALTYPE.TYPE2 || eCreateType == ANIMALTYPE.TYPE4 || eCreateType == ANIMALTYPE.TYPE5)
                    {
                        m_lpAnimal[nAnimalIndex].m_goChild = (GameObject)Instantiate(Resources.Load("Animal/Stage2/Step2_2"));
                    }
                    m_lpAnimal[nAnimalIndex].SetAnimalType(eCreateType);
                    break;
            }
        }

        if (null == m_lpAnimal[nAnimalIndex].m_goChild)
        {
            Debug.Log("m_pAnimalTest.m_goChild : Null");
            // A breed with no model for this stage is not bought: the holder goes and no coins
            // are taken.
            Destroy(m_lpAnimal[nAnimalIndex].gameObject);
            // Removing by index drops the just-added entry and restores the list count; Destroy
            // itself takes effect only at the end of the frame.
            m_lpAnimal.RemoveAt(nAnimalIndex);
            return;
        }

        // Coins are taken once the animal has its model.
        PlayerManager.instance.SetPoint(-m_nBuyAnimalPrice);

        //이름설정
        m_lpAnimal[nAnimalIndex].m_goChild.name = m_lpAnimal[nAnimalIndex].GetNowType().ToString();
        // The model becomes a child of the holder before its position is set, so the random range
        // below is local to the holder.
        m_lpAnimal[nAnimalIndex].m_goChild.transform.parent = m_lpAnimal[nAnimalIndex].transform;

        //위치 설정
        m_lpAnimal[nAnimalIndex].m_goChild.transform.localPosition = new Vector3(UnityEngine.Random.Range(0f, -7f), 0, UnityEngine.Random.Range(15f, 22f));

        //rotation설정
        float fRotation = UnityEngine.Random.Range(0f, 360f);

        //Effect
        GameObject goEffect = GameObject.Instantiate(EffectManager.instance.GetEffectType(EffectManager.EFFECTTYPE.ANIMALARRAGEMENT));
        // The placement effect is a child of the model, raised 0.1 on y, so it appears where the
        // animal lands.
        goEffect.transform.parent = m_lpAnimal[nAnimalIndex].m_goChild.transform;
        goEffect.transform.localPosition = new Vector3(0, 0.1f, 0);

        // The effect removes itself after 3 seconds; nothing else keeps a reference to it.
        Destroy(goEffect, 3);

        // The random yaw drawn above is applied only now, after the effect is attached; the
        // effect's offset is on the y axis, so the turn does not move it.
        m_lpAnimal[nAnimalIndex].m_goChild.transform.localEulerAngles = new Vector3(0, fRotation, 0);

        //동물 제거 단계 강제 설정
        m_lpAnimal[nAnimalIndex].m_eDisposeState = AnimalInfo.DISPOSESTATE.MADE;

        //생성시간
        m_lpAnimal[nAnimalIndex].m_dCreateDate = System.DateTime.Now;


        // A bought animal always starts at STEP2, whatever its breed.
        m_lpAnimal[nAnimalIndex].m_eNowStep = ANIMALSTEP.STEP2;

        // Same step-to-scale table as the start-up path; for a new STEP2 animal it yields 3.
        switch (m_lpAnimal[nAnimalIndex].m_eNowStep)
        {
            case ANIMALSTEP.STEP1:
                m_fShadowScale = 3f;
                break;
            case ANIMALSTEP.STEP2:
                m_fShadowScale = 3f;
                break;
            case ANIMALSTEP.STEP3:
                m_fShadowScale = 3.5f;
                break;
            case ANIMALSTEP.STEP4:
                m_fShadowScale = 3.9f;
                break;
            case ANIMALSTEP.STEP5:
                m_fShadowScale = 4.3f;
                break;
        }


        //그림자 생성
        m_lpAnimal[nAnimalIndex].m_goShadow = GameObject.Instantiate(EffectManager.instance.m_goObjectShadow);
        // The shadow is attached to the model with the same offset and scale rules used in both
        // InitAnimal overloads.
        m_lpAnimal[nAnimalIndex].m_goShadow.transform.parent = m_lpAnimal[nAnimalIndex].m_goChild.transform;
        m_lpAnimal[nAnimalIndex].m_goShadow.transform.localPosition = new Vector3(0.1f, 0.1f, 0.4f);
        m_lpAnimal[nAnimalIndex].m_goShadow.transform.localScale = Vector3.one * m_fShadowScale;


        //옵션창 및 UI 생성 및 제거 부분
        m_lpAnimal[nAnimalIndex].InitObjectDisposeUI();

        // Refreshes the store list only when a store screen exists.
        if (null != StoreTempUI.instance)
        {
            StoreTempUI.instance.ClickListMenu();
        }

        //정보 버튼 생성
        GameObject pObjectInfoDia = (GameObject)Instantiate(Resources.Load("Prefabs/AnimalInfoButton"));

        // The info button takes the holder's exact name, the same string AnimalInfoButtonClick
        // compares against.
        pObjectInfoDia.name = m_lpAnimal[nAnimalIndex].name;

        // The button is kept on the animal as a DisposeUI and starts hidden.
        m_lpAnimal[nAnimalIndex].m_pInfoIcon = pObjectInfoDia.GetComponent<DisposeUI>();
        m_lpAnimal[nAnimalIndex].m_pInfoIcon.gameObject.SetActive(false);
    }

    //동물 제거하기
    public void SellDeleteAnimal(string sName, int nCoin)
    {
        //같은 이름 찾고 삭제
        for (int i = 0; i < m_lpAnimal.Count; i++)
        {
            // Matches on the holder's GameObject name; only the first match is sold, because the
            // method returns after it.
            if (m_lpAnimal[i].name == sName)
            {
                Debug.Log("Delete");

                if (null != PlayerManager.instance)
                {
                    // nCoin is added as given, so the caller decides the sale price.
                    PlayerManager.instance.SetPoint(nCoin);
                }
                else
                {
                    Debug.Log("PlayerManager.instance : Null");
                }

                // The sell effect is a root object, so setting its localPosition puts it at the
                // model's world position.
                GameObject goEffect = Instantiate(EffectManager.instance.GetEffectType(EffectManager.EFFECTTYPE.ANIMALSELL));

                goEffect.transform.localPosition = GetSelectAnimalInfo(i).m_goChild.transform.position;
                // Raises the effect 0.1 above the model's world position, keeping x and z.
                goEffect.transform.localPosition = new Vector3(goEffect.transform.localPosition.x, goEffect.transform.localPosition.y + 0.1f, goEffect.transform.localPosition.z);

                // The effect removes itself after 3 seconds.
                Destroy(goEffect, 3f);

                // The animal's own UI is cleared before its objects are destroyed.
                GetSelectAnimalInfo(i).DeleteAnimalUI();

                // The info button is not a child of the animal, so it has to be destroyed
                // separately. Only a bought animal has one.
                if (null != GetSelectAnimalInfo(i).m_pInfoIcon)
                    Destroy(GetSelectAnimalInfo(i).m_pInfoIcon.gameObject);
                // Destroying the holder also takes the model and its shadow, which are its
                // children.
                Destroy(GetSelectAnimalInfo(i).gameObject);

                // Remove is given entry i itself, so the sold animal leaves the list in the same
                // call.
                m_lpAnimal.Remove(GetSelectAnimalInfo(i));

                return;
            }
        }
    }

    //마지막 동물 움직이기
    public void AddLastAnimalMove(Vector3 v)
    {
        // Reads the newest entry; after a successful AddAnimal that is the animal just bought.
        // With an empty list the index is -1 and the indexer throws ArgumentOutOfRangeException.
        int nAnimalIndex = m_lpAnimal.Count-1;

        // Sets the model's world position, not its local one.
        m_lpAnimal[nAnimalIndex].m_goChild.transform.position = v;
    }

    //마지막 동물 데이터 가져오기
   public AnimalInfo AddLastAnimalInfo()
    {
        // Same last-entry rule as AddLastAnimalMove, including the exception on an empty list.
        int nAnimalIndex = m_lpAnimal.Count-1;

        return m_lpAnimal[nAnimalIndex];
    }

    //동물 데이터 받아오기
    public AnimalInfo GetSelectAnimalInfo(int nIndex)
    {
        // A null entry is only logged; the null is still returned to the caller.
        if (m_lpAnimal[nIndex] == null)
            Debug.Log("m_lpAnimal[nIndex] : Null");

        return m_lpAnimal[nIndex];
    }
    //동물 데이터 받아오기
    public AnimalInfo GetSelectAnimalInfo(string sName)
    {
        // Stays 0 when no child has the name, so an unknown name returns the first animal.
        int nIndex = 0;

        // Searches m_goThis's children rather than the list and uses the child index as a list
        // index, so child order and list order have to agree for the right animal to come back.
        for (int i = 0; i < m_goThis.transform.childCount; i++)
        {
            if (sName == m_goThis.transform.GetChild(i).name)
            {
                nIndex = i;
                break;
            }
        }

        return m_lpAnimal[nIndex];
    }

    //동물 제거 모드인가?
    public bool GetDisposeModeCheck()
    {
        // True as soon as any animal has placement UI open; a null or empty list gives false.
        if (m_lpAnimal != null)
        {
            if (0 < m_lpAnimal.Count)
            {
                for (int i = 0; i < m_lpAnimal.Count; i++)
                {
                    if (m_lpAnimal[i].m_pDisposeUI != null)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //Dispose제거하기
    public void DisposePopupMessage(ButtonClick.BUTTONTYPE eType)
    {
        if (m_lpAnimal != null)
        {
            if (0 < m_lpAnimal.Count)
            {
                for (int i = 0; i < m_lpAnimal.Count; i++)
                {
                    // Only the first animal with placement UI open gets the button; the loop stops
                    // after it whatever the outcome.
                    if (m_lpAnimal[i].m_pDisposeUI != null)
                    {
                        // When DeleteDisposeUI returns true, the removed animal is entry i, the
                        // one whose placement UI this was.
                        if (m_lpAnimal[i].DeleteDisposeUI(eType))
                        {
                            //동물 제거
                            GetSelectAnimalInfo(i).DeleteAnimalUI();

                            // Its info button, made by AddAnimal beside it, goes with it.
                            Destroy(GetSelectAnimalInfo(i).m_pInfoIcon.gameObject);
                            Destroy(GetSelectAnimalInfo(i).gameObject);
                            m_lpAnimal.Remove(GetSelectAnimalInfo(i));
                        }

                        // Breaking here also keeps the loop from indexing past an entry it may
                        // have just removed.
                        break;
                    }
                }
            }
        }
    }

    //Animal 제시어
    public void AnimalPopupDelete(ButtonClick.BUTTONTYPE eType)
    {
        // Passes the button to the first animal with a popup open and stops, so at most one popup
        // is handled per call.
        if (m_lpAnimal != null)
        {
            if (0 < m_lpAnimal.Count)
            {
                for (int i = 0; i < m_lpAnimal.Count; i++)
                {
                    if (m_lpAnimal[i].m_pAnimalPopupUI != null)
                    {
                        m_lpAnimal[i].DeleteAnimalPopupUI(eType);

                            break;
                    }
                }
            }
        }
    }
    //Dispose 상태 체크하기
    public bool CheckDisposeisDispose()
    {
        // True if any model carries a Dispose component that reports it is being placed; models
        // without the component, or a missing model, are skipped.
        if (m_lpAnimal != null)
        {
            if (0 < m_lpAnimal.Count)
            {
                for (int i = 0; i < m_lpAnimal.Count; i++)
                {
                    if (m_lpAnimal[i].m_goChild != null &&
                        m_lpAnimal[i].m_goChild.GetComponent<Dispose>() != null)
                    {
                        if (m_lpAnimal[i].m_goChild.GetComponent<Dispose>().GetIsDispose())
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Shows or hides the UI of every animal, skipping null entries.
    /// </summary>
    public void SetAnimalUI(bool bFlag)
    {
        for (int i = 0; i < m_lpAnimal.Count; i++)
        {
            if (null != m_lpAnimal[i])
            {
                m_lpAnimal[i].SetAnimalUI(bFlag);
            }
        }
    }

    /// <summary>
    /// Builds the model prefab path from the stage, step and type in saved data.
    /// </summary>
    private string GetResourcesFileName(AnimalInfoData pData)
    {
        // This default is what comes back for STEP1, for a type with no branch such as TYPE6 or
        // TYPE7, for stages other than 1 and 2, and when no StageInfoManager exists.
        string sName = "Animal/Stage1/Step1";

        if (null != StageInfoManager.instance)
        {   
            //Stage1
            if (StageInfoManager.instance.m_eStageLevelType == StageInfoManager.STAGELEVEL.STAGELEVEL1)
            {
                // Stage 1: STEP2 to STEP4 share three variants (TYPE1 and TYPE5 use _1, TYPE2 uses
                // _2, TYPE3 and TYPE4 use _3), while STEP5 has its own model for each of TYPE1 to
                // TYPE5.
                switch (pData.m_eNowStep)
                {
                    case ANIMALSTEP.STEP1:                        
                        break;
                    case ANIMALSTEP.STEP2:
                        if(pData.m_eNowType == ANIMALTYPE.TYPE1 || pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage1/Step2_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2)
                        {
                            sName = "Animal/Stage1/Step2_2";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE3 || pData.m_eNowType == ANIMALTYPE.TYPE4)
                        {
                            sName = "Animal/Stage1/Step2_3";
                        }
                        break;
                    case ANIMALSTEP.STEP3:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1 || pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage1/Step3_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2)
                        {
                            sName = "Animal/Stage1/Step3_2";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE3 || pData.m_eNowType == ANIMALTYPE.TYPE4)
                        {
                            sName = "Animal/Stage1/Step3_3";
                        }
                        break;
                    case ANIMALSTEP.STEP4:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1 || pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage1/Step4_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2)
                        {
                            sName = "Animal/Stage1/Step4_2";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE3 || pData.m_eNowType == ANIMALTYPE.TYPE4)
                        {
                            sName = "Animal/Stage1/Step4_3";
                        }
                        break;
                    case ANIMALSTEP.STEP5:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1)
                        {
                            sName = "Animal/Stage1/Step5_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2)
                        {
                            sName = "Animal/Stage1/Step5_2";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE3)
                        {
                            sName = "Animal/Stage1/Step5_3";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE4)
                        {
                            sName = "Animal/Stage1/Step5_4";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage1/Step5_5";
                        }
                        break;
                }
            }
            else if (StageInfoManager.instance.m_eStageLevelType == StageInfoManager.STAGELEVEL.STAGELEVEL2)
            {
                // Stage 2: for example, STEP4 with TYPE5 gives "Animal/Stage2/Step4_3", and STEP3
                // with TYPE3 gives "Animal/Stage2/Step3_1".
                switch (pData.m_eNowStep)
                {
                    case ANIMALSTEP.STEP1:
                        break;
                    case ANIMALSTEP.STEP2:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1 || pData.m_eNowType == ANIMALTYPE.TYPE3)
                        {
                            sName = "Animal/Stage2/Step2_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2 || pData.m_eNowType == ANIMALTYPE.TYPE4 || pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage2/Step2_2";
                        }
                        break;
                    case ANIMALSTEP.STEP3:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1 || pData.m_eNowType == ANIMALTYPE.TYPE3)
                        {
                            sName = "Animal/Stage2/Step3_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2 || pData.m_eNowType == ANIMALTYPE.TYPE4 || pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage2/Step3_2";
                        }
                        break;
                    case ANIMALSTEP.STEP4:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1 || pData.m_eNowType == ANIMALTYPE.TYPE3)
                        {
                            sName = "Animal/Stage2/Step4_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2)
                        {
                            sName = "Animal/Stage2/Step4_2";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE4 || pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage2/Step4_3";
                        }
                        break;
                    case ANIMALSTEP.STEP5:
                        if (pData.m_eNowType == ANIMALTYPE.TYPE1)
                        {
                            sName = "Animal/Stage2/Step5_1";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE2)
                        {
                            sName = "Animal/Stage2/Step5_2";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE3)
                        {
                            sName = "Animal/Stage2/Step5_3";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE4)
                        {
                            sName = "Animal/Stage2/Step5_4";
                        }
                        else if (pData.m_eNowType == ANIMALTYPE.TYPE5)
                        {
                            sName = "Animal/Stage2/Step5_5";
                        }
                        break;
                }
            }
        }

        return sName;
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Pays every living animal separately: it reads the coin table by step, scales it by the
    /// current coin upgrade, adds the result to the player's points and shows a coin effect at the
    /// animal.
    /// </summary>
    public void PlayTimeCoin()
    {
        int nAddCoin = 0;

        if (m_lpAnimal != null)
        {
            if (0 < m_lpAnimal.Count)
            {
                for (int i = 0; i < m_lpAnimal.Count; i++)
                {
                    // Animals in CURE or DIE earn nothing and show no effect.
                    if (m_lpAnimal[i].m_eNowState != ANIMALSTATE.CURE && m_lpAnimal[i].m_eNowState != ANIMALSTATE.DIE)
                    {
                        //첫번째 스테이지 일때
                        if (StageInfoManager.instance.m_eStageLevelType == StageInfoManager.STAGELEVEL.STAGELEVEL1)
                        {
                            switch (m_lpAnimal[i].m_eNowStep)
                            {
                                case ANIMALSTEP.STEP1:
                                case ANIMALSTEP.STEP2:
                                case ANIMALSTEP.STEP3:
                                case ANIMALSTEP.STEP4:
                                    // Coin = value[step] × the multiplier of the COINMULTIPLY
                                    // level, truncated to int. For example, a STEP3 animal reads
                                    // value[2]; with value 10 and multiplier 1.5 it pays 15.
                                    nAddCoin = (int)(m_anGetPlayCoinValue[(int)m_lpAnimal[i].m_eNowStep] * UpgradeManager.instance.m_pCoinMultiply[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY]].m_nValue);
                                    break;
                                case ANIMALSTEP.STEP5:
                                    // Stage 1 adults are tiered by breed: TYPE1 reads index 4,
                                    // TYPE2 to TYPE4 read index 5, and TYPE5 to TYPE7 read index
                                    // 6.
                                    if (m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE1)
                                    {
                                        nAddCoin = (int)(m_anGetPlayCoinValue[(int)m_lpAnimal[i].m_eNowStep] * UpgradeManager.instance.m_pCoinMultiply[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY]].m_nValue);
                                    }
                                    else if (m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE2||
                                        m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE3 ||
                                        m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE4)
                                    {
                                         nAddCoin = (int)(m_anGetPlayCoinValue[(int)m_lpAnimal[i].m_eNowStep + 1] * UpgradeManager.instance.m_pCoinMultiply[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY]].m_nValue);
                                    }
                                    else if(m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE5 ||
                                        m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE6 ||
                                        m_lpAnimal[i].m_eNowType == ANIMALTYPE.TYPE7)
                                    {
                                        nAddCoin = (int)(m_anGetPlayCoinValue[(int)m_lpAnimal[i].m_eNowStep + 2] * UpgradeManager.instance.m_pCoinMultiply[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY]].m_nValue);
                                    }
                                    break;
                            }
                        }
                        else if (StageInfoManager.instance.m_eStageLevelType == StageInfoManager.STAGELEVEL.STAGELEVEL2)
                        {
                            switch (m_lpAnimal[i].m_eNowStep)
                            {
                                case ANIMALSTEP.STEP1:
                                case ANIMALSTEP.STEP2:
                                case ANIMALSTEP.STEP3:
                                case ANIMALSTEP.STEP4:
                                    nAddCoin = (int)(m_anGetPlayCoinValue[(int)m_lpAnimal[i].m_eNowStep] * UpgradeManager.instance.m_pCoinMultiply[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY]].m_nValue);
                                    break;
                                case ANIMALSTEP.STEP5:
                                        // Stage 2 adults add the type's int value to the step
                                        // index: TYPE1 reads 4, TYPE3 reads 6 and TYPE7 reads 10.
                                        nAddCoin = (int)(m_anGetPlayCoinValue[(int)m_lpAnimal[i].m_eNowStep + (int)m_lpAnimal[i].m_eNowType] * UpgradeManager.instance.m_pCoinMultiply[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY]].m_nValue);
                                    break;
                            }
                        }

                        // Each animal gets its own SetPoint call rather than one summed payment.
                        PlayerManager.instance.SetPoint(nAddCoin);

                        // The coin effect needs PlayScene, its stage info, and the coin-effect
                        // flag; when an object is missing the coins have already been added and
                        // only an error is logged.
                        if (null != PlayScene.instance)
                        {
                            if (null != PlayScene.instance.m_pStageInfo)
                            {
                                if (PlayScene.instance.m_pStageInfo.m_bCoinEffectCheck)
                                {
                                    XpCoinEffect.instance.SetEffect(XpCoinEffect.EFFECTTYPE.COINPLUS, nAddCoin, m_lpAnimal[i].m_goChild.transform.position);
                                }
                            }
                            else
                            {
                                Debug.LogError("PlayScene.instance.m_pStageInfo : Null");
                            }
                        }
                        else
                        {
                            Debug.LogError("PlayScene.instance : Null");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scatters every model at a new random spot inside the current farm limits; a null or empty
    /// list is logged and left as it is.
    /// </summary>
    private void AnimalRelocation()
    {
        if (m_lpAnimal == null)
        {
            Debug.LogError("m_lpAnimal : Null");
            return;
        }
        if (m_lpAnimal.Count == 0)
        {
            Debug.Log("m_lpAnimal.Count : 0");
            return;
        }

        for (int i = 0; i < m_lpAnimal.Count; i++)
        {
            // Positions come from the farm size chosen by the PASTURE level: a random point
            // between its two corner limits, with y kept at 0.
            m_lpAnimal[i].m_goChild.transform.localPosition = new Vector3(UnityEngine.Random.Range(UpgradeManager.instance.m_pFarmInfo[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.PASTURE]].m_vLimitValue[0].x, UpgradeManager.instance.m_pFarmInfo[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.PASTURE]].m_vLimitValue[1].x), 0, UnityEngine.Random.Range(UpgradeManager.instance.m_pFarmInfo[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.PASTURE]].m_vLimitValue[0].z, UpgradeManager.instance.m_pFarmInfo[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.PASTURE]].m_vLimitValue[1].z));
        }
    }

    /// <summary>
    /// Passes the active flag to every animal; a null or empty list is logged and nothing changes.
    /// </summary>
    public void SetStateActive(bool bFlag)
    {
        if (m_lpAnimal == null)
        {
            Debug.LogError("m_lpAnimal : Null");
            return;
        }
        if (m_lpAnimal.Count == 0)
        {
            Debug.Log("m_lpAnimal.Count : 0");
            return;
        }

        for (int i = 0; i < m_lpAnimal.Count; i++)
        {
            m_lpAnimal[i].SetStateActive(bFlag);
        }
    }

    /// <summary>
    /// Opens the info popup of every animal whose holder name equals sName; the loop does not stop
    /// at the first match.
    /// </summary>
    public void AnimalInfoButtonClick(string sName)
    {
        Debug.Log("AnimalInfoButtonClick Name : " + sName);

        if (m_lpAnimal == null)
        {
            Debug.LogError("m_lpAnimal : Null");
            return;
        }
        if (m_lpAnimal.Count == 0)
        {
            Debug.Log("m_lpAnimal.Count : 0");
            return;
        }

        for(int i = 0; i < m_lpAnimal.Count; i++)
        {
            if(sName == m_lpAnimal[i].name)
            {
                m_lpAnimal[i].SetAnimalInfoPopup();
            }
        }
    }
}
