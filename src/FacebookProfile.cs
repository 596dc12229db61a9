/*
 * Plain data holder for a social profile's id, names, image URL, score, picture and silhouette
 * flag.
 */
using UnityEngine;

public class FacebookProfile {

    // içerece public özellikler: id,first_name,last_name,prof_image_url, silhuete mi değil mi,
    public string id = string.Empty;
    public string first_name = string.Empty;
    public string last_name = string.Empty;
    public string profile_image_url = string.Empty;    

    public Texture2D MyPicture {
        get {
            // The picture is created lazily on first read as a blank 50×50 ARGB32 texture without
            // mipmaps, so the getter never returns null, even after null is assigned.
            if (myPicture == null) {
                myPicture = new Texture2D(50, 50, TextureFormat.ARGB32, false);
                
            }
            return myPicture;
        }
        set { myPicture = value;}
    }
    
    bool profile_image_is_silhoutte = false;
    Texture2D myPicture = null;
    public int score = 0;
    public bool Profile_image_is_silhoutte {
        get { return profile_image_is_silhoutte; }
        set { if (value == true)
                profile_image_is_silhoutte = true;
            else
                profile_image_is_silhoutte = false;
        }
    }
}
