/*
 * Any collision not tagged "Earth" replaces this object with a copy of particle that jsDestroyer
 * removes three seconds later.
 */
using UnityEngine;

public class jsCollider : MonoBehaviour {
    public GameObject particle;
    private GameObject go;

    public void OnCollisionEnter (Collision cinfo) {
        if(cinfo.gameObject.tag != "Earth")
        {
             go = (GameObject)Instantiate(particle, transform.position, Quaternion.identity);
             go.AddComponent("jsDestroyer");
             Destroy(gameObject);
        }
    }
}
