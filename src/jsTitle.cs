/*
 * Drives the title screen. On the first Update it shows two jsFlowing objects and the button and
 * records the rest heights of three objects; after that, each frame it bobs those objects on a
 * sine wave and spawns and lifts random balloons. On Android it fetches the current activity and
 * calls Java methods on Escape and on button press. On other platforms the button goes straight to
 * CallBackInterStitial. PushBtnTitle1 plays the click sound, waits 0.5 s, then picks one of these
 * two paths.
 */
using UnityEngine;

[System.Serializable]
public class jsTitle : MonoBehaviour
{
    /// ０１ 
    public GameObject kikyu1 = null;
    /// ０２ 
    public GameObject kikyu2 = null;
    /// ボタン 
    public GameObject btnt1 = null;


    /// コーン１ 
    public GameObject cst1 = null;
    /// コーン２ 
    public GameObject cst2 = null;
    /// コーン３ 
    public GameObject cst3 = null;



    public int maxBallons;
    // X
    public float minX;
    public float maxX;
    // Z
    public float minZ;
    public float maxZ;

    public GameObject bln01 = null;
    public GameObject bln02 = null;
    public GameObject bln03 = null;
    public GameObject bln04 = null;
    public GameObject bln05 = null;
    public GameObject bln06 = null;
    public GameObject bln07 = null;

    public AudioClip sndBtn = null;


    int i;
    jsFlowing jsKikyu1;
    jsFlowing jsKikyu2;
    jsButton jsButton;

    GameObject[] objs;
    float[] blnMove;

    bool isStart;

    /// 
    /// 並走型モバイル関連 
    /// 
    AndroidJavaClass UnityPlayer;
    AndroidJavaObject act;

    public virtual void  Start(){

        if (Application.platform == RuntimePlatform.Android) {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // act stays null on other platforms, and PushBtnTitle1 tests it to choose between the
            // Java call and loading the scene directly.
            act = UnityPlayer.GetStatic < AndroidJavaObject > ("currentActivity");
        }


        isStart = false;
        jsKikyu1 = (jsFlowing)kikyu1.GetComponent("jsFlowing");
        jsKikyu2 = (jsFlowing)kikyu2.GetComponent("jsFlowing");
        jsButton = (jsButton)btnt1.GetComponent("jsButton");

        blnMove = new float[maxBallons];
        objs = new GameObject[maxBallons];
        for( i = 0 ; i < maxBallons ; i++ )
            objs[i] = null;
    }

    public virtual void  Update(){

        if (Application.platform == RuntimePlatform.Android) 
        {
            if( Input.GetKeyDown(KeyCode.Escape) )
                act.Call("testNow" , "Hello!" , 1f , 2);
        }

        // Runs once, on the first frame; isStart stops it from repeating.
        if( !isStart )
        {
            isStart = true;
            jsKikyu1.Disp();
            jsKikyu2.Disp();
            jsButton.DispButton();

            // The X and Z of cst1 act as the centre around which balloons spawn.
            x = cst1.transform.position.x;
            z = cst1.transform.position.z;
            cst1Y = cst1.transform.position.y;
            cst2Y = cst2.transform.position.y;
            cst3Y = cst3.transform.position.y;
            
            // A random starting phase for each object keeps the three from bobbing in step.
            cst1Deg = Random.Range(0,360.0f);
            cst2Deg = Random.Range(0,360.0f);
            cst3Deg = Random.Range(0,360.0f);
        }

        Vector3 p;
        p = cst1.transform.position;
        // Each object moves 0.03 above and below its recorded rest height.
        p.y = cst1Y + Mathf.Sin( Mathf.Deg2Rad * cst1Deg ) * 0.03f;
        cst1.transform.position = p;
        p = cst2.transform.position;
        p.y = cst2Y + Mathf.Sin( Mathf.Deg2Rad * cst2Deg ) * 0.03f;
        cst2.transform.position = p;
        p = cst3.transform.position;
        p.y = cst3Y + Mathf.Sin( Mathf.Deg2Rad * cst3Deg ) * 0.03f;
        cst3.transform.position = p;

        // At 720 degrees per second each object completes two cycles a second, which is 12 degrees
        // a frame at 60 fps. Subtracting 360 keeps each angle below 360.
        cst1Deg += 720 * Time.deltaTime;
        if( cst1Deg >= 360 ) cst1Deg -= 360;
        cst2Deg += 720 * Time.deltaTime;
        if( cst2Deg >= 360 ) cst2Deg -= 360;
        cst3Deg += 720 * Time.deltaTime;
        if( cst3Deg >= 360 ) cst3Deg -= 360;


        for( i = 0 ; i < maxBallons ; i++ )
        {
            if( objs[i] != null )
            {
                objs[i].transform.Translate( Vector3.up * blnMove[i] * Time.deltaTime );
                if( objs[i].transform.position.y >= 40 )
                {
                    Destroy( objs[i] );
                    objs[i] = null;
                }
            }
            else
            {
                // Each empty slot spawns with probability 0.005 per frame.
                if( Random.value < 0.995f ) continue;

                int chk = Random.Range(0,7);
                if( chk==0 ) Bln = bln01;
                else if( chk==1 ) Bln = bln02;
                else if( chk==2 ) Bln = bln03;
                else if( chk==3 ) Bln = bln04;
                else if( chk==4 ) Bln = bln05;
                else if( chk==5 ) Bln = bln06;
                else              Bln = bln07;


                xx = Random.Range( minX,maxX );
                zz = Random.Range( minZ,maxZ );

                // Pushes each offset at least 1.5 away from the centre on both axes. For example,
                // 0.4 becomes 1.9 and -0.2 becomes -1.7.
                xx = (xx>=0)? xx + 1.5f : xx - 1.5f;
                zz = (zz>=0)? zz + 1.5f : zz - 1.5f;

                // Balloons spawn at y 20 and are destroyed at y 40. When rising straight up at
                // speed 4, one lasts 5 s. Unlike in jsSubController, they are not parented.
                objs[i] = (GameObject)Instantiate( Bln, new Vector3( x + xx , 20 , z + zz ), Quaternion.identity );
                blnMove[i] = Random.Range(3.0f,20.0f);
            }            
        }

    }

    float x;
    float z;
    GameObject Bln;
    float xx;
    float zz;

    float cst1Y;
    float cst2Y;
    float cst3Y;
    float cst1Deg;
    float cst2Deg;
    float cst3Deg;

    /// <summary>
    /// Must be started as a coroutine. The 0.5 s wait lets the click sound play before the next
    /// step.
    /// </summary>
    public virtual System.Collections.IEnumerator PushBtnTitle1() {

        gameObject.audio.PlayOneShot( sndBtn, 1f );

        yield return new WaitForSeconds(0.5f);

        if (act != null)
            act.Call("testNow2" , "");
        else
            CallBackInterStitial("");
    }

    /// <summary>
    /// The string argument is unused; the method loads the "Main" scene.
    /// </summary>
    public virtual void CallBackInterStitial( string s )
    {
        Application.LoadLevel ("Main");
    }
}
