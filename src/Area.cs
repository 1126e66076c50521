/*
 * Switches an area button between a locked state, with the button disabled and the lock object
 * shown, and an unlocked state that reverses both.
 */
using Brasatia.Quest;
using UnityEngine;
using UnityEngine.UI;

public class Area : MonoBehaviour
{
    public int AreaID;

    public GameObject lockMode;
    public GameObject unLockMode;

    public void Lock()
    {
        GetComponent<Button>().enabled = false;

        lockMode.SetActive(true);
        unLockMode.SetActive(false);
    }

    public void UnLock()
    {
        GetComponent<Button>().enabled = true;

        lockMode.SetActive(false);
        unLockMode.SetActive(true);
    }
}
