/*
 * Button forwards its mouse down, drag and up events here, passing its trimmed name and object,
 * for subclasses to override.
 */
using UnityEngine;

public class ButtonBar : BELNODORObject {

    public virtual void ButtonDown(string buttonName, GameObject go)
    {
    }
    public virtual void ButtonDrag(string buttonName, GameObject go)
    {
    }
    public virtual void ButtonUp(string buttonName, GameObject go)
    {
    }

}
