/*
 * Base panel that plays the animator's "Close" state at once but delays "Open" by 0.66 seconds,
 * setting isOpen only when the open animation starts.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
    public Animator animator;
    public bool isOpen;
    // Use this for initialization

    private void Start()
    {
    }

    public virtual void Close()
    {
        isOpen = false;
        animator.Play("Close");
    }

    public virtual void Open()
    {
        // Invoke finds DelayedOpen by its name, so renaming that method stops panels from opening.
        Invoke("DelayedOpen", 0.66f);
    }

    
    private void DelayedOpen()
    {
        
            isOpen = true;
            animator.Play ("Open");
        
    }
}
