using UnityEngine;
using System;

public class Button : MonoBehaviour {
    string realName;
    public ButtonBar buttonBar;
	// Use this for initialization
	void Start () {
        // The realName is the part of the object's ToString text before the first space. This
        // assumes the text contains a space. Without one, IndexOf returns -1 and Remove throws.
        string tempName = gameObject.ToString();
        realName = tempName.Remove(tempName.IndexOf(' '));
        if (buttonBar == null)
        {
            buttonBar = getButtonBar(transform.parent);
        }
	}

    void OnMouseDown()
    {
        buttonBar.ButtonDown(realName, gameObject);
    }

    void OnMouseDrag()
    {
        buttonBar.ButtonDrag(realName, gameObject);
    }

    void OnMouseUp()
    {
        // Exceptions thrown by the bar's ButtonUp are caught and logged, so a failing handler
        // stops the click with an error.
        try
        {
            buttonBar.ButtonUp(realName, gameObject);

        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

    }


    public void PlayEffect()
    {
        ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Play();
        }
        // This needs an object named UpgradeSound with an AudioSource in the scene, or it throws.
        GameObject upgradeSound = GameObject.Find("UpgradeSound");
        upgradeSound.GetComponent<AudioSource>().Play();
    }

    public ButtonBar getButtonBar(Transform parent)
    {
        // counter is reset on every recursive call, so it never passes 1. The search goes on up
        // the parents until one has a ButtonBar, or until parent is null, which gives null.
        int counter = 0;
        try
        {
            parent.gameObject.GetComponent<ButtonBar>().ToString();
            return parent.gameObject.GetComponent<ButtonBar>();

        }
        catch (Exception)
        {
            counter++;
            if (counter <= 5 && parent != null)
                return getButtonBar(parent.parent);
            else
            { 
                Debug.Log("No ButtonBar");
                return null;
            }
        }

       
    }
   

}
