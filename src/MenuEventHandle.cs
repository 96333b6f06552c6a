/*
 * Main-menu button handlers: each plays the click sound through SoundManager, ignoring time scale.
 * They slide the shop panel with iTween, show or hide the sound popup and its dark background,
 * pass slider values to SoundManager's volumes, or save the profile and load the "Loading" scene.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DevilDash
{
    public class MenuEventHandle : MonoBehaviour 
    {
        /// <summary>
        /// Makes OnClickPlay act only once, so repeated taps do not save and load again.
        /// </summary>
        bool _playClicked = false;
        public AudioClip buttonClicked;
        public Button soundBtn;
        public Sprite soundOnSprite;
        public Sprite soundOffSprite;

        public AudioSource globalSound;

        public GameObject ShopPanel;
		public GameObject SoundSettingPopUp;

		public Transform starGrid;
		public GameObject blackBg;



        void Start () 
        {

        }
        void Update () {
        }
        public void OnClickShop()
        {
            SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");
            // Passing false slides the panel into view.
            MoveShopPanel(false);
        }
        public void OnClickCloseShop()
        {
            SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");
            MoveShopPanel(true);
        }
        /// <summary>
        /// iTweenを使ってパネルをスライドしていく
        /// </summary>
        /// <param name="_IsUp">If set to <c>true</c> is up.</param>
        void MoveShopPanel(bool _IsUp)
        {
            // false moves the panel to its local origin; true moves it two screen widths to the
            // left. Both moves take 0.5 seconds with cubic ease-in.
            if(!_IsUp) iTween.MoveTo(ShopPanel.gameObject,
                    iTween.Hash("position", Vector3.zero,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInCubic));
            else iTween.MoveTo(ShopPanel.gameObject,
                    iTween.Hash("position", Vector3.left * Screen.width * 2  ,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInCubic));
        }


		public void OnClickSound()
		{
			SoundSettingPopUp.SetActive(true);
			blackBg.SetActive(true);
			SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");
		}
		public void OnClickCloseSoundSettingPopUp()
		{
			SoundSettingPopUp.SetActive(false);
			blackBg.SetActive(false);
			SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");
		}

		public void OnValueMusicChange(Slider _musicSlider)
		{
			// The slider value is passed as is, so its range is whatever the slider allows.
			SoundManager.Current.UserMusicVolume = _musicSlider.value;
		}
		public void OnValueSoundChange(Slider _soundSlider)
		{
			SoundManager.Current.UserSoundVolume = _soundSlider.value;
		}

        public void OnClickPlay()
        {
			if(!_playClicked)
			{
				SoundManager.Current.PlayIgnoreTimeScale(buttonClicked,"Button");
				_playClicked = true;
				// The profile is saved before the scene change.
				DataManager.Current.SaveProfile();
				Application.LoadLevel("Loading");
			}
        }
    }
}
