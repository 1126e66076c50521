/*
 * Turns the fire effect on and records it in context.current.effectFire.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class EffectFireStart : AbstractCommand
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
			base.context.current.effectFire = true;
            Effect.FireStart();

		}

		/// <summary>
		/// When skipping, the effect is started only if the screen is redrawn, but the flag is
		/// always set so later state stays correct.
		/// </summary>
		public override void CommandForward(bool screenUpdate)
		{
            if (screenUpdate)
            {
                Effect.FireStart();
            }
			base.context.current.effectFire = true;
		}

		/// <summary>
		/// Rewinding runs the one-field command given here, which has no arguments.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"炎非表示"
			};
		}
	}
}
