using UnityEngine;

/// <summary>The first scene: the title screen and the objects that live across scenes.</summary>
public static class MainScene
{
	public static void Build()
	{
		Scenes.Make("Main Camera", null, typeof(Camera));
		Scenes.Make("CC_Interface", null, typeof(CC_Interface));
		Scenes.Make("LocalizationManager", null, typeof(LocalizationManager));
		Scenes.Make("StartupManager", null, typeof(StartupManager));
	}
}
