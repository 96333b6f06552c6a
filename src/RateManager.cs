/*
 * Handles rating. The first press shows a star picker, and later presses open the store page
 * directly. Choosing stars stores "rated" in PlayerPrefs, lights stars up to the choice, opens one
 * of two pages depending on the count and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DevilDash
{
    public class RateManager : MonoBehaviour 
    {
        public AudioClip buttonClicked;

        public GameObject RatePanel;
        public Transform starGrid;

        public void OnClickRate()
        {
            SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");

            // Before the panel appears, each star is turned black and faded to transparent over
            // 0.5 seconds, ignoring time scale.
            foreach (Transform _child in starGrid) {
                _child.GetComponent<Image> ().color = Color.black;
                _child.GetComponent<Image> ().CrossFadeAlpha (0, 0.5f, true);
            }

            // The default of 0 means a rating has never been chosen.
            if(PlayerPrefs.GetInt("rated",0) == 0)
            {
                RatePanel.SetActive(true);
            }
            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.runner");
            }
        }
    
        public void OnClickStarToRate(int _number)
        {
            SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");
            PlayerPrefs.SetInt("rated", 1);
            foreach(Transform _child in starGrid) {
                // Star children must be named with integers or int.Parse throws; choosing 3 lights
                // the stars named "1", "2" and "3".
                if(int.Parse(_child.name) <= _number)
                {
                   _child.GetComponent<Image> ().color = Color.white;
                }
            }

            // Four or five stars open the store page; three or fewer open the other page.
            if(_number > 3)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.runner");
            }else
            {
                Application.OpenURL("https://www.facebook.com/examplestudio");
            }

            RatePanel.SetActive(false);
        }
    }
}
