/*
 * Stops the rain effect and marks in context that no rain is running.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class EffectRainStop : AbstractCommand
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
			// An empty array marks that no rain is running.
			base.context.current.effectRain = new string[0];

            Effect.RainStop();
		}

		public override void CommandForward(bool screenUpdate)
		{
            if (screenUpdate)
            {
                Effect.RainStop();
            }

			base.context.current.effectRain = new string[0];
		}

		/// <summary>
		/// Reads context.current.effectRain at the time of the call. With no recorded rain the
		/// rewind is empty; otherwise it restarts rain with the recorded emission and speed.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			if (this.context.current.effectRain.Length == 0)
			{
				return new string[0];
			}
			return new string[]
			{
				"雨表示",
				this.context.current.effectRain[1],
				this.context.current.effectRain[2]
			};
		}
	}
}
