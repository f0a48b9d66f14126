// Stand-in for _2dxFX_Shiny_Reflect (2D sprite shine shader effect), written from the game's calls; state only (enabled).
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour { }
