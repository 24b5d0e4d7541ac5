using UnityEngine;

public class Dementor : Person {

	private float age;

	public override float AtackOponent() {
		float v=base.AtackOponent();
		// Drains 3× the damage it deals, capped at maxHP, unless the foe is a DEMENTOR.
		if(oponent==null || oponent.Type!=DEMENTOR) {
			actualHP=Mathf.Min(ability.maxHP,actualHP+3*v);
		}
		return v;
	}

	public override float Atacked(int type, float value,Person p) {
		bool dementor=p!=null && p.Type==DEMENTOR;
		// Takes 1/30 of the damage, except from a DEMENTOR.
		value/=dementor ? 1 : 30;
		return base.Atacked(type, value,p);
	}

	protected override void Time(double seconds) {
		base.Time(seconds);
		age+=(float)seconds;
		float pos=Mathf.Sin(2.5f*age)/35;
		transform.localPosition=new Vector3(transform.localPosition.x,pos,transform.localPosition.z);
	}
}
