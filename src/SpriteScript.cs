/*
 * Sets this Image's sprite from Resources by the item type's numeric value; for example, value 3
 * loads "Chip/3".
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteScript : MonoBehaviour {

	void Start () 
	{

	}

	public void ChangeSprite(ItemType itemType)
	{
		var itemTypeString = ((int)itemType).ToString();
		GetComponent<Image>().sprite = Resources.Load<Sprite>("Chip/" + itemTypeString);
	}
}
