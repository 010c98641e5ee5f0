/*
 * Runs a touch game on one component, with the integer flag as the state that Update, Click and
 * the PushBtn handlers all switch on. In state 0, clicks place points on the z=50 plane and join
 * them with stretched segments. Button 1 builds an offset path VP from those points and orbits the
 * camera rig around it; a click then flies the rig overhead so clicks can drop random prefabs onto
 * the y=0 plane. Button 1 again starts a ride along VP with gravity-like speed until the last
 * vertex. The rig then plays the goal effects and offers a replay or a full reset. Start must run
 * first, because it sizes the arrays and caches the button components every other method uses.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class jsKeyController : MonoBehaviour
{
    /// <summary>
    /// Capacity of go, go2 and VP, so it is also the most points a player can place.
    /// </summary>
    public int _Max;
    public GameObject gcam;
    public Camera cam;
    public GameObject emptyGO;
    public GameObject decy;
    public GameObject TouchPoint;
    public GameObject Lines;
    public GameObject tr2;
    public GameObject tr3;
    public GameObject sub;

    /// <summary>
    /// Depth added to every existing point and segment each time a new point is placed, so older
    /// points are pushed further along z.
    /// </summary>
    public float addLine;
    /// <summary>
    /// Cross-section scale for each segment while drawing; moveCamInit later flattens it to 0.5 by
    /// 0.01.
    /// </summary>
    public float szLine;

    /// <summary>
    /// Three speed presets; setNowSpeed copies one set into the unsuffixed fields below, chosen by
    /// nowSpeed.
    /// </summary>
    public float GravDown1;
    public float GravUp1;
    public float MaxSpeed1;
    public float MinSpeed1;
    public float MaxSpeedRotate1;
    public float MinSpeedRotate1;

    public float GravDown2;
    public float GravUp2;
    public float MaxSpeed2;
    public float MinSpeed2;
    public float MaxSpeedRotate2;
    public float MinSpeedRotate2;

    public float GravDown3;
    public float GravUp3;
    public float MaxSpeed3;
    public float MinSpeed3;
    public float MaxSpeedRotate3;
    public float MinSpeedRotate3;

    /// <summary>
    /// speedL is the current travel speed along the path, and speedR is the rate at which the rig
    /// turns toward each segment's heading.
    /// </summary>
    public float speedL;
    public float speedR;
    public float GravDown;
    public float GravUp;
    public float MaxSpeed;
    public float MinSpeed;
    public float MaxSpeedRotate;
    public float MinSpeedRotate;

    public GameObject downObjParent;
    public GameObject downObj1a;
    public GameObject downObj1b;
    public GameObject downObj2a;
    public GameObject downObj2b;
    public GameObject downObj2c;
    public GameObject downObj3a;
    public GameObject downObj3b;
    public GameObject downObj3c;
    public GameObject downObj4a;
    public GameObject downObj4b;
    public GameObject downCrash;

    /// <summary>
    /// Largest look-around offset, in degrees, that dragging can add during the ride.
    /// </summary>
    public float ViewRangeLR;
    public float ViewRangeUD;

    public GameObject camPos1;
    public GameObject camPos2;
    public GameObject camPos3;
    public GameObject camPos4;
    public GameObject camPos5;

    public GameObject touchStartText;

    public GameObject btn1;
    public GameObject btn2a;
    public GameObject btn2b;
    public GameObject btn2c;
    public GameObject btn2d;
    public GameObject btn3;
    public GameObject btn4;
    public GameObject btn5;
    public GameObject btn6;
    public GameObject btnAll;

    public AudioClip sndBtan;
    public AudioClip sndMkCst;
    public AudioClip sndMkObj;
    public AudioClip sndGoal;
    public int sndLine;
    public AudioClip sndLine1;
    public AudioClip sndLine2;
    public AudioClip sndLine3;
    public AudioClip sndLine4;
    public AudioClip sndLine5;
    public AudioClip sndLine6;
    public AudioClip sndLine7;

    private jsButton jsBtn1;
    private jsButton jsBtn2a;
    private jsButton jsBtn2b;
    private jsButton jsBtn2c;
    private jsButton jsBtn2d;
    private jsButton jsBtn3;
    private jsButton jsBtn4;
    private jsButton jsBtn5;
    private jsButton jsBtn6;
    private jsButtonAll jsBtnAll;

    public GameObject debug_v1GO;
    public GameObject debug_v2GO;
    public GameObject debug_v3GO;

    /// <summary>
    /// go holds touch-point instances, go2 the segment joining point k to point k-1 (go2[0] is
    /// never set), and VP the offset path vertices, all indexed by point number.
    /// </summary>
    private GameObject[] go;
    private GameObject[] go2;
    private Vector3[] VP;
    private Vector3 pos;
    /// <summary>
    /// p is the drawing plane z=50, and p2 is the ground plane y=0 used for placing prefabs.
    /// </summary>
    private Plane p;
    private Plane p2;
    /// <summary>
    /// i counts placed points and bounds every loop over go, go2 and VP; j is a shared loop index
    /// that several methods overwrite.
    /// </summary>
    private int i;
    private int j;
    private int k;
    private Ray ray;
    private float depth;
    private LineRenderer lr;

    /// <summary>
    /// Which of the four prefab groups makeTowns draws from, 0 to 3.
    /// </summary>
    private int nowTownPos;
    /// <summary>
    /// Game state: 0 draw, 1 orbit, 2 place prefabs, 3 wait for press, 4 wait for release, 5 ride,
    /// 6 goal delay, 7 idle.
    /// </summary>
    private int flag;
    /// <summary>
    /// i2 is the index of the VP vertex the rig is heading to, and i3 is 1 when that segment still
    /// needs its heading set up and 2 while it is travelled.
    /// </summary>
    private int i2;
    private int i3;

    private int nowSpeed;

    private jsSubController jsSub;
    /// <summary>
    /// Selected camera view 0 to 5, applied by chgView; 5 also locks the camera's world rotation
    /// during the ride.
    /// </summary>
    private int viewflag;

    private AndroidJavaClass UnityPlayer;
    private AndroidJavaObject act;
    
    private float myTime;
    private float lineLen;
    private Vector3 lineVec;
    private int m;
    private Vector3 v1;
    private Vector3 v2;
    private float d1;
    private float d2;
    private float d3;

    private Vector3 camPoint;
    private float camHigherMax;
    private float camHigher;
    private float camLen;
    private float camDeg;
    private float camHigherAdd;
    private float camDegAdd;
    private bool isPosition;
    private Vector3 camPoint2;
    private Quaternion camQ;

    private GameObject tmpgo;
    private GameObject tmpgo2;
    private int rnum;
    public BoxCollider bc;

    private Vector3 next;
    private float mvUD;
    private float mvLR;
    private float mvUDMax;
    private float mvLRMax;
    private Quaternion Qua;
    /// <summary>
    /// Local rotation of the chosen view, which moveCam uses as the base for the drag offsets mvLR
    /// and mvUD.
    /// </summary>
    private Quaternion CamBkLocalRotation;

    private Vector3 vTrVec;
    private Vector3 vTrPos;
    private float vLen;
    private float angleX;
    private float angleY;

    private float pitch;

    public virtual void Start() {
        // On Android the current activity is fetched once here, so the Escape handler in Update
        // can call into Java.
        if( Application.platform == RuntimePlatform.Android ){
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            act = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        // A plane with normal -forward through (0,0,50) is the plane z=50, where clicked screen
        // rays land.
        p = new Plane( -Vector3.forward, new Vector3( 0f, 0, 50f ) ); 
        go = new GameObject[_Max];
        go2 = new GameObject[_Max];
        VP = new Vector3[_Max];
        jsBtn1 = (jsButton)btn1.GetComponent("jsButton");
        jsBtn2a = (jsButton)btn2a.GetComponent("jsButton");
        jsBtn2b = (jsButton)btn2b.GetComponent("jsButton");
        jsBtn2c = (jsButton)btn2c.GetComponent("jsButton");
        jsBtn2d = (jsButton)btn2d.GetComponent("jsButton");
        jsBtn3 = (jsButton)btn3.GetComponent("jsButton");
        jsBtn4 = (jsButton)btn4.GetComponent("jsButton");
        jsBtn5 = (jsButton)btn5.GetComponent("jsButton");
        jsBtn6 = (jsButton)btn6.GetComponent("jsButton");
        jsBtnAll = (jsButtonAll)btnAll.GetComponent("jsButtonAll");

        jsSub = (jsSubController)sub.GetComponent("jsSubController");
        nowSpeed=0;
        // The preset must be copied before initV, which reads MinSpeed and MinSpeedRotate into
        // speedL and speedR.
        setNowSpeed();
        viewflag = 1;
        initV();
    }
    /// <summary>
    /// Resets counters, speeds, rig pose, trailing objects and sound index, and returns to draw
    /// state 0; eraseObj has to run before this, since it loops up to i.
    /// </summary>
    public virtual void initV() {
        i = 0;
        j = 0;
        i2 = 0;
        i3 = 0;
        speedL = MinSpeed;
        speedR = MinSpeedRotate;
        gcam.transform.position = new Vector3(0f, 0.1f, 0f );
        gcam.transform.rotation = Quaternion.Euler( 325, 0, 0 );
        cam.transform.localPosition = new Vector3(0f, 0f, 0f );
        cam.transform.localRotation = Quaternion.identity;
        flag = 0;
        nowTownPos = 0;
        // tr2 and tr3 are parked far off screen until moveCam places them behind the rig.
        tr2.transform.position = new Vector3(0f, -100f, -10000 );
        tr3.transform.position = new Vector3(0f, -100f, -10000 );
        jsSub.Hide();
        sndLine = 0;

        touchStartText.guiText.enabled = false;
        jsBtnAll.setClickType1();
    }
    /// <summary>
    /// Destroys every touch point and segment up to i, then every spawned prefab under
    /// downObjParent; the null checks cover go2[0], which is never created.
    /// </summary>
    public virtual void eraseObj() {
        for (j = 0; j < i; j++) {
            if (go[j] != null) GameObject.Destroy(go[j]);
            if (go2[j] != null) GameObject.Destroy(go2[j]);
        }
        foreach (Transform a in downObjParent.transform) {
            GameObject.Destroy(a.gameObject);
        }
    }

    public virtual void Update() {
        // Unity reports the Android back key as Escape; it forwards a call to the Java method
        // testNow on the activity.
        if( Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) ){
            act.Call("testNow","Hello!",1.0f,2);
        }
        switch (flag) {
            // Nothing runs per frame while drawing; Click does that work.
            case 0:
                return;
            case 1:
                cameraWork();
                break;
            case 2:
                // Flies the rig overhead each frame until makeTownInit sets isPosition; after
                // that, the buttons appear once, guarded by jsBtn1 not yet being enabled.
                if (!isPosition) makeTownInit();
                else {
                    if (!jsBtn1.getEnable()) {
                        jsBtn1.DispButton();
                        jsBtn2a.DispButton();
                        jsBtn2b.DispButton();
                        jsBtn2c.DispButton();
                        jsBtn2d.DispButton();
                        setBtnAlpha();
                    }
                }
                break;
            case 3://カメラ位置選択
                //カメラが開始位置を指している場合に、画面をクリックしたら、ゴールローリングサンダー後のカメラワーク
                touchStartText.guiText.enabled = Mathf.CeilToInt(Time.time) % 2==0;
                // Starting the ride needs a full press followed by a release: state 3 waits for
                // the press, and state 4 waits for the release.
                if (jsBtnAll.isClicking) flag = 4;
                break;
            case 4:
                touchStartText.guiText.enabled = Mathf.CeilToInt(Time.time) % 2==0;
                if (!jsBtnAll.isClicking) {
                    flag = 5;
                    touchStartText.guiText.enabled = false;
                    gcam.audio.Play();
                }
                break;
            case 5://ゴールローリングサンダー中
                if (jsBtnAll.isClicking) {
                    // Maps the drag position to a look offset in -1..1 of the range. With a screen
                    // width of 800 and DrugPos.x of 600, (600-400)/400 = 0.5, so the offset is
                    // half of ViewRangeLR; the vertical term flips y first.
                    mvLRMax = ViewRangeLR * ((jsBtnAll.DrugPos.x - Screen.width / 2f) / (Screen.width / 2f));
                    mvUDMax = ViewRangeUD * ((Screen.height - jsBtnAll.DrugPos.y - Screen.height / 2f) / (Screen.height / 2f));
                } else {
                    // Without a drag, both targets ease back toward zero at twice their range per
                    // second.
                    if (mvLRMax > 0) mvLRMax -= ViewRangeLR * 2 * Time.deltaTime;
                    if (mvLRMax < 0) mvLRMax += ViewRangeLR * 2 * Time.deltaTime;
                    if (mvUDMax > 0) mvUDMax -= ViewRangeUD * 2 * Time.deltaTime;
                    if (mvUDMax < 0) mvUDMax += ViewRangeUD * 2 * Time.deltaTime;
                }
                // moveCam returns true only once the last vertex has been passed; jsBtn5 being
                // disabled keeps the goal sequence to a single run.
                if (moveCam()) {
                    //ゴール
                    if (!jsBtn5.getEnable()) {
                        jsBtn3.HideButton();
                        jsBtn4.HideButton();
                        flag = 6;
                        gcam.audio.Stop();
                        this.gameObject.audio.Stop();
                        this.gameObject.audio.PlayOneShot(sndGoal, 1f);
                        StartCoroutine(jsSub.makeBalloons(cam.transform.forward, gcam.transform.position));
                        // Restarts the timer that state 6 counts up to 4 seconds before showing
                        // the replay and reset buttons.
                        myTime = 0;
                    }
                }
                break;
            case 6://ゴール
                myTime += Time.deltaTime;
                if (myTime >= 4f) {
                    jsBtn5.DispButton();
                    jsBtn6.DispButton();
                    flag = 7;
                }
                break;
            case 7:
                break;
        }
    }
    public virtual void Click(Vector3 clickPos) {
        switch (flag) {
            case 0://線をひく
                // A click adds a point only if the array has room and the ray hits the z=50 plane.
                if (i < _Max) {
                    ray = cam.ScreenPointToRay(clickPos);
                    if (p.Raycast(ray, out depth)) {
                        // Existing points are shifted first, so only the new point sits exactly on
                        // z=50, with each older point one addLine further per later click.
                        zure();
                        pos = ray.origin + ray.direction * depth;
                        // i is raised before line(), which therefore finds the new point at index
                        // i-1.
                        i++;
                        line();
                        this.gameObject.audio.Stop();
                        // sndLine steps through clips 1 to 7 on successive clicks; value 6 falls
                        // to the default clip, and the wrap below returns it to 0.
                        switch (sndLine) {
                            case 0:
                                this.gameObject.audio.PlayOneShot(sndLine1, 1f);
                                break;
                            case 1:
                                this.gameObject.audio.PlayOneShot(sndLine2, 1f);
                                break;
                            case 2:
                                this.gameObject.audio.PlayOneShot(sndLine3, 1f);
                                break;
                            case 3:
                                this.gameObject.audio.PlayOneShot(sndLine4, 1f);
                                break;
                            case 4:
                                this.gameObject.audio.PlayOneShot(sndLine5, 1f);
                                break;
                            case 5:
                                this.gameObject.audio.PlayOneShot(sndLine6, 1f);
                                break;
                            default:
                                this.gameObject.audio.PlayOneShot(sndLine7, 1f);
                                break;
                        }
                        sndLine++;
                        if (sndLine > 6) sndLine=0;
                    }
                }
                if (!jsBtn1.getEnable())
                    if (i >= 10) jsBtn1.DispButton();
                break;
            case 1://カメラワーク待ち
                // Any click ends the orbit; clearing isPosition makes Update run the fly-over in
                // state 2.
                isPosition = false;
                makeTownInitStart();
                flag = 2;
                break;
            case 2://タウン位置調整
                ray = cam.ScreenPointToRay(clickPos);
                if (p2.Raycast(ray, out depth)) {
                    pos = ray.origin + ray.direction * depth;
                    // The ray hit on y=0 gives the x and z where a prefab is spawned.
                    makeTowns(pos.x, pos.z);
                    this.gameObject.audio.PlayOneShot(sndMkObj, 1f);
                }
                break;
            case 3://カメラ位置選択
                break;
            case 4:
                break;
            case 5://ゴールローリングサンダー中
                break;
            case 6://ゴール
                break;
            case 7://クリア
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Runs as a coroutine so that the second sound can follow the first by 0.3 seconds.
    /// </summary>
    public virtual IEnumerator PushBtn1() {
        switch (flag) {
            case 0:
                // makeDecy must come before makeCameraWork, which reads VP[0].
                makeDecy();
                makeCameraWork();
                jsBtn1.HideButton();
                jsBtnAll.setClickType2();
                flag = 1;//カメラワーク
                this.gameObject.audio.PlayOneShot(sndBtan, 1f);
                yield return new WaitForSeconds(0.3f);
                this.gameObject.audio.PlayOneShot(sndMkCst, 1f);
                break;
            case 1:
                break;
            case 2:
                jsBtn1.HideButton();
                jsBtn2a.HideButton();
                jsBtn2b.HideButton();
                jsBtn2c.HideButton();
                jsBtn2d.HideButton();
                jsBtn3.DispButton();
                jsBtn4.DispButton(nowSpeed);
                flag = 3;
                // moveCamInit puts the rig at VP[0], and the single moveCam call sets the first
                // segment's heading, so the view is ready while state 3 waits.
                moveCamInit();
                moveCam();
                this.gameObject.audio.PlayOneShot(sndBtan, 1f);
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            default:
                break;
        }
    }
    public virtual void PushBtn2a() {
        nowTownPos = 0;
        setBtnAlpha();
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
    }
    public virtual void PushBtn2b() {
        nowTownPos = 1;
        setBtnAlpha();
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
    }
    public virtual void PushBtn2c() {
        nowTownPos = 2;
        setBtnAlpha();
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
    }
    public virtual void PushBtn2d() {
        nowTownPos = 3;
        setBtnAlpha();
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
    }
    public virtual void setBtnAlpha() {
        // The selected group's button is drawn at 0.5 alpha and the other three at 0.2.
        jsBtn2a.Alpha(nowTownPos != 0 ? 0.2f : 0.5f);
        jsBtn2b.Alpha(nowTownPos != 1 ? 0.2f : 0.5f);
        jsBtn2c.Alpha(nowTownPos != 2 ? 0.2f : 0.5f);
        jsBtn2d.Alpha(nowTownPos != 3 ? 0.2f : 0.5f);
    }
    public virtual void PushBtn3() {
        viewflag++;
        // Cycles 1, 2, 3, 4, 5, 0, 1 and so on, starting from 1 as set in Start.
        if (viewflag > 5) viewflag = 0;
        chgView();
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
    }
    public virtual void PushBtn4() {
        nowSpeed++;
        // Cycles the preset 0, 1, 2, 0; the new values are used from the next moveCam frame.
        if (nowSpeed >= 3) nowSpeed = 0;
        setNowSpeed();
        jsBtn4.DispButton(nowSpeed);
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
    }
    public virtual void setNowSpeed() {
        switch (nowSpeed) {
            case 0:
                GravDown = GravDown1;
                GravUp = GravUp1;
                MaxSpeed = MaxSpeed1;
                MinSpeed = MinSpeed1;
                MaxSpeedRotate = MaxSpeedRotate1;
                MinSpeedRotate = MinSpeedRotate1;
                break;
            case 1:
                GravDown = GravDown2;
                GravUp = GravUp2;
                MaxSpeed = MaxSpeed2;
                MinSpeed = MinSpeed2;
                MaxSpeedRotate = MaxSpeedRotate2;
                MinSpeedRotate = MinSpeedRotate2;
                break;
            case 2:
                GravDown = GravDown3;
                GravUp = GravUp3;
                MaxSpeed = MaxSpeed3;
                MinSpeed = MinSpeed3;
                MaxSpeedRotate = MaxSpeedRotate3;
                MinSpeedRotate = MinSpeedRotate3;
                break;
        }
    }
    public virtual void PushBtn5() {
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
        jsBtn5.HideButton();
        jsBtn6.HideButton();
        jsBtn3.DispButton();
        jsBtn4.DispButton(nowSpeed);
        // Replays the ride with the same path and prefabs, going back to state 3 just as button 1
        // does.
        flag = 3;
        jsSub.Hide();
        jsSub.DispAll(50f, 300);
        moveCamInit();
        moveCam();
    }
    public virtual void PushBtn6() {
        this.gameObject.audio.PlayOneShot(sndBtan, 1f);
        jsBtn5.HideButton();
        jsBtn6.HideButton();
        // Goes back to drawing: state is set before cleanup, and eraseObj runs before initV so
        // that i still holds the old point count.
        flag = 0;
        eraseObj();
        initV();
    }

    public virtual void zure() {
        // go2[0] is skipped because the first point has no segment.
        for (j = 0; j < i; j++) {
            go[j].transform.position = new Vector3(go[j].transform.position.x, go[j].transform.position.y, go[j].transform.position.z + addLine);
            if (j != 0) go2[j].transform.position = new Vector3(go2[j].transform.position.x, go2[j].transform.position.y, go2[j].transform.position.z + addLine);
        }
    }
    ///1線をひく
    public virtual void line() {
        // j is the index of the point just counted; only points after the first get a segment back
        // to the previous point.
        j = i - 1;
        if (j <= 0) {
            go[j] = (GameObject)GameObject.Instantiate(TouchPoint, pos, Quaternion.identity);
        } else {
            go[j] = (GameObject)GameObject.Instantiate(TouchPoint, pos, Quaternion.identity);
            go2[j] = (GameObject)GameObject.Instantiate(Lines);
            // The segment is placed at the midpoint and its z scale is set to the distance between
            // the points; LookAt then turns its local z toward the new point. With addLine 0,
            // points (0,0,50) and (3,4,50) give length 5 and midpoint (1.5,2,50).
            lineLen = Vector3.Distance(go[j].transform.position, go[j - 1].transform.position);
            lineVec = Vector3.Lerp(go[j].transform.position, go[j - 1].transform.position, 0.5f);
            go2[j].transform.position = lineVec;
            go2[j].transform.localScale = new Vector3(szLine, szLine, lineLen);
            go2[j].transform.LookAt(go[j].transform);
        }
    }

    /// <summary>
    /// Builds VP by posing decy at each point and reading back the world position of its child
    /// decyChild, so each vertex is the point shifted by that child's offset, turned to match the
    /// path.
    /// </summary>
    public virtual void makeDecy() {
        if (i < 2) return;
        v1 = go[1].transform.position - go[0].transform.position;
        decy.transform.position = go[0].transform.position;
        // 360/2/PI converts the atan2 result from radians to degrees; the first point faces along
        // the direction to the second.
        decy.transform.rotation = Quaternion.Euler(0, 0, 360 / 2 / Mathf.PI * (Mathf.Atan2(v1.y, v1.x)));
        VP[0] = decy.transform.FindChild("decyChild").position;
        for (m = 1; m < i - 1; m++) {
            v1 = go[m - 1].transform.position - go[m].transform.position;
            d1 = 360 / 2 / Mathf.PI * (Mathf.Atan2(v1.y, v1.x));
            v1 = go[m + 1].transform.position - go[m].transform.position;
            d2 = 360 / 2 / Mathf.PI * (Mathf.Atan2(v1.y, v1.x));
            // d1 and d2 are the directions to the previous and next points. d3 wraps their
            // difference into 0..360, and d1 - d3/2 is a bisecting direction. For previous to the
            // left (180) and next to the right (0), d3 = 180 and the bisector is 90, so the
            // rotation is 0.
            d3 = d1 - d2;
            if (d3 < 0) d3 += 360;
            d3 = d1 - d3 / 2;
            decy.transform.position = go[m].transform.position;
            decy.transform.rotation = Quaternion.Euler(0, 0, -90 + d3);
            VP[m] = decy.transform.FindChild("decyChild").position;
        }
        // After the loop m equals i-1, including i=2 where the loop does not run, so the last
        // point faces along the direction from its predecessor.
        v1 = go[m].transform.position - go[m - 1].transform.position;
        decy.transform.position = go[m].transform.position;
        decy.transform.rotation = Quaternion.Euler(0, 0, 360 / 2 / Mathf.PI * (Mathf.Atan2(v1.y, v1.x)));
        VP[m] = decy.transform.FindChild("decyChild").position;
    }
    public virtual void makeCameraWork() {
        // Height rises by 66 per second up to 330, and the angle turns 72 degrees per second, so
        // the climb takes 5 seconds and each full orbit takes 5 seconds.
        camHigherMax = 330;
        camHigher = 0;
        camHigherAdd = camHigherMax / 5;
        // camLen equals camPoint.z, so at the starting angle of -90 the orbit position is (0,
        // camHigher, 0), directly under the rig's reset position.
        camPoint = new Vector3(0, 0, (Mathf.Abs(VP[0].z) - gcam.transform.position.z + 50) / 2);
        camLen = camPoint.z;
        camDeg = -90f;
        camDegAdd = 360f / 5f;
    }
    public virtual void cameraWork() {
        gcam.transform.position = new Vector3(camPoint.x + Mathf.Cos(((camDeg) / 360 * 2 * Mathf.PI)) * camLen, camHigher, camPoint.z + Mathf.Sin(((camDeg) / 360 * 2 * Mathf.PI)) * camLen);
        gcam.transform.LookAt(camPoint);
        // The look-at point climbs at half the camera's rate and stops at 165.
        camPoint.y += camHigherAdd / 2 * Time.deltaTime;
        if (camPoint.y > camHigherMax / 2) camPoint.y = camHigherMax / 2;
        camDeg += camDegAdd * Time.deltaTime;
        camHigher += camHigherAdd * Time.deltaTime;
        if (camHigher > camHigherMax) camHigher = camHigherMax;
    }
    public virtual void makeTownInitStart() {
        camPoint.x = 0;
        camPoint.y = 0;
        // The overhead point sits over the z midpoint of the first and last path vertices, at the
        // orbit's maximum height of 330.
        camPoint.z = (VP[0].z - VP[i - 1].z) / 2 + VP[i - 1].z;
        camPoint2 = new Vector3(camPoint.x, camHigherMax, camPoint.z);

        camQ = Quaternion.identity;
        // A pitch of 90 degrees points the camera straight down.
        camQ.eulerAngles = new Vector3(90f,camQ.eulerAngles.y,camQ.eulerAngles.z);
        p2 = new Plane(Vector3.up, new Vector3( 0f, 0, 0f ) ); 
    }
    public virtual void makeTownInit() {
        // A lerp factor of 5*deltaTime closes a fixed share of the gap each frame; the position
        // snaps once within 0.1, and the rotation is left at whatever it has reached.
        gcam.transform.position = Vector3.Lerp(gcam.transform.position, camPoint2, 5 * Time.deltaTime);
        gcam.transform.rotation = Quaternion.Lerp(gcam.transform.rotation, camQ, 5 * Time.deltaTime);
        if (Vector3.Distance(gcam.transform.position, camPoint2) <= 0.1f) {
            isPosition = true;
            gcam.transform.position = camPoint2;
        }
    }
    public virtual void makeTowns(float x, float z) {
        switch (nowTownPos) {
            case 0:
                // Random.Range with integer arguments excludes the upper bound, so (0,2) gives 0
                // or 1 and (0,3) gives 0 to 2.
                rnum = UnityEngine.Random.Range(0, 2);
                if (rnum == 0) tmpgo = downObj1a;
                else tmpgo = downObj1b;
                break;
            case 1:
                rnum = UnityEngine.Random.Range(0, 3);
                if (rnum == 0) tmpgo = downObj2a;
                else if (rnum == 1) tmpgo = downObj2b;
                else tmpgo = downObj2c;
                break;
            case 2:
                rnum = UnityEngine.Random.Range(0, 3);
                if (rnum == 0) tmpgo = downObj3a;
                else if (rnum == 1) tmpgo = downObj3b;
                else tmpgo = downObj3c;
                break;
            case 3:
                rnum = UnityEngine.Random.Range(0, 2);
                if (rnum == 0) tmpgo = downObj4a;
                else tmpgo = downObj4b;
                break;
            default:
                return;
        }
        bc = (BoxCollider)tmpgo.collider;
        // The instance is raised by half its BoxCollider height plus 0.1 above the y=0 click
        // plane, and is parented under downObjParent so eraseObj can find it.
        tmpgo2 = (GameObject)GameObject.Instantiate(
            tmpgo,
            new Vector3(x,bc.size.y/2f+0.1f, z),
            Quaternion.identity
            );
        tmpgo2.transform.parent = downObjParent.transform;
    }
    public virtual void moveCamInit() {
        // The ride starts from rest at vertex 0, with i2 pointing at vertex 1 and i3 asking for a
        // heading setup.
        speedL = 0;
        mvUD = 0;
        mvLR = 0;
        mvUDMax = 0;
        mvLRMax = 0;
        i2 = 1;
        i3 = 1;
        cam.transform.position = Vector3.zero;
        cam.transform.rotation = Quaternion.identity;
        gcam.transform.position = VP[0];
        // Segments are flattened to 0.5 by 0.01 in cross-section while keeping their length.
        for (j = 1; j < i; j++) go2[j].transform.localScale = new Vector3(0.5f, 0.01f, go2[j].transform.localScale.z);

        jsSub.DispAll(50f, 300);
        // chgView applies the current view's local pose and records CamBkLocalRotation after the
        // camera's world pose has been reset.
        chgView();
    }
    public virtual bool moveCam() {
        // Reaching i2 == i means every vertex up to i-1 has been passed.
        if (i2 >= i) {
            return true;
        } else {
            //スタートをチェック
            if (i3 == 1) {
                // emptyGO is a heading target: yaw 90 with a pitch of minus the segment's atan2
                // angle in the xy plane; on the first segment the rig snaps to it instead of
                // turning.
                emptyGO.transform.position = VP[i2 - 1];
                emptyGO.transform.rotation = Quaternion.identity;
                next = VP[i2] - VP[i2 - 1];
                angleX = -(360 / 2 / Mathf.PI * (Mathf.Atan2(next.y, next.x)));
                emptyGO.transform.eulerAngles = new Vector3(emptyGO.transform.eulerAngles.x, 90, emptyGO.transform.eulerAngles.z);
                emptyGO.transform.eulerAngles = new Vector3(angleX, emptyGO.transform.eulerAngles.y, emptyGO.transform.eulerAngles.z);
                next = VP[i2];
                i3++;
                if (i2 == 1) gcam.transform.rotation = emptyGO.transform.rotation;
            }
            if (i3 == 2) {
                // The look offsets chase their drag targets at three times the range per second,
                // clamped so they land exactly on the target.
                if (mvLR < mvLRMax) {
                    mvLR += ViewRangeLR * 3 * Time.deltaTime;
                    if (mvLR >= mvLRMax) mvLR = mvLRMax;
                } else if (mvLR > mvLRMax) {
                    mvLR -= ViewRangeLR * 3 * Time.deltaTime;
                    if (mvLR <= mvLRMax) mvLR = mvLRMax;
                }
                if (mvUD < mvUDMax) {
                    mvUD += ViewRangeUD * 3 * Time.deltaTime;
                    if (mvUD >= mvUDMax) mvUD = mvUDMax;
                } else if (mvUD > mvUDMax) {
                    mvUD -= ViewRangeUD * 3 * Time.deltaTime;
                    if (mvUD <= mvUDMax) mvUD = mvUDMax;
                }
                // The rig turns toward the segment heading at speedR. View 5 ignores the drag,
                // while other views add mvLR yaw and mvUD pitch on top of the view's base
                // rotation.
                gcam.transform.rotation = Quaternion.Lerp(gcam.transform.rotation, emptyGO.transform.rotation, speedR * Time.deltaTime);
                if( viewflag==5 ){
                    cam.transform.rotation=Quaternion.identity;
                }else{
                    Qua=CamBkLocalRotation;
                    Qua.eulerAngles=new Vector3(Qua.eulerAngles.x,Qua.eulerAngles.y+mvLR,Qua.eulerAngles.z);
                    Qua.eulerAngles=new Vector3(Qua.eulerAngles.x+mvUD,Qua.eulerAngles.y,Qua.eulerAngles.z);
                    cam.transform.localRotation = Quaternion.Lerp(cam.transform.localRotation, Qua, MaxSpeedRotate * Time.deltaTime);
                }
            }
            //移動
            gcam.transform.position = Vector3.MoveTowards(gcam.transform.position, next, speedL * Time.deltaTime);
            // Walks backward from the rig through VP[i2-1], VP[i2-2] and so on, using up 2 units
            // of path. If the rig is 1.5 from VP[i2-1] and the vertex before that is 3 further
            // back, tr2 ends 0.5 past VP[i2-1] on that segment.
            vLen = 2f;
            vTrPos = gcam.transform.position;
            for (j = i2 - 1; j >= 0; --j) {
                vTrVec = VP[j] - vTrPos;
                if ((vLen - vTrVec.magnitude) <= 0) {
                    vTrVec.Normalize();
                    tr2.transform.position = vTrPos + vTrVec * vLen;
                    tr2.transform.rotation = Quaternion.Lerp(tr2.transform.rotation, gcam.transform.rotation, 0.5f);
                    break;
                } else {
                    vLen -= vTrVec.magnitude;
                    vTrPos = VP[j];
                }
            }
            // j below zero means less than 2 units of path lie behind the rig, so tr2 is placed 2
            // units from it in the direction from VP[1] to VP[0].
            if (j < 0) {
                vTrVec = VP[0] - VP[1];
                vTrVec.Normalize();
                tr2.transform.position = gcam.transform.position + vTrVec * 2f;
                tr2.transform.rotation = emptyGO.transform.rotation;
            }
            // The same walk over 4 units places tr3 further back than tr2.
            vLen = 4f;
            vTrPos = gcam.transform.position;
            for (j = i2 - 1; j >= 0; j--) {
                vTrVec = VP[j] - vTrPos;
                if ((vLen - vTrVec.magnitude) <= 0) {
                    vTrVec.Normalize();
                    tr3.transform.position = vTrPos + vTrVec * vLen;
                    tr3.transform.rotation = Quaternion.Lerp(tr3.transform.rotation, gcam.transform.rotation, 0.5f);
                    break;
                } else {
                    vLen -= vTrVec.magnitude;
                    vTrPos = VP[j];
                }
            }
            if (j < 0) {
                vTrVec = VP[0] - VP[1];
                vTrVec.Normalize();
                tr3.transform.position = gcam.transform.position + vTrVec * 4f;
                tr3.transform.rotation = emptyGO.transform.rotation;
            }
            // Below MinSpeed the rig gains MinSpeed/3 per second, so starting from 0 it reaches
            // MinSpeed in about 3 seconds. After that it speeds up going down toward next, capped
            // at MaxSpeed, and slows going up, floored at MinSpeed.
            if (speedL < MinSpeed) speedL += (MinSpeed / 3) * Time.deltaTime;
            else {
                if (gcam.transform.position.y > next.y) {
                    speedL += GravDown * Time.deltaTime;
                    if (speedL >= MaxSpeed) speedL = MaxSpeed;
                }
                if (gcam.transform.position.y < next.y) {
                    speedL -= GravUp * Time.deltaTime;
                    if (speedL <= MinSpeed) speedL = MinSpeed;
                }
            }
            // Turn rate scales with speed. With MinSpeed 2, MaxSpeed 10 and speedL 6, the factor
            // is 4/10 = 0.4 of the way from MinSpeedRotate to MaxSpeedRotate.
            speedR = MinSpeedRotate + (MaxSpeedRotate - MinSpeedRotate) * ((speedL - MinSpeed) / MaxSpeed);
            // Within 0.05 of the vertex, the rig moves on to the next one, and i3 = 1 makes the
            // next frame set up that segment's heading.
            if (Vector3.Distance(gcam.transform.position, next) <= 0.05f) {
                i2++;
                i3 = 1;
            }

            // Maps MinSpeed..MaxSpeed to an audio pitch of 0.7..1.3; while still speeding up to
            // MinSpeed, the pitch falls below 0.7.
            pitch = ((speedL - MinSpeed)/(MaxSpeed-MinSpeed)*0.6f)+0.7f;
            gcam.audio.pitch=pitch;

            return false;
        }
    }
    public virtual void chgView() {
        switch (viewflag) {
            // View 0 puts the camera at the rig's own pose; views 1 to 5 copy the local pose of
            // camPos1 to camPos5.
            case 0:
                cam.transform.localPosition = new Vector3(0f, 0f, 0f );
                cam.transform.localRotation = Quaternion.identity;
                CamBkLocalRotation=cam.transform.localRotation;
                break;
            case 1:
                cam.transform.localPosition = camPos1.transform.localPosition;
                cam.transform.localRotation = camPos1.transform.localRotation;
                CamBkLocalRotation=cam.transform.localRotation;
                break;
            case 2:
                cam.transform.localPosition = camPos2.transform.localPosition;
                cam.transform.localRotation = camPos2.transform.localRotation;
                CamBkLocalRotation=cam.transform.localRotation;
                break;
            case 3:
                cam.transform.localPosition = camPos3.transform.localPosition;
                cam.transform.localRotation = camPos3.transform.localRotation;
                CamBkLocalRotation=cam.transform.localRotation;
                break;
            case 4:
                cam.transform.localPosition = camPos4.transform.localPosition;
                cam.transform.localRotation = camPos4.transform.localRotation;
                CamBkLocalRotation=cam.transform.localRotation;
                break;
            case 5:
                cam.transform.localPosition = camPos5.transform.localPosition;
                cam.transform.localRotation = camPos5.transform.localRotation;
                CamBkLocalRotation=cam.transform.localRotation;
                break;
        }

    }
}
