using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Helper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty placeholder component; Start and Update do nothing.
/// </summary>
public class EquipDetailView : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
