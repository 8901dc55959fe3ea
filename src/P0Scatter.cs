using UnityEngine;

public class P0Scatter : MonoBehaviour
{

    public GameObject p0Prefab;

    public Vector2 genRadiusRange;

    public Vector3 genCenter;

    public int genNodeNum;


    // Start is called before the first frame update
    void Start()
    {
        // Spreads the nodes evenly around genCenter on the XZ plane, each at a random radius. A
        // genNodeNum of 0 gives a division by zero, but the loop then never runs.
        float devideAngle = Mathf.PI * 2 / genNodeNum;
        for (int i = 0; i < genNodeNum; i++)
        {
            float curRadius = Random.Range(genRadiusRange.x, genRadiusRange.y);

            float curAngle = devideAngle * i;

            GameObject p0Temp = Instantiate(p0Prefab, genCenter + new Vector3(curRadius * Mathf.Cos(curAngle), 0.0f, curRadius * Mathf.Sin(curAngle)), Quaternion.identity);

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
