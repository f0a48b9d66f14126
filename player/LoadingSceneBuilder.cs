using UnityEngine;
using static UIServerBuilder;

/// <summary>The "LoadingScene" scene: the map walks to the next level, then the level loads.</summary>
public static class LoadingSceneBuilder
{
	public static void Build()
	{
		MainScene.Services();
		Camera.main.gameObject.AddComponent<MapCamera>();
		// Taps on this map open nothing: it only shows the way to the level being loaded.
		MenuScene.Map().IsConfirmationEnabled = false;
		Obj(null, "LoadingButtonMap", typeof(LoadingButtonMap), typeof(AudioSource)).GetComponent<LoadingButtonMap>().buttonEffect = Obj(null, "LevelEffect");
	}
}
