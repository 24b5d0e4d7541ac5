/*
 * Fires one arrow per attack: at the Person opponent if there is one, otherwise at the wizard when
 * it is the target. Each arrow's damage is strength divided by atackInSeconds.
 */
using UnityEngine;

public class Archer : DistanceAtackerPerson {

	public override float AtackOponent() {
		if(oponent!=null) {
			// Friendly archers scale damage by Wizard.Stamina; enemy archers use 1.
			float multiply=enemy ? 1 : Wizard.Stamina;
			Arrow.NewArrow(new Vector2(transform.localPosition.x-0.1f,0.27f),
			               new Vector2(oponent.FacePosition+(enemy?-0.1f:0.1f),
			            GamePlace.PixelToLength(Mathf.Max(0,oponent.ability.noseHeight-5))),
			multiply*ability.strength/ability.atackInSeconds,
			this);
		} else if(wizardIsOponent) {
			Arrow.NewArrow(new Vector2(transform.localPosition.x-0.1f,0.21f),
			               new Vector2(GamePlace.PixelToLength(Wizard.PositionInPixel)-0.1f,
			           GamePlace.PixelToLength(13)),
			ability.strength/ability.atackInSeconds,
			this);
		}
		// Returns 0, since the damage travels with the arrow.
		return 0;
		
	}
}
