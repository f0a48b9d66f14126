// Stand-in for MapCamera (the levels-map asset's camera script), written from the game's calls; it only moves the camera, so nothing happens here.
using UnityEngine;

public class MapCamera : MonoBehaviour
{
	public void OnLoading() { }

	public void OnLoadingMain() { }
}
