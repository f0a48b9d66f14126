// Stand-in for TMPro (TextMesh Pro text components), written from the game's calls; state only, nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class TextMeshPro : TMP_Text { }
}
