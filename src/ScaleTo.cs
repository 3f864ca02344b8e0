using UnityEngine;

// Makes its tool pulse while enabled, its scale growing and shrinking around 1, to show the player what to pick up.
public class ScaleTo : MonoBehaviour
{
    public float amount = 0.1f;
    public float speed = 6f;

    void Update()
    {
        float scale = 1 + amount * Mathf.Sin(Time.time * speed);
        transform.localScale = new Vector3(scale, scale, 1);
    }
}
