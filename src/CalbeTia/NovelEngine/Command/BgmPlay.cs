/*
 * Starts a common BGM track by numeric id with an optional fade, writing the id into
 * context.current while validating. Its rewind step is pushed straight onto context.history rather
 * than returned: replay the track playing now with no fade, or stop if nothing is playing.
 */
using CalbeTia.Sound;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
    public class BgmPlay : AbstractCommand
    {
        private string bgmId;
        private float fadeTime = 0.0f;

        public BgmPlay() : base()
        {
        }

        public override void Validate()
        {
            if (parameters.Length < 2)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            bgmId = parameters[1];
            // The fade is optional and defaults to 0; a third field such as "1.5" fades the track
            // in over 1.5.
            fadeTime = parameters.Length < 3 ? 0.0f : float.Parse(parameters[2]);
            // The id is recorded in context.current during validation, before the command actually
            // runs.
            context.current.bgmId = bgmId;
        }

        public override void CommandExecute()
        {
            // bgmId is kept as a string and parsed only here, so a non-numeric id passes Validate
            // and throws when the command runs.
            SoundID soundId = SoundConfigure.GetCommonBgmId((BgmId)int.Parse(bgmId));
            SoundManager.Play(soundId, fadeTime);
        }

        public override string[] CreateRewindCommand()
        {
            if (SoundManager.IsPlaying(SoundType.BGM))
            {
                var revParameter = new System.Collections.Generic.List<string>();
                revParameter.Add("BGM再生");
                // The id of the BGM currently playing, shifted by a fixed offset, becomes the
                // track argument, with a zero fade so the rewind restores it instantly.
                revParameter.Add(((int)SoundManager.SetSoundBGM - 200000000).ToString());
                revParameter.Add(0.0f.ToString());
                context.history.Push(context.currentLine, revParameter.ToArray());
            }
            else
            {
                var revParameter = new System.Collections.Generic.List<string>();
                revParameter.Add("BGM停止");
                revParameter.Add(0.0f.ToString());
                context.history.Push(context.currentLine, revParameter.ToArray());
            }

            // Nothing is returned because the rewind step was already pushed into history above.
            return new string[] { };
        }

        public override void CommandForward(bool screenUpdate)
        {
            CommandExecute();
        }
    }
}
