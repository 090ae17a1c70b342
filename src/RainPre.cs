using UnityEngine;

/// <summary>
/// Moves by speed per second in anchored space. It is destroyed on hitting anything without
/// RainPre, so drops never remove each other. Collision events need a Rigidbody2D on one side.
/// </summary>
public class RainPre : EXMono
{
    public Vector3 speed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ((RectTransform)transform).anchoredPosition3D += speed * Time.deltaTime;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.GetComponent<RainPre>())
        {
            Destroy(this.gameObject);
        }
    }
}
