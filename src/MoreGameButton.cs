/*
 * Hooks the attached Button's click to the more-games action, which does nothing while
 * FieldData.unable is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGameButton : MonoBehaviour {


	private Button m_Button;
	// Use this for initialization
	void Start () {
		m_Button = GetComponent<Button> ();
		if (m_Button) {
			m_Button.onClick.AddListener (On_ClickMoreGame);
		}
	}
	public void On_ClickMoreGame(){
		if (FieldData.unable) {
			return;
		}

		CC_Interface.Current.clickMoreGame ();
	}

}
