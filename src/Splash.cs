/*
 * Switches to MenuScene through BELNODORObject.LoadScene when End is called.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    public void End()
    {
        BELNODORObject.LoadScene("MenuScene");
    }
}
