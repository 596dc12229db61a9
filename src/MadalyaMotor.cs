/*
 * Keeps the player's earned medals in a list seeded from the saved stats without duplicates.
 * MadalyaKazandir adds a medal only once and then asks MyGameManager to save stats.
 */
using UnityEngine;
using System.Collections.Generic;
public class MadalyaMotor  {

    List<MadalyaTipleri> kazanilmisMadalyalar = new List<MadalyaTipleri>();

    public MadalyaMotor() {
        Kur();
    }

    public void TestMadalya() {
        // Logs each earned medal for debugging.
        Debug.Log("testing madalya");
        foreach (var item in MadalyaStatus())
        {
            Debug.Log("Kazanilan" + item);
        }
    }

    void Kur() {
        foreach (var item in MyGameManager.Instance.MySavedStats.kazanilmisMadalyalar)
		{
            if (kazanilmisMadalyalar.Contains(item))
                continue;
			
			kazanilmisMadalyalar.Add(item);		    
		}
    }
	
    public List<MadalyaTipleri> MadalyaStatus()
    {
        // Returns the internal list itself, so callers that change it change this object's state.
        return kazanilmisMadalyalar;
    }

	public bool MadalyaKazanmisMi(MadalyaTipleri madalya) {
		foreach (var item in kazanilmisMadalyalar) {
			if (madalya == item)
				return true;
				
		}
        return false;
	}
    public void MadalyaKazandir(MadalyaTipleri madalya) {
		if(MadalyaKazanmisMi(madalya))
			return;
		else{
			kazanilmisMadalyalar.Add(madalya);
			MyGameManager.Instance.SaveMyStats();
		}
    }
}
