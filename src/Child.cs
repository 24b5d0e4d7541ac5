/*
 * Forwards destroy, unlock-and-destroy and attack calls from a child object to the Person or
 * GemLock on its parent.
 */
using UnityEngine;

public class Child : MonoBehaviour {

	public void Deytroy() {
		transform.parent.GetComponent<Person>().Destroy();
	}

	public void DeytroyParent() {
		try {
		transform.parent.GetComponent<GemLock>().Unlocked();
		} catch {

		}
		Destroy(transform.parent.gameObject);
	}

	public void Atack() {
		transform.parent.GetComponent<Person>().AtackOponent();
	}
}
