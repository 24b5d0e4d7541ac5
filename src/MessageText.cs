/*
 * Keeps one shared debug log of at most maxLine lines. The log shows in this object's TextMesh
 * while develop functions are on and it isn't hidden.
 */
using UnityEngine ;

public class MessageText : ButtonBar {

	public MessageText ( ) : base ( ) {
	}

	private static string text = string.Empty ;
	private bool hidden ;
	public static int maxLine = 25 ;


	void Start ( ) {
	}

	void Update () {
		GetComponent<TextMesh> ().text = text ;
		GetComponent<Renderer> ().enabled = SaveData.DevelopFunctionsON && ! hidden ;
	}

	public static void Write ( string text1 ) {
		text += text1 + "\n" ;
		removeFirstLine ( maxLine ) ;
	}

	private static void removeFirstLine ( int max ) {
		// Each Write ends its line with '\n', so the newline count is the line count. With 26
		// lines and max 25, the first line is cut and the recursion stops.
		int lineCouns = text.Split ( '\n' ).Length - 1 ;
		if(lineCouns <= max)
			return ;
		int firstLinePosition = text.IndexOf ( "\n" ) ;
		text = text.Substring ( firstLinePosition + 1 ) ;
		removeFirstLine ( max ) ;
	}

	public override void ButtonUp (string buttonName, GameObject go) {
		GetComponent<Renderer> ().enabled = ! GetComponent<Renderer> ().enabled && SaveData.DevelopFunctionsON;
		hidden = ! GetComponent<Renderer> ().enabled ;
	}

	public static void Clear ( ) {
		text = string.Empty ;
	}



}
