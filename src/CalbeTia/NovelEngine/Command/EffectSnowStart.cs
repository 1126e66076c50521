/*
 * Turns the snow effect on and records it in context.current.effectSnow.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class EffectSnowStart : AbstractCommand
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
			base.context.current.effectSnow = true;
            Effect.SnowStart();
		}

		/// <summary>
		/// When skipping, the effect is started only if the screen is redrawn, but the flag is
		/// always set so later state stays correct.
		/// </summary>
		public override void CommandForward(bool screenUpdate)
		{
            if (screenUpdate)
            {
                Effect.SnowStart();
            }
			base.context.current.effectSnow = true;
		}

		/// <summary>
		/// Rewinding runs the one-field command given here, which has no arguments.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"雪非表示"
			};
		}
	}
}
