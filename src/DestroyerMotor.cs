/*
 * Any collider entering this trigger goes to the game manager's ObjeyiBitir, and a normal object
 * that escapes this way fails the game.
 */
using UnityEngine;

public class DestroyerMotor : MonoBehaviour
{
    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        MyGameManager.Instance.ObjeyiBitir(other.transform.gameObject);
        if (other.transform.gameObject.GetComponent<AtilabilirObjeler>().objeTuru == AtilabilirObjeTipleri.NormalObje)
        {
            MyGameManager.Instance.GameFailed(GameFailTypes.Standart);
        }
    }
}
