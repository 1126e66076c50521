/*
 * Reveals a message on a UI Text one character every interval milliseconds and raises onComplete
 * when it finishes. Initialize leaves the component disabled. Play enables it so that Update calls
 * Write each frame, while PlayAll shows the whole message at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.Text
{
	public class TypeWriter : MonoBehaviour
	{
		public event EventHandler onComplete;

		private UnityEngine.UI.Text text;
		private string msg = string.Empty;
		private int textPos = 0;
		private int curTime = 0;
		private int interval = 0;

        public bool isFinish = false;

        public void Initialize( ref UnityEngine.UI.Text tobj, string msg, int time, int initPos, EventHandler handler = null )
		{
			text = tobj;
			this.msg = msg;
			this.interval = time;
			this.curTime = 0;
			this.textPos = initPos;
			this.onComplete = handler;
            this.enabled = false;
        }

		public void Write()
        {
            // Uses unscaled real time in milliseconds, so the reveal continues when Time.timeScale
            // is 0. Because Initialize sets curTime to 0, the first Write shows text immediately.
            int tmpTime = (int) (Time.realtimeSinceStartup*1000);

            if (tmpTime - curTime >= interval)
            {
                curTime = tmpTime;
                // textPos runs up to msg.Length inclusive, so the full text is shown once before
                // the next tick sets isFinish.
                if (textPos <= msg.Length)
                {
                    string shownText = msg.Substring(0, textPos);
                    text.text = shownText;
                }
                else
                {
                    isFinish = true;
                    return;
                }
                textPos++;
            }
		}
		public void Update()
		{
			Write();
			
			if (isFinish)
			{
				// Disabling the component first stops Update, so onComplete fires only once per
				// run.
				this.enabled = false;
				if (onComplete != null)
					onComplete.Invoke(this, EventArgs.Empty);
			}
		}

        public void Play()
        {
            if ( isFinish ) {
                this.Initialize( ref text, msg, this.interval, this.textPos, this.onComplete );
                isFinish = false;
            }
            this.enabled = true;
            this.Write();
        }

        public void Pause()
        {
            this.enabled = false;
        }

        public void Resume()
        {
            this.enabled = true;
        }

        public void PlayAll()
        {
            text.text = msg;
            isFinish = true;
            // The component is disabled so that Update does not raise onComplete a second time.
            this.enabled = false;

            if ( onComplete != null ) {
                onComplete.Invoke( this, EventArgs.Empty );
            }
        }

    }
}
