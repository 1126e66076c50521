/*
 * Spins the object about its local z axis by moveSpeed degrees every frame, so the rate of turn
 * depends on frame rate.
 */
using UnityEngine;


namespace Brasatia
{
    public class UIRotator : MonoBehaviour
    {
        public float moveSpeed;
        Transform rectTransform;

        void Start()
        {
            rectTransform = GetComponent<Transform>();
            
        }

        // Update is called once per frame
        void Update()
        {
            rectTransform.Rotate(Vector3.forward * moveSpeed);
        }
    }
}
