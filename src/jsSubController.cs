/*
 * Runs the celebration effects: three jsFlowing objects shown and hidden together, a pool of
 * maxBallons balloon slots and three fireworks. Start must run first, because it looks up the
 * jsFlowing components and allocates the arrays. DispAll stores a Z range and turns on Update,
 * which randomly fills empty slots, lifts balloons and frees a slot once its balloon passes y 150.
 * The makeBalloons coroutine fills every empty slot around a point and fires the fireworks in
 * sequence. Hide destroys all instances and stops Update.
 */
using UnityEngine;

[System.Serializable]
public class jsSubController : MonoBehaviour
{
    /// 必勝の音 
    public GameObject hikou = null;
    /// 菊の音１ 
    public GameObject kiku1 = null;
    /// 菊の音２ 
    public GameObject kiku2 = null;


    /// <summary>
    /// Read in Start to size objs and blnMove; every balloon loop runs up to this count.
    /// </summary>
    public int maxBallons;

    /// 風船０１ 
    public GameObject bln01 = null;
    /// 風船０２ 
    public GameObject bln02 = null;
    /// 風船０３ 
    public GameObject bln03 = null;
    /// 風船０４ 
    public GameObject bln04 = null;
    /// 風船０５ 
    public GameObject bln05 = null;
    /// 風船０６ 
    public GameObject bln06 = null;
    /// 風船０７ 
    public GameObject bln07 = null;

    /// 花火１ 
    public GameObject hanabi1 = null;
    /// 花火２ 
    public GameObject hanabi2 = null;
    /// 花火３ 
    public GameObject hanabi3 = null;

    /// <summary>
    /// Rise speed of each slot's balloon in units per second, drawn from 3 to 20 whenever the slot
    /// is filled.
    /// </summary>
    float[] blnMove;
    /// <summary>
    /// Loop counter field shared by Start and Update; Hide and makeBalloons use a local j instead.
    /// </summary>
    int i;

    float minZ;
    float maxZ;
    /// <summary>
    /// Gates Update; DispAll sets it and Hide clears it.
    /// </summary>
    bool isMove;

    jsFlowing jsHikou;      //!< 必勝の音 
    jsFlowing jsKiku1;      //!< 菊の音１
    jsFlowing jsKiku2;      //!< 菊の音２
    /// <summary>
    /// A null entry marks a free slot, and only free slots are refilled by Update or makeBalloons.
    /// </summary>
    GameObject[] objs;      //!< 風船
    /// <summary>
    /// Holds the three firework instances from makeBalloons so that Hide can destroy them.
    /// </summary>
    GameObject[] hnbs;

    public virtual void  Start(){

        // The hikou, kiku1 and kiku2 objects must be assigned and carry a jsFlowing component,
        // because Hide and DispAll call into these references.
        jsHikou = (jsFlowing)hikou.GetComponent("jsFlowing");
        jsKiku1 = (jsFlowing)kiku1.GetComponent("jsFlowing");
        jsKiku2 = (jsFlowing)kiku2.GetComponent("jsFlowing");

        blnMove = new float[maxBallons];
        objs = new GameObject[maxBallons];
        for( i = 0 ; i < maxBallons ; i++ )
            objs[i] = null;

        hnbs = new GameObject[3];
        for( i = 0 ; i < hnbs.Length; i++ )
            hnbs[i] = null;
    }

    public virtual void  Hide(){

        isMove = false;
        jsHikou.Hide();
        jsKiku1.Hide();
        jsKiku2.Hide();

        // Nulling each slot after Destroy frees it, so a later DispAll or makeBalloons can fill it
        // again.
        for( int j = 0 ; j < maxBallons ; j++ )
        {
            if( objs[j] != null )
            {
                Destroy( objs[j] );
                objs[j] = null;
            }
        }
        
        for( int j = 0 ; j < hnbs.Length; j++ )
        {
            if( hnbs[j] != null )
            {
                Destroy(hnbs[j]);
                hnbs[j] = null;
            }
        }
    }

    public virtual void  DispAll( float _minZ , float _maxZ )
    {
        jsHikou.Disp();
        jsKiku1.Disp();
        jsKiku2.Disp();
        minZ = _minZ;
        maxZ = _maxZ;
        isMove = true;
    }


    /// <summary>
    /// Must be started with StartCoroutine. It fills each empty slot at once at y -1, within ±8 of
    /// pos in X and Z, and leaves existing balloons alone.
    /// </summary>
    public virtual System.Collections.IEnumerator makeBalloons( Vector3 campos , Vector3 pos ){

        for( int j = 0 ; j < maxBallons ; j++ )
        {
            if( objs[j] == null )
            {
                // The int overload of Random.Range excludes the maximum, so n is 0 to 6 and picks
                // one of the seven prefabs evenly.
                int n = Random.Range(0,7);
                if( n==0 ) objs[j] = (GameObject)Instantiate( bln01, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );
                else if( n==1 ) objs[j] = (GameObject)Instantiate( bln02, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );
                else if( n==2 ) objs[j] = (GameObject)Instantiate( bln03, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );
                else if( n==3 ) objs[j] = (GameObject)Instantiate( bln04, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );
                else if( n==4 ) objs[j] = (GameObject)Instantiate( bln05, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );
                else if( n==5 ) objs[j] = (GameObject)Instantiate( bln06, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );
                else            objs[j] = (GameObject)Instantiate( bln07, new Vector3( Random.Range( -8.0f , 8.0f ) + pos.x , -1 , Random.Range( -8.0f , 8.0f ) + pos.z ), Quaternion.identity );                

                objs[j].transform.parent = transform;
                blnMove[j] = Random.Range(3.0f,20.0f);
            }
        }

        // The fireworks are placed along campos at 30, then 20, then 10 times its length, with
        // jitter of ±8, ±4 and 0. For example, with campos (0,0,1) the first burst lands near
        // pos+(0,0,30).
        Vector3 v = campos * 30;
        v.x += Random.Range(-8.0f,8.0f);
        v.y += Random.Range(-8.0f,8.0f);
        v.z += Random.Range(-8.0f,8.0f);
        hnbs[0] = (GameObject)Instantiate( hanabi1,pos + v , Quaternion.identity );

        // Waits 0.7 s, then 0.4 s more, so the three bursts are spread over 1.1 s.
        yield return new WaitForSeconds(0.7f);


        v = campos * 20;
        v.x += Random.Range(-4.0f,4.0f);
        v.y += Random.Range(-4.0f,4.0f);
        v.z += Random.Range(-4.0f,4.0f);
        hnbs[1] = (GameObject)Instantiate( hanabi2,pos + v , Quaternion.identity );

        yield return new WaitForSeconds(0.4f);

        v = campos * 10;
        hnbs[2] = (GameObject)Instantiate( hanabi3, pos + v , Quaternion.identity );
    }




    public virtual void  Update(){
        if( !isMove ) return;
        for( i = 0 ; i < maxBallons ; i++ )
        {
            if( objs[i] == null )
            {
                // Each empty slot spawns with probability 0.001 per frame. With 20 empty slots at
                // 60 fps, that is about 1.2 new balloons per second.
                if( Random.value < 0.999f ) continue;

                int n = Random.Range(0,7);
                // New balloons appear anywhere within ±50 in X and within DispAll's Z range, at y
                // -1.
                if( n==0 ) objs[i] = (GameObject)Instantiate( bln01, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );
                else if( n==1 ) objs[i] = (GameObject)Instantiate( bln02, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );
                else if( n==2 ) objs[i] = (GameObject)Instantiate( bln03, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );
                else if( n==3 ) objs[i] = (GameObject)Instantiate( bln04, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );
                else if( n==4 ) objs[i] = (GameObject)Instantiate( bln05, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );
                else if( n==5 ) objs[i] = (GameObject)Instantiate( bln06, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );
                else            objs[i] = (GameObject)Instantiate( bln07, new Vector3( Random.Range( -50.0f , 50.0f ) , -1 , Random.Range( minZ , maxZ ) ), Quaternion.identity );                

                objs[i].transform.parent = transform;
                blnMove[i] = Random.Range(3.0f,20.0f);
            }
            else
            {
                // When rising straight up, a balloon at speed 10 starting from y -1 reaches 150
                // after about 15 s.
                objs[i].transform.Translate( Vector3.up * blnMove[i] * Time.deltaTime );
                if( objs[i].transform.position.y >= 150 )
                {
                    Destroy( objs[i] );
                    objs[i] = null;
                }
            }
        }
    }
}
