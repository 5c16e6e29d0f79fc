/*
 * Drives a thrown or fired item: once InitBullet is called, the item lives for waitTime seconds
 * and then removes itself with a burst effect, unless a collision removes it sooner. On collision,
 * itemType selects the behaviour: hitting the struck AIController directly, damaging every
 * AIController inside a sphere, or vanishing on the ground. Each hit passes itemType and the
 * item's position to AIController.Hit. The look of the item comes from one texture in tex, picked
 * by index or at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemCtrl : MonoBehaviour
{
    public int itemType;
    public MeshRenderer mat;
    public Texture2D[] tex;
    public GameObject particle;
    public GameObject particleDestroy;
    public Collider coll;
    /// <summary>
    /// Scratch buffer that each area hit overwrites with the result of OverlapSphere.
    /// </summary>
    private Collider[] cols;
    public float waitTime = 10f;
    /// <summary>
    /// The collider stays inactive until this is called, so the item can't collide before launch.
    /// </summary>
    public void InitBullet()
    {
        coll.enabled = true;
        StartCoroutine(DestroySelf(waitTime));
    }

    /// <summary>
    /// Destroying the object earlier also ends this coroutine, so the destroy effect is not spawned
    /// twice.
    /// </summary>
    IEnumerator DestroySelf(float wait)
    {
        yield return new WaitForSeconds(wait);
        coll.enabled = false;
        Instantiate(particleDestroy, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void ChangeTexture(int idx)
    {
        // Any out-of-range index falls back to the first texture; for example, index 5 with three
        // textures uses tex[0].
        if (idx >= tex.Length || idx < 0) idx = 0;
        mat.material.mainTexture = tex[idx];
    }
    public void ChangeTextureRandom()
    {
        // The integer Range excludes its maximum, so idx runs from 0 to tex.Length - 1.
        int idx = UnityEngine.Random.Range(0, tex.Length);
        ChangeTexture(idx);
    }

    void OnCollisionEnter(Collision col)
    {
        GameObject par = null;
        if (col.transform.GetComponent<AIController>())
        {
            // Types other than 0, 1, 2 and 4 do nothing when they strike an AI.
            switch (itemType)
            {
                case 0:
                    // A type 0 item hits only when the relative speed is above 1. It survives the
                    // hit, so it can strike again until DestroySelf runs.
                    if (col.relativeVelocity.magnitude > 1f)
                    {
                        col.transform.GetComponent<AIController>().Hit(itemType, transform.position);
                        Instantiate(particle, col.contacts[0].point, Quaternion.LookRotation(-col.contacts[0].normal));
                    }
                    break;
                case 1:
                    par = Instantiate(particle, col.contacts[0].point, Quaternion.LookRotation(-col.contacts[0].normal));
                    par.transform.localScale = transform.localScale * 0.5f;
                    // The radius grows with scale; a uniform scale of 1 has magnitude about 1.732,
                    // which gives a radius of about 8.66. The struck AI is inside the sphere too,
                    // and the item survives the hit.
                    cols = Physics.OverlapSphere(transform.position, 5f * transform.localScale.magnitude);
                    foreach (Collider c in cols)
                    {
                        if (c.GetComponent<AIController>())
                        {
                            c.GetComponent<AIController>().Hit(itemType, transform.position);
                        }
                    }
                    break;
                case 2:
                    par = Instantiate(particle, col.contacts[0].point, Quaternion.LookRotation(-col.contacts[0].normal));
                    par.transform.localScale = transform.localScale * 0.5f;
                    cols = Physics.OverlapSphere(transform.position, 1.5f * transform.localScale.magnitude * 0.5f );
                    foreach (Collider c in cols)
                    {
                        if (c.GetComponent<AIController>())
                        {
                            c.GetComponent<AIController>().Hit(itemType, transform.position);
                        }
                    }
                    Destroy(gameObject);
                    break;
                case 4:
                    col.transform.GetComponent<AIController>().Hit(itemType, transform.position);
                    Instantiate(particleDestroy, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                    break;
            }
        }
        else
        {
            switch (itemType)
            {
                case 1:
                    par = Instantiate(particle, col.contacts[0].point, Quaternion.LookRotation(-col.contacts[0].normal));
                    par.transform.localScale = transform.localScale * 0.5f;
                    cols = Physics.OverlapSphere(transform.position, 5f * transform.localScale.magnitude);
                    foreach (Collider c in cols)
                    {
                        if (c.GetComponent<AIController>())
                        {
                            c.GetComponent<AIController>().Hit(itemType, transform.position);
                        }
                    }
                    break;
                case 2:
                    par = Instantiate(particle, col.contacts[0].point, Quaternion.LookRotation(-col.contacts[0].normal));
                    par.transform.localScale = transform.localScale * 0.5f;
                    cols = Physics.OverlapSphere(transform.position, 1.5f * transform.localScale.magnitude);
                    foreach (Collider c in cols)
                    {
                        if (c.GetComponent<AIController>())
                        {
                            c.GetComponent<AIController>().Hit(itemType, transform.position);
                        }
                    }
                    Destroy(gameObject);
                    break;
                case 4:
                    // Against non-AI objects, type 4 ends only on objects tagged "ground". Destroy
                    // takes effect at the end of the frame, so the Instantiate after it still
                    // reads the current position.
                    if (col.transform.tag == "ground")
                    {
                        Destroy(gameObject);
                        Instantiate(particleDestroy, transform.position, Quaternion.identity);
                    }
                    break;
            }
        }
    }
}
