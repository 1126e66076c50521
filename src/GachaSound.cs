/*
 * Stores a character id and a voice id for each of two cut-ins and plays them through
 * SoundConfigure.GetCommonVoiceId. Each Set call must come before its matching play call, or the
 * play uses the fields' zero defaults.
 */
using CalbeTia;
using CalbeTia.Sound;
using UnityEngine;
public class GachaSound : MonoBehaviour
{
    int _charaId_1;
    VoiceId _voiceId_1;

    int _charaId_2;
    VoiceId _voiceId_2;

    public void Set1stCutinData(int charaId, VoiceId voiceId)
    {
        _charaId_1 = charaId;
        _voiceId_1 = voiceId;
    }
    public void Set2ndCutinData(int charaId, VoiceId voiceId)
    {
        _charaId_2 = charaId;
        _voiceId_2 = voiceId;
    }

    public void CutinCharaVoice1()
    {
        SoundManager.Play(SoundConfigure.GetCommonVoiceId(_charaId_1, _voiceId_1));
    }

    public void CutinCharaVoice2()
    {
        SoundManager.Play(SoundConfigure.GetCommonVoiceId(_charaId_2, _voiceId_2));
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
