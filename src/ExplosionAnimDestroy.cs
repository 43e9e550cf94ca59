/*
 * Destroys the object this component sits on when DestroyGameObject is invoked.
 */
using UnityEngine;

public class ExplosionAnimDestroy : MonoBehaviour
{
    private void DestroyGameObject()
    {
        Destroy(this.gameObject);
    }
}
