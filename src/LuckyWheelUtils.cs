using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Sets up the lucky-wheel panel each time it is enabled, after starting the lucky music.
/// Initialize picks one of three states. A pending spin shows only play. An available free spin
/// shows the watch and coin buttons, both enabled. Otherwise the panel shows the timer with watch
/// disabled and greyed and coin still enabled. Awake labels the coin button with the negative spin
/// cost.
/// </summary>
public class LuckyWheelUtils : MonoBehaviour
{
		public GameObject timeObject;
		public GameObject playObject;
		public GameObject watchObject;
		public GameObject coinObject;
		public DiscScript discScript;
		// Use this for initialization

		void Awake ()
		{
			// Example: a cost of 50 gives "-50". Passing true also searches inactive children.
			coinObject.GetComponentInChildren<Text> (true).text = string.Format ("-{0}", CC_Interface.Current.LuckyWheel_CoinAmount);
		}
	
		void OnEnable ()
		{
			AudioAssistant.main.PlayLuckyMusic ();
			Initialize ();
		}

		void Start ()
		{
			
		}

		void Update ()
		{
		
		}

		public void Initialize ()
		{
			// Leaves the buttons untouched while the disc is spinning.
			if (discScript.isPlaying) {
				return;
			}
			// A pending spin takes precedence over the free-spin flag.
			if (FreeCoinLuckyUtils.main.spin == 1) {
					playObject.SetActive (true);
					playObject.GetComponent<Button>().interactable = true;
					playObject.GetComponentInChildren<Text>(true).color = Color.white;
					timeObject.SetActive (false);
					watchObject.SetActive (false);
					coinObject.SetActive (false);
			} else if (FreeCoinLuckyUtils.main.canFreeLucky == "yes") {
					playObject.SetActive (false);
					timeObject.SetActive (false);
					watchObject.SetActive (true);
					coinObject.SetActive (true);
					watchObject.GetComponent<Button>().interactable = true;
					coinObject.GetComponent<Button>().interactable = true;
					watchObject.GetComponentInChildren<Text>(true).color = Color.white;
			} else {
					timeObject.SetActive (true);
					playObject.SetActive (false);
					watchObject.SetActive (true);
					coinObject.SetActive (true);
					watchObject.GetComponent<Button>().interactable = false;
					coinObject.GetComponent<Button>().interactable = true;
					watchObject.GetComponentInChildren<Text>(true).color = Color.gray;
	
			}
		}

		public void InitializeForRotation ()
		{
		}
}
