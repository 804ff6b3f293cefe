using UnityEngine;

public class ccLookAt : MonoBehaviour
{
    public GameObject Obj;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Runs on the physics timestep and does nothing while Obj is null.
    /// </summary>
    void FixedUpdate()
    {
        if (Obj != null)
            transform.LookAt(Obj.transform);
    }
}
