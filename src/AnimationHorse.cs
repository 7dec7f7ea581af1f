/*
 * Supplies the base class with three horse pose animation ids, in order.
 */
using UnityEngine;

public class AnimationHorse : AnimationAbstract {
	protected override void SetupIds ()
	{
		AddAnimationId("HorsePoseLegs1");
		AddAnimationId("HorsePoseLegs2");
		AddAnimationId("HorsePoseLegs3");
	}
}
