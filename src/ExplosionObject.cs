/*
 * Plays one random clip at the spawn point, then scatters Num short-lived copies of Prefab with a
 * random offset, scale and push.
 */
using UnityEngine;

public class ExplosionObject : MonoBehaviour {

    public Vector3 Force;
    public GameObject Prefab;
    public int Num = 0;
    public AudioClip[] Sounds;
    public bool RandomScale;
    public int Scale = 20;
    public float LifeTimeObject = 2f;

    void Start ()
    {
        if (Sounds.Length>0)
        {
            AudioSource.PlayClipAtPoint(Sounds[Random.Range(0, Sounds.Length)], transform.position);
        }

        if (Prefab)
         for (int i=0;i<Num;i++)
            {
                // Integer Random.Range excludes its max, so offsets run from -1.0 to 0.9 on x and
                // z and from -1.0 to 1.9 on y, in 0.1 steps.
                Vector3 offset = new Vector3(Random.Range(-10, 10), Random.Range(-10, 20), Random.Range(-10, 10)) / 10f;
                GameObject objShell = (GameObject)Instantiate(Prefab, transform.position + offset, Random.rotation);
                Destroy(objShell, LifeTimeObject);
                var sc = Scale;
                if (RandomScale)
                    sc = Random.Range(1, Scale);
                // A zero or negative sc leaves the prefab's own scale.
                if (sc> 0)
                    objShell.transform.localScale = new Vector3(sc, sc, sc);

                if (objShell.GetComponent<Rigidbody>())
                {
                    // Each axis gets a float force between -Force and +Force on that axis.
                    var randomForce= new Vector3(Random.Range(-Force.x, Force.x), Random.Range(-Force.y, Force.y), Random.Range(-Force.z, Force.z));
                    objShell.GetComponent<Rigidbody>().AddForce(randomForce);
                }
            }
	}

}
