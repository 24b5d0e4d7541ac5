/*
 * A Person subclass that adds no members, so Person's behavior applies unchanged.
 */
using UnityEngine;

public class BlackWidow : Person {
	
}
