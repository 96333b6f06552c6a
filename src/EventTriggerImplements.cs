/*
 * Forwards pointer presses on a UI element to ControlManager according to keyCode: "Fire" on
 * press, and "Jump" on both press and release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace DevilDash
{
    public class EventTriggerImplements : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler {
        
        public ControlManager eventBaseScrpt;
        public Shop eventShopScrpt;
        /// <summary>
        /// The empty default matches neither key, so events are ignored; matching is
        /// case-sensitive.
        /// </summary>
        public string keyCode = string.Empty;

        public void OnPointerDown (PointerEventData data) {

            if(keyCode.Equals("Fire"))
            {
                eventBaseScrpt.OnClickGun();
            }

            if(keyCode.Equals("Jump"))
            {
                eventBaseScrpt.OnDownJump();
            }

        }

        public void OnPointerUp (PointerEventData eventData) 
        {
            if(keyCode.Equals("Jump"))
            {
                eventBaseScrpt.OnUpJump();
            }
        }
    }
}
