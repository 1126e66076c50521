/*
 * Turns the snow effect off and clears context.current.effectSnow.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class EffectSnowStop : AbstractCommand
	{
		public override void Validate()
		{
			if (this.parameters.Length != 1)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
		}

		public override void CommandExecute()
		{
			base.context.current.effectSnow = false;

            Effect.SnowStop();
		}

		/// <summary>
		/// When skipping, the effect is stopped only if the screen is redrawn, but the flag is
		/// always cleared so later state stays correct.
		/// </summary>
		public override void CommandForward(bool screenUpdate)
		{
            if (screenUpdate)
            {
                Effect.SnowStop();
            }
			base.context.current.effectSnow = false;
		}

		/// <summary>
		/// Rewinding runs the one-field command given here, which has no arguments.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"雪表示"
			};
		}
	}
}
