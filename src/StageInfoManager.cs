/*
 * Keeps the current stage and saves and restores that stage's animals through PlayerPrefs. Awake
 * picks the stage from the loaded scene name and starts a load, and Start keeps one instance alive
 * across scenes. Loading reads one count key and fourteen keys per animal, builds AnimalInfoData
 * entries, passes them to AnimalManager, then polls until PlayScene exists to mark the load
 * finished. Saving deletes the stage's previous keys and writes the current animal list in the
 * same layout; it runs on quit unless a PlayScene's load is unfinished.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StageInfoManager : MonoBehaviour 
{
  // stage level
  public enum STAGELEVEL 
  {
    STAGELEVEL1,
    STAGELEVEL2,
    /// <summary>
    /// Any scene other than the two play stages; saving and loading return at once for it.
    /// </summary>
    COVERMENU,
  }

  // animal save enume
  public enum SAVEANIMALINFO
  {
    NOWSTEP,      // 현재 성장 레벨
    NOWTYPE,      // 현재 타입
    NOWSTATE,     // 현재 상태
    CURESTATE,    // 현재 치료제 사용 상태
    OLDSTATE,     // 이전 상태
    OLDANITYPE,   // 이전 에니메이터 타입
    NOWANITYPE,   // 현재 에니메이터 타입
    POSX,         // 포지션 X
    POSY,         // 포지션 Y
    POSZ,         // 포지션 Z
    ROTX,         // 로테이션 X
    ROTY,         // 로테이션 Y
    ROTZ,         // 로테이션 Z
    CREATEDATE,   // 생성된 시간
    LAST,
    /// <summary>
    /// LAST bounds the save and load loops, which run from START (equal in value to NOWSTEP)
    /// through CREATEDATE, giving fourteen fields per animal.
    /// </summary>
    START = 0,
  }

  // instance
  private static StageInfoManager _instance; 

  /// <summary>
  /// Stage whose keys are read and written; every key begins with its name, e.g. STAGELEVEL1.
  /// </summary>
  [HideInInspector]
  public StageInfoManager.STAGELEVEL m_eStageLevelType    = STAGELEVEL.COVERMENU;

  /// <summary>
  /// The count key is stage + AnimalCount, e.g. STAGELEVEL1AnimalCount, and each field key is stage
  /// + AnimalInfo + index + field, e.g. STAGELEVEL1AnimalInfo2POSX.
  /// </summary>
  [HideInInspector]
  public string						           m_sAnimaCountName    = "AnimalCount";

  [HideInInspector]
  public string				  	           m_sAnimalName        = "AnimalInfo";

  /// <summary>
  /// Count written by the last save; loading reads the count from prefs instead.
  /// </summary>
  private int					               m_nAnimalCount;


  public static StageInfoManager instance 
  { 
	  get 
	  { 
		  return _instance; 
	  } 
  }

  void Awake()
  {
    m_eStageLevelType = StageInfoManager.STAGELEVEL.COVERMENU;

    // Only PlayStage1 and PlayStage2 set a stage and load animals; any other scene stays
    // COVERMENU.
    switch(Application.loadedLevelName)
    {
      case "PlayStage1":
        m_eStageLevelType = StageInfoManager.STAGELEVEL.STAGELEVEL1;
		    LoadStageAnimalInfo();
        break ;
      case "PlayStage2":
        m_eStageLevelType = StageInfoManager.STAGELEVEL.STAGELEVEL2;
		    LoadStageAnimalInfo();
        break ;
    }
  }


  // Use this for initialization
  void Start () 
  {
	  // A copy that survives from an earlier scene wins, and this duplicate is removed. The survivor
	  // takes this scene's stage and loads its animals, since this copy's retries go with it.
	  if (_instance == true) 
	  { 
		  _instance.m_eStageLevelType = m_eStageLevelType;
		  _instance.LoadStageAnimalInfo();
		  DestroyImmediate(gameObject) ; 
		  return; 
	  } 
    DontDestroyOnLoad(gameObject);
    _instance = this; 
  }
  
  // Update is called once per frame
  void Update () 
  {
  }

  #region save ----------------------------

  public void SetPrefs(string sItem, int nValue)
  {
    PlayerPrefs.SetInt(sItem, nValue);
  }

  /// <summary>
  /// A missing key reads as 0, which LoadStageAnimalInfo relies on for the FirstRun flag.
  /// </summary>
  public int GetPrefs(string sItem)
  {
    return PlayerPrefs.GetInt(sItem);
  }

  public void SetPrefs(string sItem, float fValue)
  {
    PlayerPrefs.SetFloat(sItem, fValue);
  }

  /// <summary>
  /// The second argument only selects this overload; PlayerPrefs.GetFloat returns 0 for a missing
  /// key.
  /// </summary>
  public float GetPrefs(string sItem, float fValue)
  {
    return PlayerPrefs.GetFloat(sItem);
  }

  public void SetPrefs(string sItem, string sValue)
  {
    PlayerPrefs.SetString(sItem, sValue);
  }

  /// <summary>
  /// The second argument only selects this overload; a missing key reads as an empty string.
  /// </summary>
  public string GetPrefs(string sItem, string sValue)
  {
    return PlayerPrefs.GetString(sItem);
  }

  #endregion

  public void SaveStageAnimalInfo()
  {
    if(STAGELEVEL.COVERMENU == m_eStageLevelType) return ;

    // Without AnimalManager, the save is retried every 0.1 s until the manager exists.
    if(!SaveAnimalManagerInstanceCheck()) return ;

    // Old keys are deleted first, using the previously saved count, so a list that shrank from 8
    // to 5 animals leaves no stale entries for indices 5 to 7.
    ResetPrefsData();

    // The FirstRun flag is written before the data check, so from then on loading takes the
    // saved-data path even if no animals follow.
    SetPrefs(m_eStageLevelType.ToString()+"FirstRun", 1);

    if(null == AnimalManager.instance.GetAnimalData()) return ;

    m_nAnimalCount = AnimalManager.instance.GetAnimalData().Count;

    string spara = m_eStageLevelType.ToString() + m_sAnimaCountName;

    SetPrefs(spara, m_nAnimalCount);

    // Animal i writes its fourteen fields under keys built from its index: ints for the enums,
    // floats for the child's local position and Euler angles, and text for the creation date.
    for(int i = 0; m_nAnimalCount > i ; ++i)
    {
      AnimalInfo PlayAnimal = AnimalManager.instance.GetAnimalData()[i];

      spara = m_eStageLevelType.ToString() + m_sAnimalName + i.ToString();

      for(SAVEANIMALINFO infoNum = SAVEANIMALINFO.START;infoNum < SAVEANIMALINFO.LAST; ++infoNum)
      {
        string infospara = spara + infoNum.ToString();

        switch(infoNum)
        {
          case SAVEANIMALINFO.NOWSTEP:
          case SAVEANIMALINFO.NOWTYPE:
          case SAVEANIMALINFO.NOWSTATE:
          case SAVEANIMALINFO.CURESTATE:
          case SAVEANIMALINFO.OLDSTATE:
          case SAVEANIMALINFO.OLDANITYPE:
          case SAVEANIMALINFO.NOWANITYPE:
            SetPrefs(infospara, GetIntTypeValue(PlayAnimal, infoNum));
            break ;
          case SAVEANIMALINFO.POSX:
          case SAVEANIMALINFO.POSY:
          case SAVEANIMALINFO.POSZ:
          case SAVEANIMALINFO.ROTX:
          case SAVEANIMALINFO.ROTY:
          case SAVEANIMALINFO.ROTZ:
            SetPrefs(infospara, GetFloatTypeValue(PlayAnimal, infoNum));
            break ;
          case SAVEANIMALINFO.CREATEDATE:
            SetPrefs(infospara, GetStringTypeValue(PlayAnimal, infoNum));
            break ;
        }
      }
    }
  }

  /// <summary>
  /// Enum fields are stored as their integer values, and loading casts them back, so reordering
  /// those enums changes how saved data is read.
  /// </summary>
  private int GetIntTypeValue(AnimalInfo pInfo, SAVEANIMALINFO eInfo)
  {
    int nValue = 0;

    switch(eInfo)
    {
      case SAVEANIMALINFO.NOWSTEP: 
        nValue = (int)pInfo.m_eNowStep; 
        break; 
      case SAVEANIMALINFO.NOWTYPE: 
        nValue = (int)pInfo.m_eNowType; 
        break; 
      case SAVEANIMALINFO.NOWSTATE: 
        nValue = (int)pInfo.m_eNowState; 
        break; 
      case SAVEANIMALINFO.CURESTATE: 
        nValue = (int)pInfo.m_eCureState;
        break ; 
      case SAVEANIMALINFO.OLDSTATE: 
        nValue = (int)pInfo.m_eOldState;
        break ; 
      case SAVEANIMALINFO.OLDANITYPE: 
        nValue = (int)pInfo.m_eOldAniType;
        break ; 
      case SAVEANIMALINFO.NOWANITYPE: 
        nValue = (int)pInfo.m_eNowAniType;
        break ; 
    }

    return nValue;
  }

  /// <summary>
  /// Reads from the animal's m_goChild transform in local space; loading puts the values into
  /// m_vPosition and m_vRotation.
  /// </summary>
  private float GetFloatTypeValue(AnimalInfo pInfo, SAVEANIMALINFO eInfo)
  {
    float fValue = 0.0f ;

    switch(eInfo)
    {
      case SAVEANIMALINFO.POSX: 
        fValue = pInfo.m_goChild.transform.localPosition.x;
        break ; 
      case SAVEANIMALINFO.POSY: 
        fValue = pInfo.m_goChild.transform.localPosition.y;
        break ; 
      case SAVEANIMALINFO.POSZ: 
        fValue = pInfo.m_goChild.transform.localPosition.z;
        break ; 
      case SAVEANIMALINFO.ROTX: 
        fValue = pInfo.m_goChild.transform.localEulerAngles.x;
        break ; 
      case SAVEANIMALINFO.ROTY: 
        fValue = pInfo.m_goChild.transform.localEulerAngles.y;
        break ; 
      case SAVEANIMALINFO.ROTZ: 
        fValue = pInfo.m_goChild.transform.localEulerAngles.z;
        break ; 
    }

    return fValue;
  }

  private string GetStringTypeValue(AnimalInfo pInfo, SAVEANIMALINFO eInfo)
  {
    string sValue = string.Empty ;

    switch(eInfo)
    {
      case SAVEANIMALINFO.CREATEDATE: 
        // Saved with DateTime.ToString and read back with Convert.ToDateTime.
        sValue = pInfo.m_dCreateDate.ToString();
        break ; 
    }

    return sValue;
  }

  /// <summary>
  /// Deletes the count key and every field key for indices below the stored count; a missing count
  /// reads as 0, so nothing else is deleted.
  /// </summary>
  private void ResetPrefsData()
  {
    string spara = m_eStageLevelType.ToString() + m_sAnimaCountName;
     
    int nAnimalCheckCount = GetPrefs(spara);

    PlayerPrefs.DeleteKey(spara);

    for(int i = 0; nAnimalCheckCount > i ; ++i)
    {
      spara = m_eStageLevelType.ToString() + m_sAnimalName + i.ToString();

      for(SAVEANIMALINFO infoNum = SAVEANIMALINFO.START;infoNum < SAVEANIMALINFO.LAST; ++infoNum)
      {
        string infospara = spara + infoNum.ToString();

        PlayerPrefs.DeleteKey(infospara);
      }
    }
  }

  public void LoadStageAnimalInfo()
  {
    if(STAGELEVEL.COVERMENU == m_eStageLevelType) return ;

    if(!LoadAnimalManagerInstanceCheck()) return ;

    string sCountPara = m_eStageLevelType.ToString() + m_sAnimaCountName;

    // A stage that was never saved has no FirstRun key, which reads as 0, so AnimalManager starts
    // with its default animals.
    if(0 == GetPrefs(m_eStageLevelType.ToString()+"FirstRun"))
    {
      AnimalManager.instance.InitAnimal();
    }
    else
    {
      // Each animal is rebuilt field by field; position and rotation get one axis replaced per
      // key, keeping the other two.
      int nCount = GetPrefs(sCountPara);

      List<AnimalInfoData> pAnimalData = new List<AnimalInfoData>();

      for(int i = 0; nCount > i ; ++i)
      {
        string spara = m_eStageLevelType.ToString() + m_sAnimalName + i.ToString();

        AnimalInfoData pAnimalInfo = new AnimalInfoData();

        for(SAVEANIMALINFO infoNum = SAVEANIMALINFO.START;infoNum < SAVEANIMALINFO.LAST; ++infoNum)
        {
          string infospara = spara + infoNum.ToString();

          switch(infoNum)
          {
            case SAVEANIMALINFO.NOWSTEP:
              pAnimalInfo.m_eNowStep = (AnimalManager.ANIMALSTEP)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.NOWTYPE:
              pAnimalInfo.m_eNowType = (AnimalManager.ANIMALTYPE)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.NOWSTATE:
              pAnimalInfo.m_eNowState = (AnimalManager.ANIMALSTATE)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.CURESTATE:
              pAnimalInfo.m_eCureState = (AnimalManager.ANIMALSTATE)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.OLDSTATE:
              pAnimalInfo.m_eOldState = (AnimalManager.ANIMALSTATE)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.OLDANITYPE:
              pAnimalInfo.m_eOldAniType = (AnimalInfo.ANIMATORTYPE)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.NOWANITYPE:
              pAnimalInfo.m_eNowAniType = (AnimalInfo.ANIMATORTYPE)GetPrefs(infospara);
              break ;
            case SAVEANIMALINFO.POSX:
              pAnimalInfo.m_vPosition = new Vector3(GetPrefs(infospara, 0.0f), pAnimalInfo.m_vPosition.y, pAnimalInfo.m_vPosition.z);
              break ;
            case SAVEANIMALINFO.POSY:
              pAnimalInfo.m_vPosition = new Vector3(pAnimalInfo.m_vPosition.x, GetPrefs(infospara, 0.0f), pAnimalInfo.m_vPosition.z);
              break ;
            case SAVEANIMALINFO.POSZ:
              pAnimalInfo.m_vPosition = new Vector3(pAnimalInfo.m_vPosition.x, pAnimalInfo.m_vPosition.y, GetPrefs(infospara, 0.0f));
              break ;
            case SAVEANIMALINFO.ROTX:
              pAnimalInfo.m_vRotation = new Vector3(GetPrefs(infospara, 0.0f), pAnimalInfo.m_vRotation.y, pAnimalInfo.m_vRotation.z);
              break ;
            case SAVEANIMALINFO.ROTY:
              pAnimalInfo.m_vRotation = new Vector3(pAnimalInfo.m_vRotation.x, GetPrefs(infospara, 0.0f), pAnimalInfo.m_vRotation.z);
              break ;
            case SAVEANIMALINFO.ROTZ:
              pAnimalInfo.m_vRotation = new Vector3(pAnimalInfo.m_vRotation.x, pAnimalInfo.m_vRotation.y, GetPrefs(infospara, 0.0f));
              break ;
            case SAVEANIMALINFO.CREATEDATE:
              pAnimalInfo.m_dCreateDate = Convert.ToDateTime(GetPrefs(infospara, string.Empty));
              break ;
          }
        }

        pAnimalData.Add(pAnimalInfo);
      }

      // The whole list goes to AnimalManager in one call, in saved index order.
      AnimalManager.instance.InitAnimal(pAnimalData);
    }

    // Both paths end here, so the finished-load flag is set whether the stage was new or restored.
    PlaySceneCheck();
  } 

  /// <summary>
  /// Polls every 0.1 s until PlayScene exists, then sets its m_bInitLoadCheck.
  /// </summary>
  private void PlaySceneCheck()
  {
    if(null == PlayScene.instance)
		{
			StartCoroutine(PlaySceneInstanceCheck());
		} 
		else 
		{
			PlayScene.instance.m_bInitLoadCheck = true;
		}
  }

  IEnumerator PlaySceneInstanceCheck()
  {
    yield return new WaitForSeconds(0.1f);
    PlaySceneCheck();
  }

  private bool SaveAnimalManagerInstanceCheck()
	{
		if(null == AnimalManager.instance)
		{
			StartCoroutine(SaveDelayCheckAnimalManagerInstance(0.1f));
			return false;
		} 
    else 
    {
      return true; 
    }
	}

	IEnumerator SaveDelayCheckAnimalManagerInstance(float delay)
	{
		yield return new WaitForSeconds(delay);
    SaveStageAnimalInfo();
	}

  private bool LoadAnimalManagerInstanceCheck()
	{
		if(null == AnimalManager.instance)
		{
			StartCoroutine(LoadDelayCheckAnimalManagerInstance(0.1f));
			return false;
		} 
    else 
    {
      return true; 
    }
	}

	IEnumerator LoadDelayCheckAnimalManagerInstance(float delay)
	{
		yield return new WaitForSeconds(delay);
    LoadStageAnimalInfo();
	}

  void OnApplicationQuit()
  {
    // Saving is skipped only while a PlayScene exists whose load has not finished, so quitting
    // during loading does not overwrite the stored animals before they were restored; with no
    // PlayScene at all, the save runs.
    if(null != PlayScene.instance)
    {
      if(false == PlayScene.instance.m_bInitLoadCheck) return ;
    }
    
    SaveStageAnimalInfo();
  }
}
