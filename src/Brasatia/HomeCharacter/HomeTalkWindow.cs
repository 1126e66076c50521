/*
 * Speech bubble that shows a character's name and a line typed out letter by letter. One of the
 * Show overloads must store the character id, voice id and either a line or a HomeSerifConfigure
 * before Initialize runs, because Initialize reads that state to pick the name and text and then
 * starts a TypeWriter at the saved text speed. Hide destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Text;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Option;
using CalbeTia.MVC;
using CalbeTia;
using Brasatia.Voice;
using Brasatia;

namespace Brasatia.HomeCharacter
{
    public class HomeTalkWindow : ViewBase
    {
        [SerializeField] private Text nameText;
        [SerializeField] private Text talkText;
        [SerializeField] private string textData;
        [SerializeField] public TypeWriter typeWriter;
        
        private HotokeData hotoke;
        private VoiceId voiceId;

        private HomeSerifConfigure homeSerifConfigure;

        public int hotoke_id;

        public void Show(HomeSerifConfigure homeSerifConfigure, int hotoke_id, VoiceId voiceId)
        {
            this.hotoke_id = hotoke_id;
            this.homeSerifConfigure = homeSerifConfigure;
            this.hotoke = new HotokeData(HotokeData.GetUserHotoke(this.hotoke_id));
            this.voiceId = voiceId;
        }

        public void Show(string SerifText, int hotoke_id, VoiceId voiceId)
        {
            this.hotoke_id = hotoke_id;
            this.textData = SerifText;
            this.hotoke = new HotokeData(HotokeData.GetUserHotoke(hotoke_id));
            this.voiceId = voiceId;
        }

        protected override IEnumerator Initialize()
        {

            // Any exception while reading the user character's name falls back to the master data
            // name for the same id.
            try{nameText.text = hotoke.Name;}
            catch{nameText.text = HotokeData.GetMasterData(hotoke_id).name;}
            // With a configure object from the first Show overload, the line is looked up by
            // voiceId and replaces textData; the voice must be among the loaded keys or the lookup
            // throws.
            if(homeSerifConfigure!=null)
            {
                textData = homeSerifConfigure.keyCheckTextData[voiceId];
            }
            
            talkText.text = textData;
            
            OptionPrefs.LoadTextSpeed();
			PlayTypeWrite(ref talkText, textData, OptionPrefs.textSpeed.speedValue);

            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }
        
        protected override void Release()
        {


        }


		void PlayTypeWrite(ref UnityEngine.UI.Text msgBox, string text, int textSpeed, System.EventHandler eventHandler=null)
		{
			// A TypeWriter is added on demand when none was assigned in the inspector.
			if(typeWriter == null) typeWriter = this.gameObject.AddComponent<TypeWriter>();

			// Clearing the box first makes str always equal text, and typing starts at offset 0.
			msgBox.text = string.Empty;
			string str = (msgBox.text.Length == 0) ? text : (msgBox.text + "\n" + text);
			typeWriter.Initialize(ref msgBox, str, textSpeed, msgBox.text.Length, eventHandler);
			typeWriter.Play();
		}

		public void Hide()
		{
			Destroy(this.gameObject);
		}
    }
}
