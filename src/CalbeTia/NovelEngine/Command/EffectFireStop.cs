/*
 * Turns the fire effect off and clears context.current.effectFire.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class EffectFireStop : AbstractCommand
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
			base.context.current.effectFire = false;
            Effect.FireStop();
		}

		/// <summary>
		/// When skipping, the effect is stopped only if the screen is redrawn, but the flag is
		/// always cleared so later state stays correct.
		/// </summary>
		public override void CommandForward(bool screenUpdate)
		{
            if (screenUpdate)
            {
                Effect.FireStop();
            }
			base.context.current.effectFire = false;
		}

		/// <summary>
		/// Rewinding runs the one-field command given here, which has no arguments.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"炎表示"
			};
		}
	}
}
