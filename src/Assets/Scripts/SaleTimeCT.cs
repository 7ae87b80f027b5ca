/*
 * Keeps the last-awakened instance in a static field, and hideSaleTime deactivates its object.
 */
using UnityEngine;

public class SaleTimeCT : MonoBehaviour
{
    public static SaleTimeCT instance;

    void Awake()
    {
        instance = this;
    }

    public void hideSaleTime()
    {
        gameObject.active = false;
    }
}
