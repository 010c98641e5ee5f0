/*
 * Shows a GUITexture button that slides up from below the screen and, on release, sends
 * call_Message to call_PushBtn. Start scales the inset to the screen, parks it below the bottom
 * edge and disables it; DispButton enables it and Update raises it until it rests at bY, while
 * HideButton drops it back below.
 */
using UnityEngine;

public class jsButton : MonoBehaviour {
   public GameObject call_PushBtn;		//ボタンを押したときにお知らせする先。
   public string call_Message;		//呼び出すメソッド名。
   public float baseX;		//スクリーン幅が％指定なので配置場所を決めるための基準に使う値
   public Texture2D MeshEng;
   public Texture2D tglMesh0;
   public Texture2D tglMesh1;
   public Texture2D tglMesh2;
   
   private bool isDisp;
   private bool isSet;
   private float bX;
   private float bY;
   private float bY2;
   private float Ylen;
   
   private float w;
   private float h;
   private float mvX = 3.0f;
   private float mvY = -3.0f;
   
   
   public void Start () {

        //日本語以外ならば英語版へ。
	   if(MeshEng != null && Application.systemLanguage.ToString() != "Japanese"){ gameObject.guiTexture.texture = MeshEng; }
	//位置とサイズ調整
        Vector3 pos = gameObject.transform.position;
		pos.x = 0;
		pos.y = 0;
		pos.z = 0.01f;
        gameObject.transform.position = pos;
	   // Every inset value is scaled by this; baseX 640 on a 1280-wide screen gives 2, turning a
	   // 100x50 inset at y 20 into 200x100 at y 40.
	   var Xlen = Screen.width / baseX;
	   w = gameObject.guiTexture.pixelInset.width * Xlen;
	   h = gameObject.guiTexture.pixelInset.height * Xlen;
	   bX = gameObject.guiTexture.pixelInset.x * Xlen;
	   bY = gameObject.guiTexture.pixelInset.y * Xlen; //ボタン位置Yの確定と
            // Start y puts the top edge as far below the screen as the resting bottom is above it:
            // -100 - 40 = -140.
            bY2 = 0 - h - bY;
                // Slide distance, 180 here; Update moves five times this per second, so the slide
                // takes about 0.2 s.
                Ylen = bY - bY2;
	  Rect inset = gameObject.guiTexture.pixelInset;
	  inset.width = w;
	  inset.height = h;
	  inset.x = bX;
	  inset.y = bY2;
			gameObject.guiTexture.pixelInset = inset;
	  
	  isSet = false;
	   isDisp = false;
	   gameObject.guiTexture.enabled = false;
                
    }
    public bool getEnable(){ return gameObject.guiTexture.enabled; }

    public void Alpha(float alpha)
    {
        Color col = gameObject.guiTexture.color;
		col.a = alpha;
			gameObject.guiTexture.color = col;
    }
    

    public void HideButton()
    {
        isDisp = false;

		Rect inset = gameObject.guiTexture.pixelInset;
		inset.y = bY2;
			gameObject.guiTexture.pixelInset = inset;
	  gameObject.guiTexture.enabled = false;
    }
    public void DispButton()
    {
                isDisp = true;
          isSet = false;
          gameObject.guiTexture.enabled = true;
    
    }
    //テクスチャをこちらから指定する場合。
    public void DispButton(int num)
    {
        //メッシュ替えできるだけで「トグルモード」ではない。
        if(num == 0)
               gameObject.guiTexture.texture = tglMesh0;
     else if(num == 1)
               gameObject.guiTexture.texture = tglMesh1;
     else if(num == 2)
              gameObject.guiTexture.texture = tglMesh2;
           
            // A num outside 0 to 2 keeps the current texture.
            isDisp = true;
          isSet = false;
          gameObject.guiTexture.enabled = true;
    }
    public void OnMouseDown()
    {
		Rect inset = gameObject.guiTexture.pixelInset;
		// The pressed offset is taken from the resting position, not the current one.
		inset.x = bX + mvX;
		inset.y = bY + mvY;
			gameObject.guiTexture.pixelInset = inset;
    }
    public void OnMouseUp()
    {
		Rect inset = gameObject.guiTexture.pixelInset;
		inset.x = bX;
		inset.y = bY;
			gameObject.guiTexture.pixelInset = inset;
        //連絡先へ信号を送る。
        call_PushBtn.SendMessage(call_Message,SendMessageOptions.DontRequireReceiver);
    }
    
   public void Update () {
       if(!isDisp) return;
       if(!isSet)
       {
    	   Rect inset = gameObject.guiTexture.pixelInset;
    	   inset.y += Ylen * 5 * Time.deltaTime;
    		gameObject.guiTexture.pixelInset = inset;
    	   // Clamp any overshoot from a long frame, then stop sliding.
    	   if(inset.y >= bY)
    	   {
    		inset.y = bY;
    			gameObject.guiTexture.pixelInset = inset;
    		isSet = true;
    	   }        
       }
	}
}
