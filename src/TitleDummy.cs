using UnityEngine;

/// <summary>
/// Gives StartUI the anchor under which the preview model is spawned.
/// </summary>
public class TitleDummy : MonoBehaviour
{
    public GameObject CharacterDummy;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
