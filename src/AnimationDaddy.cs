/*
 * Supplies the base class with five daddy pose animation ids, added in order through
 * AddAnimationId.
 */
using UnityEngine;


public class AnimationDaddy : AnimationAbstract {
	
	protected override void SetupIds ()
	{
		AddAnimationId("DaddyPoseHead1");
		AddAnimationId("DaddyPoseLegs1");
		AddAnimationId("DaddyPoseLegs2");
		AddAnimationId("DaddyPoseLegs3");
		AddAnimationId("DaddyPoseLegs4");
	}
}
