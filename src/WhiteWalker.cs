/*
 * A Person subclass that adds nothing beyond its empty constructor.
 */
using UnityEngine;

public class WhiteWalker : Person {
    public WhiteWalker()	{
		 
	}
}
