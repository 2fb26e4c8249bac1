/*
 * An empty behaviour: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class PopupCoupon : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
