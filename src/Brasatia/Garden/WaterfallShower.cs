using System.Collections;
using UnityEngine;

namespace Brasatia.Garden
{
    public class WaterfallShower : MonoBehaviour
    {
        public GameObject startShower;
        public GameObject workingShower;
        public GameObject endShower;

        // Start is called before the first frame update
        void Start()
        {
            startShower.SetActive(false);
            workingShower.SetActive(false);
            endShower.SetActive(false);
        }

        public void PlayShower()
        {
            // Each call starts a new coroutine; overlapping calls can switch the same objects in
            // an interleaved order.
            StartCoroutine(Shower());
        }

        IEnumerator Shower()
        {
            endShower.SetActive(false);
            workingShower.SetActive(false);
            startShower.SetActive(true);
            // Waits until the start animation on layer 0 has played through once; startShower
            // needs an Animator.
            yield return new WaitUntil(() => startShower.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1);

            startShower.SetActive(false);
            workingShower.SetActive(true);
        }

        public void StopShower()
        {
            // Cancels any Shower coroutine still waiting, hides the start and looping effects and
            // shows the end effect.
            StopAllCoroutines();
            startShower.SetActive(false);
            workingShower.SetActive(false);
            endShower.SetActive(true);
        }
    }
}
