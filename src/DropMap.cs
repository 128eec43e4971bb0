using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added to a ground panel: warns for alamTime seconds, then the panel lets go of the players on it
/// and falls away.
/// </summary>
public class DropMap : MonoBehaviour
{
    public static float alamTime = 3f;

    private static List<DropMap> warned = new List<DropMap>();

    private void Start()
    {
        warned.Add(this);
        StartCoroutine(CoDrop());
    }

    private void OnDestroy()
    {
        warned.Remove(this);
    }

    // True when pos stands on a panel that is warned or already falling; bots use it to flee.
    public static bool Threatens(Vector3 pos)
    {
        foreach (var drop in warned)
        {
            Bounds b = drop.GetComponent<BoxCollider>().bounds;
            if (pos.x >= b.min.x && pos.x <= b.max.x && pos.z >= b.min.z && pos.z <= b.max.z)
            {
                return true;
            }
        }
        return false;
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
