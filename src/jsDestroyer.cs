using UnityEngine;

/// <summary>
/// Destroys its object after three seconds of accumulated frame time.
/// </summary>
public class jsDestroyer : MonoBehaviour {
    private float tm;
    // Use this for initialization
    public void Start () {
        tm = 0;
    }
	
    // Update is called once per frame
    public void Update () {
        tm += Time.deltaTime;
        if(tm>=3.0f)
        {
            Destroy(gameObject);
        }
    }
}
