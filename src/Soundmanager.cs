/*
 * Plays the game's sound effects and applies the player's sound options. Awake reads three saved
 * option flags and switches the matching AudioSources on or off. Start keeps one instance alive
 * across scenes, reachable through the static instance property. Each play method indexes a clip
 * array by the enum's value and fires it as a one-shot on its source, so effect, attack, animal
 * and click sounds can overlap.
 */
using UnityEngine;

public class Soundmanager : MonoBehaviour 
{
  // instance
  private static Soundmanager _instance;

  public enum EFFECTSOUND
  {
    BUTTONCLICK,
    COINUP,
    XPUP,
    LEVELUP,
    ATTACKWARNING,
    ANIMALDISPOSE,
    CREATEITEM,
    CREATEATTACK,
    ATTACKTOUCH,
    ATTACKDIE,
    LAST
  }

  public enum ATTACKSOUND
  {
    PLAY,
    DIE,
    LAST
  }

  public enum ANIMALSOUND
  {
    CHICHSOUND1,
    CHICHSOUND2,
    CHICHENSOUND1,
    CHICHENSOUND2,
    TURKEYSOUND1,
    TURKEYSOUND2,
    LAST
  }

  public AudioSource                       m_pEffectSound;
  public AudioClip[]                       m_pEffectSoundClip;

  public AudioSource                       m_pAttackSound;
  public AudioClip[]                       m_pAttackSoundClip;

  public AudioSource                       m_pAnimalAutoSound;
  public AudioSource                       m_pAnimalClickSound;
  public AudioClip[]                       m_pAnimalSoundClip;

  public AudioSource                       m_pBGMSound;

  private EFFECTSOUND                      m_eCheckSoundIndex      = EFFECTSOUND.LAST;
  private ATTACKSOUND                      m_eCheckSoundIndexAttack = ATTACKSOUND.LAST;

  public UnityAdsHelper                    m_pAds;

  public string                            m_sLog = string.Empty;

  public static Soundmanager instance 
  { 
	  get 
	  { 
		  return _instance; 
	  } 
  }

  void Awake()
  {
      // Awake runs before the duplicate check in Start, so every copy calls IAPManager.Init and
      // applies the options, including a copy that is about to be destroyed.
      IAPManager.Init();

    int nOption = 0;
    // A missing option key counts as 1, so animal and attack sounds start on for a new player; any
    // stored value other than 1 turns them off.
    if(!PlayerPrefs.HasKey("OptionAnimalSound"))
    {
      nOption = 1;
    }
    else
    {
      nOption = PlayerPrefs.GetInt("OptionAnimalSound");
    }

    if(nOption == 1)
    {
      m_pAnimalAutoSound.gameObject.SetActive(true);
      m_pAttackSound.gameObject.SetActive(true);
    }
    else
    {
      m_pAnimalAutoSound.gameObject.SetActive(false);
      m_pAttackSound.gameObject.SetActive(false);
    }

    if(!PlayerPrefs.HasKey("OptionEffectSound"))
    {
      nOption = 1;
    }
    else
    {
      nOption = PlayerPrefs.GetInt("OptionEffectSound");
    }

    // The effect option also controls animal click sounds, while the animal option above controls
    // attack sounds.
    if(nOption == 1)
    {
      m_pEffectSound.gameObject.SetActive(true);
      m_pAnimalClickSound.gameObject.SetActive(true);
    }
    else
    {
      m_pEffectSound.gameObject.SetActive(false);
      m_pAnimalClickSound.gameObject.SetActive(false);
    }

    if(!PlayerPrefs.HasKey("OptionBGMSound"))
    {
      nOption = 1;
    }
    else
    {
      nOption = PlayerPrefs.GetInt("OptionBGMSound");
    }

    if(nOption == 1)
    {
      m_pBGMSound.gameObject.SetActive(true);
    }
    else
    {
      m_pBGMSound.gameObject.SetActive(false);
    }
  }

	// Use this for initialization
	void Start () 
  {
    // The test uses UnityEngine.Object's bool conversion, so it is true only while a surviving
    // instance exists; a second copy loaded with a new scene destroys itself.
    if(_instance == true) 
	  { 
      DestroyImmediate(this.gameObject) ; 
      return ; 
	  } 

    DontDestroyOnLoad(this.gameObject);
    _instance = this; 
  }
  
  // Update is called once per frame
  void Update () 
  {
  
  }

  void SoundCheck()
  {
    // Steps the attack index from its starting value of LAST: the first call plays PLAY, the next
    // DIE, and later calls keep alternating between the two.
    m_eCheckSoundIndexAttack = (ATTACKSOUND)(m_eCheckSoundIndexAttack + 1);
    if(m_eCheckSoundIndexAttack >= ATTACKSOUND.LAST)
    {
      m_eCheckSoundIndexAttack = ATTACKSOUND.PLAY;
    }

    m_pAttackSound.PlayOneShot(m_pAttackSoundClip[(int)m_eCheckSoundIndexAttack]);
  }
  
  //---------------------------- EFFECT Sound ------------------------
  public void EffectSoundPlay(EFFECTSOUND eSound)
  {
    float fVolume;
    if(EFFECTSOUND.COINUP == eSound)
    {
      // The coin sound plays at 5% volume, every other effect at full. The scale is the shot's
      // own, so a coin sound still playing on the source keeps its volume.
      fVolume = 0.05f ;
    }
    else
    {
      fVolume = 1.0f ;
    }

    // Each clip array needs one entry for every enum value before LAST, in enum order, because the
    // value is used directly as the index.
    m_pEffectSound.PlayOneShot(m_pEffectSoundClip[(int)eSound], fVolume);
  }

  public void AttackSoundPlay(ATTACKSOUND eSound)
  {
    m_pAttackSound.PlayOneShot(m_pAttackSoundClip[(int)eSound]);
  }

  public void AnimalSoundPlay(ANIMALSOUND eSound)
  {
    // Animal sounds share one clip array but play on two sources, so auto sounds and click sounds
    // follow separate options.
    m_pAnimalAutoSound.PlayOneShot(m_pAnimalSoundClip[(int)eSound]);
  }

  public void AnimalSoundPlayClick(ANIMALSOUND eSound)
  {
    m_pAnimalClickSound.PlayOneShot(m_pAnimalSoundClip[(int)eSound]);
  }

  void OnGUI() 
  {
  }
}
