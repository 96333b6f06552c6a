/*
 * Singleton that finds the game UI by tag in Awake and shows its stage curtain child: it activates
 * the curtain, fires the Flash trigger if an Animator is present, and hides the curtain again 2.2
 * seconds later.
 */
using UnityEngine;

namespace DevilDash {
class UIManager : MonoBehaviour {

    private static UIManager _instance;
    
    public static string GAME_UI_TAG = "GameUI";
    public static UIManager Current {
        get { return _instance; }
    }
    public static GameObject _uiobject;


    private GameObject _stageCurtain;
    public GameObject StageCurtain {
        get {
            if (this._stageCurtain == null) {
                // Found once under the static UI root by child name, so Awake must have run first.
                this._stageCurtain = _uiobject.transform.FindChild("StageCurtain").gameObject;
            }
            return this._stageCurtain;
        }
    }

    private void deactiveCurtain() {
        StageCurtain.SetActive(false);
    }
    public void ShowCurtainEffect() {
        StageCurtain.SetActive(true);
        Animator anim = StageCurtain.GetComponent<Animator>();
        if (anim != null ) {
            anim.SetTrigger("Flash");
        }
        Invoke("deactiveCurtain", 2.2f);
    }

    public void Awake() {
        _instance = this;
        _uiobject = GameObject.FindGameObjectWithTag(GAME_UI_TAG);
    }

}

}
