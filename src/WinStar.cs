using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stars and score of the win popup.
/// </summary>
public class WinStar : MonoBehaviour
{
	// The three star objects of the popup, first to third.
	public GameObject[] stars;
	public Text scoreText;

	/// <summary>
	/// A win earns at least one star; the second and third need the score above their thresholds,
	/// as in StarUI.
	/// </summary>
	public void ShowWinPopup()
	{
		int score = SessionAssistant.main.score;
		LevelProfile profile = DataAssistant.main.levelProfile;
		int count = 1;
		if (score > profile.secondStarScore) count = 2;
		if (score > profile.thirdStarScore) count = 3;

		if (scoreText)
			scoreText.text = score.ToString();
		for (int i = 0; i < stars.Length; i++)
			stars[i].SetActive(false);
		StopCoroutine("ShowStars");
		StartCoroutine("ShowStars", count);
	}

	IEnumerator ShowStars(int count)
	{
		for (int i = 0; i < count && i < stars.Length; i++)
		{
			yield return new WaitForSeconds(0.3f);
			stars[i].SetActive(true);
			AudioAssistant.Shot("star" + (i + 1));
		}
	}
}
