/*
 * Runs one pooled target object through its life cycle. Kur gives it a spawn index, derives a
 * parking position from that index, adds it to the game manager's waiting list for its object type
 * and then parks it. aktifYap later shows it and puts it on the shootable layer. inaktifYap and
 * vuruldu stop it, move it back to the parking spot on the ignore-raycast layer and hide it. While
 * it is active, Update spins it.
 */
using UnityEngine;

public class AtilabilirObjeler : MonoBehaviour
{
    private bool kendiEtrafindaDon = false;
    public GameObject oyunObjesi;

    public int spawnSirasi = 0;

    /// <summary>
    /// Spin speed for Update in degrees per second; bonus objects turn three times as fast, at 240
    /// degrees per second.
    /// </summary>
    private float donme_hizi = 80;
    private Vector3 beklemePozisyonu;

    [EnumFlagAttribute]
    public AtilabilirObjeTipleri objeTuru;

    [EnumFlagAttribute]
    public BonusObjeTipleri bonusTipi;

    public int vuruldugundaPuanDegeri;
    public int vuruldugundaBonusKursunDegeri;
    public int vuruldugundaBonusZamanDegeri;
    public int vuruldugundaBonusCanDegeri;

    public bool isAktif = false;

    void Awake()
    {
        spawnSirasi = 0;
        kendiEtrafindaDon = false;
        oyunObjesi = gameObject;
        isAktif = false;
    }

    void Update()
    {
        if (kendiEtrafindaDon == true)
        {
            if (objeTuru == AtilabilirObjeTipleri.BonusObje)
            {
                oyunObjesi.transform.Rotate(Vector3.forward * donme_hizi * 3f * Time.deltaTime);
            }
            else
            {
                oyunObjesi.transform.Rotate(Vector3.forward * donme_hizi * Time.deltaTime);
            }
        }
    }

    public void inaktifYap()
    {
        // Clears any leftover velocity, such as a throw from BonusObjesiYolla, before the object
        // is parked.
        oyunObjesi.rigidbody2D.velocity = Vector2.zero;
        kendiEtrafindaDon = false;
        oyunObjesi.layer = EverGreen.rayCastIgnoreRaycastLayerNumber;
        oyunObjesi.transform.position = beklemePozisyonu;
        isAktif = false;
        oyunObjesi.SetActive(false);
    }

    public void vuruldu()
    {
        inaktifYap();
    }

    public void aktifYap()
    {
        oyunObjesi.SetActive(true);
        kendiEtrafindaDon = true;
        oyunObjesi.layer = EverGreen.rayCastVurulabilirLayerNumber;
        isAktif = true;
    }

    public void BonusObjesiYolla(Vector2 pozisyon, Vector2 yon)
    {
        transform.position = pozisyon;
        transform.rigidbody2D.velocity = yon;
    }

    public void Kur(int i = 0, float rafSeviyesi = 0)
    {
        spawnSirasi = i;
        // Each spawn index sits three units further along x from the shelf start, and rafSeviyesi
        // is the y offset; for i = 2 and rafSeviyesi = 1.5 the offset is (6, 1.5).
        beklemePozisyonu = EverGreen.rafSiseIlkPozisyon + new Vector2(spawnSirasi * 3,rafSeviyesi);

        switch (objeTuru)
        {
            case AtilabilirObjeTipleri.NormalObje:
                lock (MyGameManager.Instance.listeBekleyenObjeler)
                {
                    MyGameManager.Instance.listeBekleyenObjeler.Add(this);
                }
                break;
            case AtilabilirObjeTipleri.BonusObje:

                lock (MyGameManager.Instance.listeBonusBekleyenObjeler)
                {
                    MyGameManager.Instance.listeBonusBekleyenObjeler.Add(this);
                }
                break;
            case AtilabilirObjeTipleri.Patlayici:

                lock (MyGameManager.Instance.listeBonusBekleyenObjeler)
                {
                    MyGameManager.Instance.listePatlayiciBekleyenObjeler.Add(this);
                }
                break;
            default:
                lock (MyGameManager.Instance.listeBekleyenObjeler)
                {
                    MyGameManager.Instance.listeBekleyenObjeler.Add(this);
                }
                break;
        }
        // Parking comes last, so a newly set up object starts hidden, at its computed spot and off
        // the shootable layer until aktifYap runs.
        inaktifYap();
    }
}
