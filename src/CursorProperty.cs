/*
 * Destroys its own game object a tenth of a second after Start.
 */
using UnityEngine;

public class CursorProperty : MonoBehaviour
{

    void Start()
    {
        Invoke("doSelfTerminate", .1f);
    }

    private void doSelfTerminate()
    {
        Destroy(gameObject);
    }
}
