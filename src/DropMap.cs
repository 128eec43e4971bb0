using System.Collections;
using UnityEngine;

/// <summary>
/// Added to a ground panel: warns for alamTime seconds, then the panel lets go of the players on it
/// and falls away.
/// </summary>
public class DropMap : MonoBehaviour
{
    public static float alamTime = 2f;

    private void Start()
    {
        StartCoroutine(CoDrop());
    }

    private IEnumerator CoDrop()
    {
        Debug.LogWarning(name + " drops in " + alamTime + " s");
        yield return new WaitForSeconds(alamTime);

        GetComponent<BoxCollider>().enabled = false;
        gameObject.AddComponent<Rigidbody>();
        Destroy(gameObject, 3f);
    }
}
