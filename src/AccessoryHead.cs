/*
 * Picks the transform a head accessory follows by taking a child path chosen by the character's
 * name, then passes the character on to the base Accessory parsing.
 */
using UnityEngine;

public class AccessoryHead : Accessory
{
    private static string searchPartId = "head";
	private static string idToFollow = "acc-head-pos";

	public override void parseItem (Transform character)
	{
		switch(character.name)
		{
		case "horse":
		case "daddy":
			itemToFollow = character.Find("char-body").Find(searchPartId).Find(idToFollow);
			break;
		case "daddy-mirror":
		case "horse-mirror":
		case "animation-horse":
		case "animation-daddy":
			itemToFollow = character.Find(searchPartId).Find(idToFollow);
			break;
		}
		base.parseItem(character);
	}
}
