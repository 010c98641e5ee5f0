/*
 * Stretches a GUITexture over the whole screen and reports touches to call_PushBtn as "Click"
 * messages carrying the mouse position. In type 1 a drag sends another Click each time the pointer
 * gets 50 pixels or more from the last reported point; in type 2 only the press is sent.
 */
using UnityEngine;

public class jsButtonAll : MonoBehaviour {
   public GameObject call_PushBtn;		//ボタンを押したときにお知らせする先。
   public bool isClicking;
   public Vector3 DrugPos;
   
   private int w;
   private int h;
   private Vector3 v;
   private int type;
   
   public void Start () {
	   
	//位置とサイズ調整
	  Vector3 pos = gameObject.transform.position;
	  pos.x = 0;
	  pos.y = 0;
	  pos.z = 0;
        gameObject.transform.position = pos;
	  w = Screen.width;
	  h = Screen.height;
	  Rect inset = gameObject.guiTexture.pixelInset;
	  inset.x = 0;
	  inset.y = 0;
	  inset.width = w;
	  inset.height = h;
			gameObject.guiTexture.pixelInset = inset;
        type = 1;
	   isClicking= false;
    }
    public void setClickType1() { type=1;}
    public void setClickType2() { type=2;}

   public void OnMouseDown () {
        isClicking= true;
       v = Input.mousePosition;
       call_PushBtn.SendMessage("Click", v);
   }

   public void OnMouseDrag () {
       DrugPos = Input.mousePosition;
       if(type == 1)
       {
           // Under 50 pixels nothing is sent and the old anchor point is kept.
           if(Vector3.Distance(v, DrugPos)<50)
           {

           }else{
           v = DrugPos;
           call_PushBtn.SendMessage("Click", v);
           }
       }
   }

   public void OnMouseUp () {
       isClicking= false;
   }

}
