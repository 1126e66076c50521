/*
 * Editor context-menu helper that spreads this object's children evenly on a circle of _radius
 * around its position, in name order.
 */
using UnityEngine;

namespace Brasatia.Upgrade {

    public class CircleDeployer : MonoBehaviour {

        public bool    reverseTop;
        [SerializeField] float _radius;

        [ContextMenu("Deploy")]
        void Deploy () {

            var children = new System.Collections.Generic.List<GameObject> ();
            foreach (Transform child in this.transform) children.Add (child.gameObject);
            // Sorting by name fixes which child takes which angle.
            children.Sort ((GameObject a, GameObject b) => string.Compare (a.name, b.name));

            // Example: with 4 children each step is 90°. Without reverseTop the angles are 90, 0,
            // -90 and -180, so the children sit top, right, bottom, left, going clockwise. With
            // reverseTop they start at the bottom.
            float eulerPerChild = (360f / children.Count);

            for (int index = 0; index < children.Count; index++) { // 同心円
                
                var pos = this.transform.position;
                float eulerToRad = 0;

                if (reverseTop)
                    eulerToRad = (-90 - eulerPerChild * index) * Mathf.Deg2Rad;
                else
                    eulerToRad = (90 - eulerPerChild * index) * Mathf.Deg2Rad;

                
                // Uses world position; only x and y change and z is kept.
                pos.x += _radius * Mathf.Cos (eulerToRad);
                pos.y += _radius * Mathf.Sin (eulerToRad);

                children [index].transform.position = pos;
            }
        }
    }
}
