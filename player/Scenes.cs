using System;
using UnityEngine;

/// <summary>
/// Registers a builder for each scene: what Unity does when it loads the scene file.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Main", MainScene.Build);
		Host.RegisterScene("Menu", MenuScene.Build);
		Host.RegisterScene("LoadingScene", LoadingSceneBuilder.Build);
		Host.RegisterScene("Game", GameScene.Build);
		Host.RegisterScene("MapEditor", EditorScene.Build);
	}

	/// <summary>A new root or child object with the named components, as the scene file holds it.</summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
