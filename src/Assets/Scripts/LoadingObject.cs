/*
 * Loading indicator that hides itself 10 seconds after being enabled; disabling it cancels the
 * pending hide.
 */
using UnityEngine;

public class LoadingObject : MonoBehaviour {

    protected void OnEnable()
    {
        Invoke("Close", 10.0f);
    }

    protected void OnDisable()
    {
        CancelInvoke();
    }

    protected void Close()
    {
        this.gameObject.SetActive(false);
    }
}
