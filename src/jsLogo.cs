using UnityEngine;

[System.Serializable]
public class jsLogo : MonoBehaviour
{
    public float baseX;

    /// logo(英語) 
    public Texture2D MeshEng = null;

    float w;
    float h;

    public virtual void  Start(){

        if( MeshEng != null && (Application.systemLanguage).ToString() != "Japanese" )
            gameObject.guiTexture.texture = MeshEng;

        float a = Screen.width / baseX;
        float x = 0;
        float y = 0;
        Vector3 pos = gameObject.transform.position;
        pos.x = x;
        pos.y = y;
        pos.z = 0.01f;
        gameObject.transform.position = pos;

        w = gameObject.guiTexture.pixelInset.width * a;
        h = gameObject.guiTexture.pixelInset.height * a;
        Rect r = gameObject.guiTexture.pixelInset;
        r.width = w;
        gameObject.guiTexture.pixelInset = r;
        r = gameObject.guiTexture.pixelInset;
        r.height = h;
        gameObject.guiTexture.pixelInset = r;

        x = (Screen.width - w) / 2;
        r = gameObject.guiTexture.pixelInset;
        r.x = x;
        gameObject.guiTexture.pixelInset = r;
        y = Screen.height - h;
        r = gameObject.guiTexture.pixelInset;
        r.y = y;
        gameObject.guiTexture.pixelInset = r;

        gameObject.guiTexture.enabled = true;

    }

    public virtual void Main() { }    
}
