/*
 * Finds the transform a leg accessory should track. The character's name selects a rig layout,
 * legType selects one of four limb segments, and the child named by idToFollow inside that segment
 * becomes itemToFollow before the base parseItem runs. On the mirror and animation rigs each lower
 * segment sits inside its upper segment, so the path goes through the upper one. On the horse
 * mirror and animation rigs the legs also sit under a head child.
 */
using UnityEngine;

public class AccessoryLeg : Accessory
{
    public enum LegTypes{
		LEFT_UPPER,
		LEFT_LOWER,
		RIGHT_UPPER,
		RIGHT_LOWER
	};

	/// <summary>
	/// Set per instance, this chooses which limb segment is searched. LEFT and RIGHT map to
	/// different child names on each rig; on the horse, for example, left uses leg-2 and right uses
	/// leg-1.
	/// </summary>
	public LegTypes legType;
	private static string idToFollow = "acc-leg-pos";

	public override void parseItem (Transform character)
	{
		// A name that matches no case leaves itemToFollow as it was, and base.parseItem still
		// runs.
		switch(character.name)
		{
		case "daddy":
			switch(legType)
			{
			case LegTypes.LEFT_UPPER:
				itemToFollow = character.Find("leg-left-1-graphic").Find(idToFollow);
				break;
			case LegTypes.LEFT_LOWER:
				itemToFollow = character.Find("char-leg-left-2").Find(idToFollow);
				break;
			case LegTypes.RIGHT_UPPER:
				itemToFollow = character.Find("leg-right-1-graphic").Find(idToFollow);
				break;
			case LegTypes.RIGHT_LOWER:
				itemToFollow = character.Find("char-leg-right-2").Find(idToFollow);
				break;
			}
			break;
		case "horse":
			switch(legType)
			{
			case LegTypes.LEFT_UPPER:
				itemToFollow = character.Find("leg-2-1-graphic").Find(idToFollow);
				break;
			case LegTypes.LEFT_LOWER:
				itemToFollow = character.Find("leg-2-2").Find(idToFollow);
				break;
			case LegTypes.RIGHT_UPPER:
				itemToFollow = character.Find("leg-1-1-graphic").Find(idToFollow);
				break;
			case LegTypes.RIGHT_LOWER:
				itemToFollow = character.Find("leg-1-2").Find(idToFollow);
				break;
			}
			break;
			case "daddy-mirror":
        case "animation-daddy":
            switch(legType)
            {
            case LegTypes.LEFT_UPPER:
                itemToFollow = character.Find("leg-left-1").Find(idToFollow);
                break;
            case LegTypes.LEFT_LOWER:
                itemToFollow = character.Find("leg-left-1").Find("leg-left-2").Find(idToFollow);
                break;
            case LegTypes.RIGHT_UPPER:
                itemToFollow = character.Find("leg-right-1").Find(idToFollow);
                break;
            case LegTypes.RIGHT_LOWER:
                itemToFollow = character.Find("leg-right-1").Find("leg-right-2").Find(idToFollow);
                break;
            }
            break;
	    case "horse-mirror":
        case "animation-horse":
			switch(legType)
			{
			case LegTypes.LEFT_UPPER:
				itemToFollow = character.Find("head").Find("leg-left-1").Find(idToFollow);
				break;
			case LegTypes.LEFT_LOWER:
				itemToFollow = character.Find("head").Find("leg-left-1").Find("leg-left-2").Find(idToFollow);
				break;
			case LegTypes.RIGHT_UPPER:
				itemToFollow = character.Find("head").Find("leg-right-1").Find(idToFollow);
				break;
			case LegTypes.RIGHT_LOWER:
				itemToFollow = character.Find("head").Find("leg-right-1").Find("leg-right-2").Find(idToFollow);
				break;
			}
			break;
        }
        
		base.parseItem (character);
	}
}
