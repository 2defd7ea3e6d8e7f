using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the map once when this component starts; MAPObject must be assigned.
/// </summary>
public class Map : MonoBehaviour
{
    public GameObject MAPObject;
    public float time;
    public bool close;

    // Start is called before the first frame update
    void Start()
    {
        MAPObject.SetActive(true);
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        

       
    }
}
