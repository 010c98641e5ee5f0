/*
 * Keeps an object parked far off-screen until Disp moves it to X, Y, Z, after which Update bobs it
 * up and down around Y by up to UpDownLen.
 */
using UnityEngine;

public class jsFlowing : MonoBehaviour {
	public float X;
	public float Y;
	public float Z;
	public float UpDownLen;
    
    private float upY;
    private float Deg;
    private bool isHide;
    
	// Use this for initialization
	public void Start () {
		Hide();
        // Random start phase of the bob.
        Deg = Random.Range(0, 360);
	}
	
	// Update is called once per frame
	public void Update () {
	    if(isHide) return;
		// At 18 degrees per second, one full bob takes 20 seconds.
		Deg += 18.0f * Time.deltaTime;
		if(Deg >= 360) Deg -= 360;
        upY = Mathf.Sin(Mathf.Deg2Rad * Deg) * UpDownLen;
		Vector3 pos = gameObject.transform.position;
		pos.y = Y + upY;
			gameObject.transform.position = pos;
	}
    public void Hide()
    {
        isHide = true;
        gameObject.transform.position = new Vector3(0, -100, -10000);
    }
    public void Disp()
    {
        isHide = false;
		Vector3 pos = gameObject.transform.position;
		pos.x = X;
		pos.y = Y;
		pos.z = Z;
			gameObject.transform.position = pos;
    }
}
