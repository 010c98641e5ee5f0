// The Title and Main scenes, built in code as the Unity scenes hold them: objects, components,
// transforms and the inspector's field values. Textures and clips are blank placeholders named
// after the fields that hold them; prefabs are templates kept out of the scene.
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        const float BaseX = 640;   // the width the layout was drawn for; the scripts scale it to the screen

        /// <summary>
        /// The screen size and platform are set before the first Load so that Start methods already
        /// see them; each scene must be registered before Load looks it up by name.
        /// </summary>
        public static void Start(bool android)
        {
            Player.SetScreen(960, 640);
            if (android) Player.SetPlatform(RuntimePlatform.Android);
            Player.Register("Title", TitleScene);
            Player.Register("Main", MainScene);
            Player.Load("Title");
        }

        static void TitleScene()
        {
            // Frame reports the first object holding a Camera, which here is this one at (0, 2,
            // -10).
            Obj("Main Camera", 0, 2, -10).AddComponent<Camera>();

            // Gui names the GUITexture's texture after the object, so the logo shows a texture
            // named logo, while MeshEng is a second texture handed to the script.
            var logo = Gui("logo", 0, 0, 320, 80).AddComponent<jsLogo>();
            logo.baseX = BaseX;
            logo.MeshEng = Tex("MeshEng");

            var title = new GameObject("title");
            var t = title.AddComponent<jsTitle>();
            title.AddComponent<AudioSource>();
            t.kikyu1 = Flowing("kikyu1", -6, 5, 15, 0.5f);
            t.kikyu2 = Flowing("kikyu2", 6, 4, 18, 0.5f);
            // The button's script gets the title object and the message name PushBtnTitle1; the
            // title script itself keeps only the button's GameObject.
            t.btnt1 = Button("btnt1", 220, 80, 200, 66, title, "PushBtnTitle1").gameObject;
            t.cst1 = Obj("cst1", -1, 0, 5);
            t.cst2 = Obj("cst2", 0, 0, 5.5f);
            t.cst3 = Obj("cst3", 1, 0, 5);
            t.maxBallons = 5;
            t.minX = -10;
            t.maxX = 10;
            t.minZ = -5;
            t.maxZ = 15;
            GameObject[] b = Balloons();
            t.bln01 = b[0]; t.bln02 = b[1]; t.bln03 = b[2]; t.bln04 = b[3]; t.bln05 = b[4]; t.bln06 = b[5]; t.bln07 = b[6];
            t.sndBtn = Clip("sndBtn");
        }

        static void MainScene()
        {
            // Created before the controller: its Start calls jsSub.Hide(), which needs this Start first.
            var sub = new GameObject("sub").AddComponent<jsSubController>();
            // This is the same helper as the title scene's kikyu objects, with a larger last
            // argument (2 against 0.5) going to UpDownLen.
            sub.hikou = Flowing("hikou", -20, 30, 120, 2);
            sub.kiku1 = Flowing("kiku1", 15, 25, 160, 2);
            sub.kiku2 = Flowing("kiku2", 25, 35, 220, 2);
            sub.maxBallons = 20;
            GameObject[] b = Balloons();
            sub.bln01 = b[0]; sub.bln02 = b[1]; sub.bln03 = b[2]; sub.bln04 = b[3]; sub.bln05 = b[4]; sub.bln06 = b[5]; sub.bln07 = b[6];
            sub.hanabi1 = Player.Prefab("hanabi1");
            sub.hanabi2 = Player.Prefab("hanabi2");
            sub.hanabi3 = Player.Prefab("hanabi3");

            var controller = new GameObject("controller");
            var k = controller.AddComponent<jsKeyController>();
            controller.AddComponent<AudioSource>();
            // sub is handed over as its GameObject, not as the jsSubController component.
            k.sub = sub.gameObject;
            k._Max = 30;
            k.addLine = 5;
            k.szLine = 0.3f;
            (k.GravDown1, k.GravUp1, k.MaxSpeed1, k.MinSpeed1, k.MaxSpeedRotate1, k.MinSpeedRotate1) = (8, 4, 30, 6, 4, 2);
            (k.GravDown2, k.GravUp2, k.MaxSpeed2, k.MinSpeed2, k.MaxSpeedRotate2, k.MinSpeedRotate2) = (12, 6, 45, 9, 6, 3);
            (k.GravDown3, k.GravUp3, k.MaxSpeed3, k.MinSpeed3, k.MaxSpeedRotate3, k.MinSpeedRotate3) = (16, 8, 60, 12, 8, 4);
            k.ViewRangeLR = 60;
            k.ViewRangeUD = 30;
            k.sndBtan = Clip("sndBtan");
            k.sndMkCst = Clip("sndMkCst");
            k.sndMkObj = Clip("sndMkObj");
            k.sndGoal = Clip("sndGoal");
            k.sndLine1 = Clip("sndLine1");
            k.sndLine2 = Clip("sndLine2");
            k.sndLine3 = Clip("sndLine3");
            k.sndLine4 = Clip("sndLine4");
            k.sndLine5 = Clip("sndLine5");
            k.sndLine6 = Clip("sndLine6");
            k.sndLine7 = Clip("sndLine7");

            // gcam carries the AudioSource with the ride clip; the camera and the five camPos
            // markers are created as its children, placed relative to it.
            k.gcam = new GameObject("gcam");
            k.gcam.AddComponent<AudioSource>().clip = Clip("ride");
            k.cam = Child("cam", k.gcam, 0, 0, 0, 0, 0).AddComponent<Camera>();
            k.camPos1 = Child("camPos1", k.gcam, 0, 1.5f, -4, 10, 0);
            k.camPos2 = Child("camPos2", k.gcam, 0, 5, -12, 20, 0);
            // Child turns pitch about x and yaw about y, so camPos3 sits 8 units to the side with
            // a -90 yaw, and camPos4 sits 15 units up with a 90 pitch.
            k.camPos3 = Child("camPos3", k.gcam, 8, 2, 0, 0, -90);
            k.camPos4 = Child("camPos4", k.gcam, 0, 15, 0, 90, 0);
            k.camPos5 = Child("camPos5", k.gcam, 0, 0.8f, 0.5f, 0, 0);
            k.emptyGO = new GameObject("emptyGO");
            k.decy = new GameObject("decy");
            // decy gets one child a unit above it; Player treats a child as gone once its parent
            // is destroyed.
            Child("decyChild", k.decy, 0, 1, 0, 0, 0);
            k.tr2 = new GameObject("tr2");
            k.tr3 = new GameObject("tr3");

            k.TouchPoint = Player.Prefab("TouchPoint");
            k.Lines = Player.Prefab("Lines");
            k.downCrash = Player.Prefab("downCrash");
            // Each downObj is a template with a box of the given size and a jsCollider pointing at
            // the downCrash template; downObj3c, for one, is 5 wide, 20 high and 5 deep.
            k.downObj1a = Building("downObj1a", 4, 6, 4, k.downCrash);
            k.downObj1b = Building("downObj1b", 5, 9, 5, k.downCrash);
            k.downObj2a = Building("downObj2a", 6, 4, 6, k.downCrash);
            k.downObj2b = Building("downObj2b", 8, 5, 6, k.downCrash);
            k.downObj2c = Building("downObj2c", 6, 7, 8, k.downCrash);
            k.downObj3a = Building("downObj3a", 3, 12, 3, k.downCrash);
            k.downObj3b = Building("downObj3b", 4, 15, 4, k.downCrash);
            k.downObj3c = Building("downObj3c", 5, 20, 5, k.downCrash);
            k.downObj4a = Building("downObj4a", 10, 2, 10, k.downCrash);
            k.downObj4b = Building("downObj4b", 12, 3, 8, k.downCrash);
            k.downObjParent = new GameObject("downObjParent");
            // With the unit box scaled by 600 × 1 × 800, Player's overlap test uses half sizes
            // 300, 0.5 and 400, so the ground spans x -300 to 300, y -1 to 0 and z -250 to 550.
            var ground = Obj("ground", 0, -0.5f, 150);
            ground.tag = "Earth";
            ground.transform.localScale = new Vector3(600, 1, 800);
            ground.AddComponent<BoxCollider>();

            k.touchStartText = new GameObject("touchStartText");
            k.touchStartText.AddComponent<GUIText>();
            // Button positions stay at zero, so each pixel inset is the screen rectangle itself on
            // the 960 × 640 screen; btn2a to btn2d step 74 pixels with 68-pixel widths, leaving
            // 6-pixel gaps.
            k.btn1 = Button("btn1", 530, 12, 95, 48, controller, "PushBtn1").gameObject;
            k.btn2a = Button("btn2a", 12, 12, 68, 48, controller, "PushBtn2a").gameObject;
            k.btn2b = Button("btn2b", 86, 12, 68, 48, controller, "PushBtn2b").gameObject;
            k.btn2c = Button("btn2c", 160, 12, 68, 48, controller, "PushBtn2c").gameObject;
            k.btn2d = Button("btn2d", 234, 12, 68, 48, controller, "PushBtn2d").gameObject;
            k.btn3 = Button("btn3", 12, 360, 80, 54, controller, "PushBtn3").gameObject;
            // btn4 keeps its jsButton so that the three toggle textures can be set on it.
            var btn4 = Button("btn4", 100, 360, 80, 54, controller, "PushBtn4");
            btn4.tglMesh0 = Tex("tglMesh0");
            btn4.tglMesh1 = Tex("tglMesh1");
            btn4.tglMesh2 = Tex("tglMesh2");
            k.btn4 = btn4.gameObject;
            k.btn5 = Button("btn5", 185, 185, 120, 54, controller, "PushBtn5").gameObject;
            k.btn6 = Button("btn6", 335, 185, 120, 54, controller, "PushBtn6").gameObject;
            // btnAll covers the whole screen at the same z as every other button; Player's hit
            // test replaces a match only on a strictly larger z, so ties go to whichever match
            // comes first in its object list.
            k.btnAll = Gui("btnAll", 0, 0, 960, 640);
            k.btnAll.AddComponent<jsButtonAll>().call_PushBtn = controller;
        }

        static GameObject Obj(string name, float x, float y, float z)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The parent is set before the local values so that they stay relative to it; in Unity,
        /// setting the parent afterwards would keep the world pose and change these local values.
        /// </summary>
        static GameObject Child(string name, GameObject parent, float x, float y, float z, float pitch, float yaw)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, z);
            go.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
            return go;
        }

        /// <summary>
        /// The object's own position stays at the origin; Player adds position times screen size to
        /// the inset, so the inset alone places the texture.
        /// </summary>
        static GameObject Gui(string name, float x, float y, float width, float height)
        {
            var go = new GameObject(name);
            var g = go.AddComponent<GUITexture>();
            g.texture = Tex(name);
            g.pixelInset = new Rect(x, y, width, height);
            return go;
        }

        /// <summary>
        /// Every button gets the 640-pixel base width, the object it calls and the message name it
        /// sends.
        /// </summary>
        static jsButton Button(string name, float x, float y, float width, float height, GameObject call, string message)
        {
            var b = Gui(name, x, y, width, height).AddComponent<jsButton>();
            b.baseX = BaseX;
            b.call_PushBtn = call;
            b.call_Message = message;
            return b;
        }

        /// <summary>
        /// Returns the GameObject, not the jsFlowing, because the script fields that take it are
        /// GameObjects.
        /// </summary>
        static GameObject Flowing(string name, float x, float y, float z, float upDownLen)
        {
            var f = new GameObject(name).AddComponent<jsFlowing>();
            (f.X, f.Y, f.Z, f.UpDownLen) = (x, y, z, upDownLen);
            return f.gameObject;
        }

        /// <summary>
        /// The template is kept out of Player's object list, so its own box never enters the
        /// collision test.
        /// </summary>
        static GameObject Building(string name, float x, float y, float z, GameObject crash)
        {
            GameObject go = Player.Prefab(name);
            go.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
            go.AddComponent<jsCollider>().particle = crash;
            return go;
        }

        /// <summary>
        /// Names are built as bln0 plus 1 to 7, giving bln01 through bln07 in array order.
        /// </summary>
        static GameObject[] Balloons()
        {
            var b = new GameObject[7];
            for (int i = 0; i < 7; i++) b[i] = Player.Prefab("bln0" + (i + 1));
            return b;
        }

        static Texture2D Tex(string name) => new Texture2D { name = name };
        static AudioClip Clip(string name) => new AudioClip { name = name };
    }
}
