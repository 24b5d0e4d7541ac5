/*
 * Close button for the big menu dialog: it grows by 10% while pressed, shrinks back on release,
 * then slides the dialog out and saves.
 */
using UnityEngine;

public class DialogBackButton : MonoBehaviour
{
    const float scale = 1.1f;
    MenuBigDialog dialog;

    // Use this for initialization
    void Start()
    {
        dialog = GameObject.Find("Dialog").GetComponent<MenuBigDialog>();
    }

    void OnMouseDown()
    {
        transform.localScale = new Vector3(transform.localScale.x * scale, transform.localScale.y * scale, 1);
    }

    void OnMouseUp()
    {
        // Dividing by the same factor undoes the press.
        transform.localScale = new Vector3(transform.localScale.x / scale, transform.localScale.y / scale, 1);
        dialog.DialogSlideOut();
        _Save.Save();
    }
}
