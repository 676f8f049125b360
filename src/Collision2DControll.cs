/*
 * When a trigger named with "end" is entered, the Car above calls DoEnd if needGoon is set,
 * otherwise DoNext.
 */
using UnityEngine;

public class Collision2DControll : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name.Contains("end"))
        {
            var car = transform.GetComponentInParent<Car>();
            if (car.needGoon)
            {
                car.DoEnd();
            }
            else
            {
                car.DoNext();
            }
        }
    }
}
