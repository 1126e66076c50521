/*
 * Keeps its own copy of the given material so that one image can carry a _Distance value, which is
 * set to 0 on creation. SetImage then puts that copy on the image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden {

    public class BlurMaterial {
        public Image image;
        public Material material;
        public float distance;

        public BlurMaterial(Image image, Material material) {
            this.material = new Material(material);
            UpdateDistance(0);
            this.image = image;
        }

        public void SetImage() {
            image.material = material;
        }

        public void UpdateDistance(float value) {
            material.EnableKeyword("_Distance");
            distance = value;
            material.SetFloat("_Distance", distance);
        }
    }
}
