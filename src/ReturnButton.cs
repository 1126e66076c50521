/*
 * Handles a close button by playing the cancel sound and changing scene, to the first entry of
 * SceneSystemManager.LoadSceneNameList if it has one, otherwise to Home.
 */
using CalbeTia;
using CalbeTia.Manager;

/// <summary>
/// UIを閉じるボタン.
/// </summary>
public class ReturnButton : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// UIを閉じるボタンがクリックされたタイミングで行う処理.
    /// </summary>
    public void OnClick()
    {
        // An empty list falls back to Home, which plays the same sound itself.
        if (SceneSystemManager.LoadSceneNameList.Count > 0)
        {
            SoundConfigure.Play(SeId.ID_00002_CANCEL, null);

            SceneSystemManager.ChangeScene(SceneSystemManager.LoadSceneNameList[0]);
        }
        else
        {
            ChangeSceneHome();
        }
    }

    /// <summary>
    /// HOME画面に戻る.
    /// </summary>
    public void ChangeSceneHome()
    {
        SoundConfigure.Play(SeId.ID_00002_CANCEL, null);

        SceneSystemManager.ChangeScene("Home");
    }
}
