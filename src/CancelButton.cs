/*
 * Drives a single cancel button through static state, so the last instance to start owns the
 * animator and collider that In and Out use. Releasing it while unlocked undoes through
 * GemTable.Cancel and reports the UNDO tutorial event.
 */
using UnityEngine;

public class CancelButton:MonoBehaviour
{
	private static Animator anim;
	private static CircleCollider2D coll;
	private static bool locked=false;		//押下禁止のフラグ

	public static void Lock()
	{
		locked=true;
	}
	public static void Unlock()
	{
		locked=false;
	}

	private void Start()
	{
		anim=this.GetComponent<Animator>();
		coll=GetComponent<CircleCollider2D>();
	}
	/// <summary>
	/// ボタンを出す
	/// </summary>
	public static void In()
	{
		anim.SetBool("in",true);
		coll.enabled=true;
	}
	/// <summary>
	/// ボタンを引っ込める
	/// </summary>
	public static void Out()
	{
		anim.SetBool("in",false);
		coll.enabled=false;
	}
	
	private void OnMouseDown()
	{
		if( !locked)
		{
			anim.SetBool("click",true);
		}
	}

	private void OnMouseUp()
	{
		if( !locked)
		{
			GemTable.Cancel();
			Stage.Tutorial(TutorialEvent.UNDO,null);
			anim.SetBool("click",false);
		}
	}
}
