/*
 * A reusable combo popup sprite: Kur picks its sprite by combo factor and hides it, AktifYap shows
 * it at a screen position, and a coroutine plays its animation, parks it and hides it again two
 * seconds later. The durum field tracks whether it is waiting or active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboObjesi : MonoBehaviour {

    public int faktor;
    public int spawnSirasi;
    public ComboDurumu durum;

    public Vector3 beklemePozisyonu;
    SpriteRenderer myRenderer;
    GameObject oyunObjesi;
	static Sprite[] mySprites;

	public Sprite mySprite;
    Animator myAnimator;

    void Awake() {
        oyunObjesi = gameObject;
        myAnimator = oyunObjesi.GetComponent<Animator>();
        myRenderer = gameObject.GetComponent<SpriteRenderer>();
        oyunObjesi.layer = EverGreen.rayCastIgnoreRaycastLayerNumber;
        durum = ComboDurumu.Bekliyor;
        // Sprites load once into a static array shared by every instance, and Kur depends on it
        // being filled.
        if(mySprites==null)
        	mySprites = Resources.LoadAll<Sprite>("Sprites");
        
    }

    public void AktifYap(Vector3 yeniPozisyonu) {
        // The object is activated first because StartCoroutine below fails on an inactive object.
        oyunObjesi.SetActive(true);
        yeniPozisyonu = Camera.main.ScreenToWorldPoint(yeniPozisyonu);
        yeniPozisyonu.z = 10;
        durum = ComboDurumu.Aktif;
        oyunObjesi.transform.position = yeniPozisyonu;
        StartCoroutine(inAktifYap());
    }

    IEnumerator inAktifYap() {
        // Raising the flag for one frame and then clearing it starts the animation once.
        myAnimator.SetBool("animasyonuOynat",true);
        yield return null;
        myAnimator.SetBool("animasyonuOynat",false);
        yield return new WaitForSeconds(0.5f);
        oyunObjesi.transform.position = beklemePozisyonu;
        yield return new WaitForSeconds(1.5f);
        durum = ComboDurumu.Bekliyor;
        oyunObjesi.SetActive(false);
    }

    public void Kur(int spawnSirasi, int comboFaktor, Vector3 beklemePozisyonu) {
        this.spawnSirasi = spawnSirasi;
        this.beklemePozisyonu = beklemePozisyonu;
        faktor = comboFaktor;
        foreach (var item in mySprites)
        {
            // Factor 3 matches a sprite named combox3. With no match, mySprite keeps its previous
            // value.
            if(item.name == "combox"+comboFaktor){
                mySprite = item;
                break;
            }
        }
        myRenderer.sprite = mySprite;
        oyunObjesi.SetActive(false);
    }

}
