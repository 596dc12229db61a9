/*
 * Global static registry for scene objects, cameras, layer numbers, launch points and settings.
 * Kur fills it once, guarded by kuruldu, by finding named scene objects. Those objects must be in
 * the loaded scene and MyGameManager.Instance must be ready, and other code reading these fields
 * must run after it. Layer numbers are resolved when the class is first touched.
 */
using UnityEngine;

public static class EverGreen {
    static bool kuruldu = false;

    public static MadalyaMotor madalyaMotor;
    
    public static bool isGameRunning = false;    
    public static bool isGamePaused = false;

    public static GameObject gameOverReport;
    public static GameObject barrel;    
    public static BarrelMotor barrelMotor;
    public static Camera cameraSecond;
    public static Camera cameraMain;

    public static float resim_kucultme_katsayisi;

    public static UpgradeMotor upgradeMotor;

    /// <summary>
    /// NameToLayer returns -1 for a layer name that is not defined in the project.
    /// </summary>
    public static int rayCastVurulabilirLayerNumber = LayerMask.NameToLayer("VurulabilirObje");
    public static int rayCastIgnoreRaycastLayerNumber = LayerMask.NameToLayer("Ignore Raycast");
    public static int rayCastMyPlayerLayerNumber = LayerMask.NameToLayer("MyPlayer");
    public static int rayCastMermiLayerNumber = LayerMask.NameToLayer("Mermi");
    public static int rayCastGameOverGUILayerNumber = LayerMask.NameToLayer("GameOverGUI");
    public static int rayCastMenuObjeleriGUILayerNumber = LayerMask.NameToLayer("MenuObjeleri");

    public static Vector2 rafSiseIlkPozisyon = new Vector2(20, 0);
    public static Vector2[] firlatmaNoktalari = new Vector2[4];
    public static Vector2[] bonusFirlatmaNoktalari = new Vector2[2];
    public static Vector2[] firlatmaForceListesi = new Vector2[10];
    
    public static float volume_music_value = 75;
    public static float volume_sound_value = 50;
    
    public static void Kur() {
        if (kuruldu)
            return;
        // The array order does not follow the object names: index 0 is FirlatmaNoktasi01 and index
        // 1 is FirlatmaNoktasi00. Only x and y are kept.
        Vector3 pos = GameObject.Find("FirlatmaNoktasi01").transform.position;
        firlatmaNoktalari[0] = new Vector2(pos.x, pos.y);
        pos = GameObject.Find("FirlatmaNoktasi00").transform.position;
        firlatmaNoktalari[1] = new Vector2(pos.x, pos.y);
        pos = GameObject.Find("FirlatmaNoktasi11").transform.position;
        firlatmaNoktalari[2] = new Vector2(pos.x, pos.y);
        pos = GameObject.Find("FirlatmaNoktasi10").transform.position;
        firlatmaNoktalari[3] = new Vector2(pos.x, pos.y);

        Vector3 bonusPos = GameObject.Find("BonusFirlatmaNoktasi00").transform.position;
        bonusFirlatmaNoktalari[0] = new Vector2(bonusPos.x, bonusPos.y);
        bonusPos = GameObject.Find("BonusFirlatmaNoktasi11").transform.position;
        bonusFirlatmaNoktalari[1] = new Vector2(bonusPos.x, bonusPos.y);

        // Ten launch forces: indices 0 to 4 have x 0.5 and indices 5 to 9 have x 1.0, and each
        // group steps y from 12.5 to 14.5 by 0.5.
        firlatmaForceListesi[0] = new Vector2(0.5f, 12.5f);
        firlatmaForceListesi[1] = new Vector2(0.5f, 13.0f);
        firlatmaForceListesi[2] = new Vector2(0.5f, 13.5f);
        firlatmaForceListesi[3] = new Vector2(0.5f, 14.0f);
        firlatmaForceListesi[4] = new Vector2(0.5f, 14.5f);
        firlatmaForceListesi[5] = new Vector2(1.0f, 12.5f);
        firlatmaForceListesi[6] = new Vector2(1.0f, 13.0f);
        firlatmaForceListesi[7] = new Vector2(1.0f, 13.5f);
        firlatmaForceListesi[8] = new Vector2(1.0f, 14.0f);
        firlatmaForceListesi[9] = new Vector2(1.0f, 14.5f);

        cameraMain = Camera.main;
        cameraSecond=GameObject.Find("GameOverCamera").GetComponent<Camera>();

        // MadalyaMotor's constructor reads the saved stats from MyGameManager.Instance, so they
        // must be loaded before Kur runs.
        madalyaMotor = new MadalyaMotor();

        kuruldu = true;
        gameOverReport = GameObject.Find("GameOverReport");
        barrel = GameObject.Find("Barrel");
        barrelMotor = barrel.GetComponent<BarrelMotor>();

        // Scale is ekran_genisligi.x over 640, clamped to 0.5..1 and rounded to two decimals. A
        // width of 480 gives 0.75, 300 gives 0.47 clamped to 0.5, and 1080 gives 1.
        resim_kucultme_katsayisi = Mathf.Clamp(MyGameManager.Instance.ekran_genisligi.x / 640, 0.5f , 1);
		resim_kucultme_katsayisi = Mathf.Round (resim_kucultme_katsayisi * 100) / 100;

        upgradeMotor = new UpgradeMotor();

    }
   

}
