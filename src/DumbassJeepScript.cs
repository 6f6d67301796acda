using UnityEngine;

/// <summary>
/// Moves forward while Go is set, and can be put back where it started (the pigeon is one).
/// </summary>
public class DumbassJeepScript : MonoBehaviour
{
    public bool Go;
    public float Speed = 5f;

    Vector3 startPosition;
    Quaternion startRotation;

    void Start()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    void Update()
    {
        if (Go)
        {
            transform.position += transform.forward * Speed * Time.deltaTime;
        }
    }

    public void SetDefault()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
