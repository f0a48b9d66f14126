// Stand-in for MapCamera (the levels-map asset's camera script), written from the game's calls; state only.
using UnityEngine;

public class MapCamera : MonoBehaviour
{
	public bool loading;       // OnLoading: the map hands over to the loading screen
	public bool loadingMain;   // OnLoadingMain: the loading screen's own map is up

	public void OnLoading() { loading = true; }

	public void OnLoadingMain() { loadingMain = true; }
}
