using UnityEngine;

/// <summary>
/// The component has empty methods, so attaching it has no effect.
/// </summary>
public class BackgroundScroll : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
