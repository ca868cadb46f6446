/*
 * Base for the popups. Open and Close set isOpen, which Commands.Show reports, and play the
 * Animator's "Open" or "Close" state, so animator must be assigned before either call. All three
 * methods are virtual for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public bool isOpen;
    public Animator animator;
    public Text title;
    public Text description;

    public virtual void Open()
    {
        isOpen = true;
        animator.Play("Open");
    }

    public virtual void Close()
    {
        isOpen = false;
        animator.Play("Close");
    }

    public virtual void Update()
    {
    }
}
