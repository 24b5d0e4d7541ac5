/*
 * Holds an egg that, on Hatch, spawns SpiderType persons at its position through a coroutine and
 * then dies.
 */
using UnityEngine;
using System.Collections;

public class Eggs : Person {

	/// <summary>
	/// Public, so each egg instance can set which spider it hatches.
	/// </summary>
	public int SpiderType=LITTLE_WASP_SPIDER;

	protected override void StartSettings() {
		// Only z changes, to 0.001; x and y keep their values.
		transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y,0.001f);
	}

	public void Hatch() {
		StartCoroutine(HatchSpiders());
	}

	/// <summary>
	/// Spawns four spiders 0.3 s apart, then sets state DEATH.
	/// </summary>
	private IEnumerator HatchSpiders() {
		// Position is read afresh at each spawn.
		Person.StartNewPerson(SpiderType,GamePlace.LengthToPixel(Position));
		
		yield return new WaitForSeconds(0.3f);
		
		Person.StartNewPerson(SpiderType,GamePlace.LengthToPixel(Position));
		
		yield return new WaitForSeconds(0.3f);
		
		Person.StartNewPerson(SpiderType,GamePlace.LengthToPixel(Position));
		
		yield return new WaitForSeconds(0.3f);
		
		Person.StartNewPerson(SpiderType,GamePlace.LengthToPixel(Position));
		
		State=DEATH;
	}
}
