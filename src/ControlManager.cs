using UnityEngine;
using UnityEngine.UI;

namespace DevilDash
{
	/// <summary>
	/// The game scene's controls: fire and jump buttons, game-over menu, retry and pause.
	/// </summary>
	public class ControlManager : MonoBehaviour
	{
		private static ControlManager _instance;

		public static ControlManager Current {
			get { return _instance; }
		}

		public GameObject GameOverPanel;
		public Text GameOverScoreText;
		public Text GameOverRankText;

		private int _rank;

		private PlayerControl Control {
			get {
				return StageManager.Current.Character.GetComponent<PlayerControl> ();
			}
		}

		void Awake ()
		{
			_instance = this;
		}

		public void OnClickGun ()
		{
			Control.Fire ();
		}

		public void OnDownJump ()
		{
			Control.Jump ();
		}

		public void OnUpJump ()
		{
			Control.ReleaseJump ();
		}

		/// <summary>
		/// rank is the zero-based place in the local ranking, -1 when the run did not rank; the
		/// panel shows after delay seconds.
		/// </summary>
		public void ShowGameOverMenu (int rank, int delay)
		{
			_rank = rank;
			Invoke ("showGameOverPanel", delay);
		}

		private void showGameOverPanel ()
		{
			GameOverPanel.SetActive (true);
			GameOverScoreText.text = StageManager.Current.Score.ToString ("00000") + "M";
			GameOverRankText.text = _rank >= 0 ? "#" + (_rank + 1) : "Not ranked";
		}

		public void OnClickRetry ()
		{
			StageManager.Current.HardReset ();
		}

		public void OnClickPause ()
		{
			Pauser.paused = !Pauser.paused;
		}
	}
}
