using UnityEngine;

public class MoveDemo : MonoBehaviour
{
    public float Distance=5;
    private float _currentDirection=1;
    private float _currentDistance;

    // Start is called before the first frame update
    void Start()
    {
        _currentDirection = 1;
    }

    // Update is called once per frame
    void Update()
    {
        var movement = 2.5f * Time.deltaTime;
        var vec = Vector3.up * movement * _currentDirection;
        transform.position += vec;
        _currentDistance += movement;
        // Direction flips after moving more than Distance at 2.5 units per second, so the default
        // 5 takes about two seconds.
        if (_currentDistance > Distance)
        {
            _currentDirection *= -1;
            _currentDistance = 0;
        }
    }
}
