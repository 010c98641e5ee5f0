/*
 * Scales a GUITexture logo by the ratio of screen width to baseX and centres it along the top of
 * the screen. When the system language is not Japanese and MeshEng is set, it uses MeshEng as the
 * texture.
 */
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

        if( MeshEng != null && Application.systemLanguage.ToString() != "Japanese" )
            gameObject.guiTexture.texture = MeshEng;

        // For example, with baseX 480 on a 960-wide screen, a is 2, so a 200x50 inset becomes
        // 400x100.
        float a = Screen.width / baseX;
        Vector3 pos = gameObject.transform.position;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0.01f;
        gameObject.transform.position = pos;

        w = gameObject.guiTexture.pixelInset.width * a;
        h = gameObject.guiTexture.pixelInset.height * a;
        Rect r = gameObject.guiTexture.pixelInset;
        r.width = w;
        r.height = h;

        r.x = (Screen.width - w) / 2;
        r.y = Screen.height - h;
        gameObject.guiTexture.pixelInset = r;

        gameObject.guiTexture.enabled = true;

    }
}
