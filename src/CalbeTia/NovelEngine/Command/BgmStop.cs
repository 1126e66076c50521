/*
 * Stops the playing BGM with a fade taken from the first parameter and clears
 * context.current.bgmId during validation. When music is playing, its rewind pushes a command that
 * restarts the current track with no fade; when nothing plays, no rewind step is recorded because
 * stopping changes nothing.
 */
using UnityEngine;
using CalbeTia.Sound;

namespace CalbeTia.NovelEngine.Command
{
    public class BgmStop : AbstractCommand
    {
        private float fadeTime;

        public BgmStop() : base()
        {
        }

        public override void Validate()
        {
            if (parameters.Length < 2)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Unlike BgmPlay the fade is required here; a missing or non-numeric value throws.
            fadeTime = float.Parse(parameters[1]);
            context.current.bgmId = string.Empty;
        }

        public override void CommandExecute()
        {
            // Returns early so Stop is never called without a current BGM.
            if (!SoundManager.IsPlaying(SoundType.BGM)) return;
            SoundManager.Stop(SoundManager.SetSoundBGM, fadeTime);
        }

        public override string[] CreateRewindCommand()
        {
            if (SoundManager.IsPlaying(SoundType.BGM))
            {
                var revParameter = new System.Collections.Generic.List<string>();
                revParameter.Add("BGM再生");
                revParameter.Add(((int)SoundManager.SetSoundBGM - 200000000).ToString());
                revParameter.Add(0.0f.ToString());
                context.history.Push(context.currentLine, revParameter.ToArray());
            }
            return new string[] { };
        }

        public override void CommandForward(bool screenUpdate)
        {
            CommandExecute();
        }
    }
}
