/*
 * Holds one cylinder chamber's game object and whether it is fired.
 */
using UnityEngine;

public class Mermi
{
    public bool isFired;
    public GameObject oyunObjesi;

    public Mermi(bool isFired, GameObject oyunObjesi)
    {
        this.isFired = isFired;
        this.oyunObjesi = oyunObjesi;
    }
}
